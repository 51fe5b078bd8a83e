namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// A row of report 1: the exams an inspectorate held in a period, in all and by category.
    /// СountAll begins with a Cyrillic С, as the report reads it.
    /// </summary>
    public class ExamsReport1View
    {
        public string InspectorateName { get; set; }
        public int СountAll { get; set; }
        public int CountAI { get; set; }
        public int CountAII { get; set; }
        public int CountAIII { get; set; }
        public int CountAIV { get; set; }
        public int CountBSafeExp { get; set; }
        public int CountBExpMach { get; set; }
        public int CountCSafeExp { get; set; }
        public int CountCExpMach { get; set; }
        public int CountDSafeExp { get; set; }
        public int CountDExpMach { get; set; }
        public int CountESafeExp { get; set; }
        public int CountEExpMach { get; set; }
        public int CountFSafeExp { get; set; }
        public int CountFExpMach { get; set; }
        public int CountEP { get; set; }
        public int CountTM { get; set; }
    }
}
