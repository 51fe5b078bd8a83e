namespace IS.Core.Data
{
    /// <summary>
    /// Ids of the certificate operation types (OperationTypeSet).
    /// </summary>
    public static class OperationTypeValue
    {
        /// <summary>
        /// Выдача удостоверения тракториста-машиниста (тракториста).
        /// </summary>
        public const long ISSUE_CERTIFICATE = 19;

        /// <summary>
        /// Замена удостоверения в связи с изменением сведений, указанных в нём.
        /// </summary>
        public const long CHANGE_CERTIFICATE_ISSUE_INCORRECT_INFO = 17;

        /// <summary>
        /// Выдача временного удостоверения.
        /// </summary>
        public const long ISSUE_CERTIFICATE_TEMP = 40;

        /// <summary>
        /// Выдача временного удостоверения в связи с изменением сведений.
        /// </summary>
        public const long ISSUE_CERTIFICATE_TEMP_INFO = 41;
    }
}
