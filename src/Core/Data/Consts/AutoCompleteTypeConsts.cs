namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// The kinds of values remembered for the autocomplete of editors.
    /// </summary>
    public static class AutoCompleteTypeConsts
    {
        public const int Surname = 1;
        public const int Name = 2;
        public const int Middlename = 3;
        public const int Qualification = 4;
        public const int IssuedIdentityDocument = 5;
        public const int IssuedMedicalCertificate = 6;
        public const int DriverLicenseIssued = 7;
        public const int InspectorateName = 8;
        public const int InspectorName = 9;
        public const int InspectorPost = 10;
    }
}
