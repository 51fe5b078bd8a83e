namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Ids of identity document types (IdentityDocumentTypeSet).
    /// </summary>
    public static class IdentityDocumentTypeConsts
    {
        /// <summary>
        /// Паспорт гражданина Российской Федерации.
        /// </summary>
        public const long PassportRF = 1;
    }
}
