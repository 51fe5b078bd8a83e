namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// The Excel templates of the exam reports: each is the file name of its workbook (.xml) in the
    /// templates folder.
    /// </summary>
    public static class ReportTemplateConsts
    {
        public const string ExamsReport1 = "ExamsReport1.xml";
        public const string ExamsReport2 = "ExamsReport2.xml";
        public const string ExamsReport3 = "ExamsReport3.xml";
        public const string ExamsReport4 = "ExamsReport4.xml";
        public const string ExamsReportCarriedOut = "ExamsReportCarriedOut.xml";
    }
}
