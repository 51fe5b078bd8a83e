namespace IS.DaldeNia.Core.Data.Consts.Certificate
{
    /// <summary>
    /// What a certificate issue form issues: a certificate on a blank, or a temporary certificate.
    /// </summary>
    public static class TypeCertificate
    {
        /// <summary>
        /// A tractor driver's certificate on a blank.
        /// </summary>
        public const int CERTIFICATE = 1;

        /// <summary>
        /// A temporary certificate, issued without a blank.
        /// </summary>
        public const int TEMP = 2;

        public const int Certificate = CERTIFICATE;
        public const int CommonCertificate = CERTIFICATE;
    }
}
