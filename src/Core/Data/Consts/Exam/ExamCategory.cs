namespace IS.DaldeNia.Core.Data.Consts.Exam
{
    /// <summary>
    /// A licence category and the exam types (TypeExamSet ids) of its theory, practical and safety exams.
    /// </summary>
    public class ExamCategory
    {
        public string Title { get; private set; }
        public long[] ExamTheoryIds { get; private set; }
        public long[] ExamPracticeIds { get; private set; }
        public long[] SafetyExamIds { get; private set; }

        public ExamCategory(string title, long[] examTheoryIds, long[] examPracticeIds, long[] safetyExamIds)
        {
            Title = title;
            ExamTheoryIds = examTheoryIds;
            ExamPracticeIds = examPracticeIds;
            SafetyExamIds = safetyExamIds;
        }
    }
}
