namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// A row of report 3: the institutions of a type in an inspectorate and their examinees who passed in a
    /// year and the two years before. СountInstitutions begins with a Cyrillic С, as the report reads it.
    /// </summary>
    public class ExamsReport3View
    {
        public string InspectorateName { get; set; }
        public int СountInstitutions { get; set; }
        public int CountPassedAtTwoYearsAgo { get; set; }
        public int CountPassedAtYearAgo { get; set; }
        public int CountPassedAtYear { get; set; }
    }
}
