namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// A row of report 2: the examinees of an inspectorate in one exam type in a period, by result.
    /// СountAll begins with a Cyrillic С, as the report reads it.
    /// </summary>
    public class ExamsReport2View
    {
        public string InspectorateName { get; set; }
        public int СountAll { get; set; }
        public int CountPassedAtOnce { get; set; }
        public int CountPassedNotAtOnce { get; set; }
        public int CountFailed { get; set; }
    }
}
