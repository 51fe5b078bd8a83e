namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// A row of report 4: the exams of one exam type held by an inspectorate.
    /// </summary>
    public class ExamsReport4View
    {
        public int InspectorateCode { get; set; }
        public string InspectorateName { get; set; }
        public long TypeExam_Id { get; set; }
        public int CountAll { get; set; }
    }
}
