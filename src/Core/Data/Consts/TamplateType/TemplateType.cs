namespace IS.DaldeNia.Core.Data.Consts.TamplateType
{
    /// <summary>
    /// Values of the TemplatesType setting (ClientOptionManager.TemplatesType): "1" FlexCel, "2" Open Office.
    /// </summary>
    public static class TemplateType
    {
        /// <summary>
        /// The Open Office templates, with which a print form stops when its template does not load.
        /// </summary>
        public const string UFA = "2";
    }
}
