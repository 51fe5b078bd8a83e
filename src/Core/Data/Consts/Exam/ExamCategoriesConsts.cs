using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.Core.Data.Consts.Exam
{
    /// <summary>
    /// The licence categories with their exam types (TypeExamSet ids): the theory exam ("Эксплуатация
    /// машин", for A the exams 1/101 and 8/108 of the two ticket sets), the safety exam ("Безопасная
    /// эксплуатация") and the practical exam; the road rules exam (ПДД) is common to all.
    /// </summary>
    public static class ExamCategoriesConsts
    {
        public static readonly ExamCategory Pdd = new ExamCategory("ПДД", new long[] { 6 }, new long[0], new long[0]);

        public static readonly List<ExamCategory> AllCategories = new List<ExamCategory>
        {
            new ExamCategory("AI", new long[] { 1, 101 }, new long[] { 16 }, new long[0]),
            new ExamCategory("AII", new long[] { 7 }, new long[] { 17 }, new long[0]),
            new ExamCategory("AIII", new long[] { 8, 108 }, new long[] { 18 }, new long[0]),
            new ExamCategory("AIV", new long[] { 9 }, new long[] { 19 }, new long[0]),
            new ExamCategory("B", new long[] { 11 }, new long[] { 20 }, new long[] { 2 }),
            new ExamCategory("C", new long[] { 12 }, new long[] { 21 }, new long[] { 3 }),
            new ExamCategory("D", new long[] { 13 }, new long[] { 22 }, new long[] { 4 }),
            new ExamCategory("E", new long[] { 14 }, new long[] { 23 }, new long[] { 5 }),
            new ExamCategory("F", new long[] { 15 }, new long[] { 24 }, new long[] { 10 }),
            new ExamCategory("Эл.пр.", new long[] { 25 }, new long[] { 26 }, new long[0]),
            new ExamCategory("ТМ", new long[] { 27 }, new long[] { 28 }, new long[0])
        };

        public static readonly int[] TheoryExamsIds = AllCategories.Concat(new[] { Pdd }).SelectMany(c => c.ExamTheoryIds).Select(id => (int)id).ToArray();

        public static readonly int[] PracticeExamsIds = AllCategories.SelectMany(c => c.ExamPracticeIds).Select(id => (int)id).ToArray();

        public static readonly int[] SafetyExamsIds = AllCategories.SelectMany(c => c.SafetyExamIds).Select(id => (int)id).ToArray();
    }
}
