namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// The print forms: each is the file name of its template in the templates folder. Word forms are
    /// text files (.txt) holding the names of the fields the program fills; Excel forms are workbooks
    /// (.xml) holding the fixed labels.
    /// </summary>
    public static class PrintTypeConsts
    {
        // Протоколы приёма теоретического экзамена (Word), по категориям.
        public const string PrintExamineeExamAI = "ExamineeExamAI.txt";
        public const string PrintExamineeExamAINew = "ExamineeExamAINew.txt";
        public const string PrintExamineeExamAIII = "ExamineeExamAIII.txt";
        public const string PrintExamineeExamAIIINew = "ExamineeExamAIIINew.txt";
        public const string PrintExamineeExamFEM = "ExamineeExamFEM.txt";
        public const string PrintExamineeExamPDD = "ExamineeExamPDD.txt";
        public const string PrintExamineeExamEM = "ExamineeExamEM.txt";
        public const string PrintExamineeExamTM = "ExamineeExamTM.txt";
        public const string PrintExamineeExamBE = "ExamineeExamBE.txt";

        // The same protocols in the region 50 layout.
        public const string PrintExamineeExamAI50 = "ExamineeExamAI50.txt";
        public const string PrintExamineeExamAI50New = "ExamineeExamAI50New.txt";
        public const string PrintExamineeExamAIIAIV50 = "ExamineeExamAIIAIV50.txt";
        public const string PrintExamineeExamAIII50 = "ExamineeExamAIII50.txt";
        public const string PrintExamineeExamAIII50New = "ExamineeExamAIII50New.txt";
        public const string PrintExamineeExamFEM50 = "ExamineeExamFEM50.txt";
        public const string PrintExamineeExamPDD50 = "ExamineeExamPDD50.txt";
        public const string PrintExamineeExamTM50 = "ExamineeExamTM50.txt";
        public const string PrintExamineeExamBCDE50 = "ExamineeExamBCDE50.txt";

        // Excel forms.
        public const string PrintExamineeExamConsolidated = "ExamineeExamConsolidated.xml";
        public const string PrintEmptyPracticeTemplate = "EmptyPracticeTemplate.xml";
        public const string PrintCertificateOnGroupNew = "CertificateOnGroupNew.xml";
        public const string PrintExamProtocol = "ExamProtocol.xml";
        public const string PrintExamProtocolV2 = "ExamProtocolV2.xml";
        public const string PrintRegisterExam = "RegisterExam.xml";

        /// <summary>
        /// The message for a print form that Open Office templates (TemplatesType "2") do not have.
        /// </summary>
        public const string UnsupportedOpenOffice = "Печать этой формы в Open Office не поддерживается.";
    }
}
