namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Ids of the special-document types (SpecialDocumentTypeSet).
    /// </summary>
    public static class PlatformSpecialDocumentTypeConsts
    {
        /// <summary>
        /// Бланк удостоверения тракториста-машиниста (тракториста).
        /// </summary>
        public const long Certificate = 1;

        /// <summary>
        /// Ламинационный пакет.
        /// </summary>
        public const long LaminatingBag = 2;
    }
}
