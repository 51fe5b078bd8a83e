using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.BLL.Exam
{
    /// <summary>
    /// What a protocol entry takes from an EPGU statement: the categories named in the categories of its
    /// education documents ("B, C, E"), the exam types of those categories and the categories summary of
    /// an exam row ("B C E ", as the entry editor writes it).
    /// </summary>
    public class ProtocolEditModel
    {
        /// <summary>
        /// The categories in the order the entry editor lists them, each with its exam types: the
        /// theory ones, then the practical one (TypeExamSet ids).
        /// </summary>
        private static readonly KeyValuePair<string, long[]>[] CategoryTypes =
        {
            new KeyValuePair<string, long[]>("AI", new long[] { 1, 16 }),
            new KeyValuePair<string, long[]>("AII", new long[] { 7, 17 }),
            new KeyValuePair<string, long[]>("AIII", new long[] { 8, 18 }),
            new KeyValuePair<string, long[]>("AIV", new long[] { 9, 19 }),
            new KeyValuePair<string, long[]>("Эл.пр.", new long[] { 25, 26 }),
            new KeyValuePair<string, long[]>("B", new long[] { 2, 11, 20 }),
            new KeyValuePair<string, long[]>("C", new long[] { 3, 12, 21 }),
            new KeyValuePair<string, long[]>("D", new long[] { 4, 13, 22 }),
            new KeyValuePair<string, long[]>("E", new long[] { 5, 14, 23 }),
            new KeyValuePair<string, long[]>("F", new long[] { 10, 15, 24 }),
            new KeyValuePair<string, long[]>("ТМ", new long[] { 27, 28 })
        };

        /// <summary>
        /// The road rules exam, taken once with any category.
        /// </summary>
        private const long TypeExamPDD = 6;

        /// <summary>
        /// The categories the statement's education documents name, in the editor's order. A category
        /// typed with the Cyrillic letters that look like the Latin ones (А, В, С, Е, ТМ) is the same.
        /// </summary>
        public List<string> GetCategoriesByStatement(EPGUCertificateIssueStatement statement)
        {
            var named = statement.EPGUEducationDocument
                .Where(document => !string.IsNullOrEmpty(document.Categories))
                .SelectMany(document => document.Categories.Split(new[] { ',', ';', ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                .Select(category => category.Trim().Replace('А', 'A').Replace('В', 'B').Replace('С', 'C').Replace('Е', 'E').Replace("TM", "ТМ"))
                .ToList();
            return CategoryTypes.Select(category => category.Key).Where(named.Contains).ToList();
        }

        /// <summary>
        /// The exam types of the statement's categories: the road rules, then each category's theory and
        /// practical exams.
        /// </summary>
        public List<long> GetListTypeIdsByStatement(EPGUCertificateIssueStatement statement)
        {
            var categories = GetCategoriesByStatement(statement);
            var typeIds = CategoryTypes.Where(category => categories.Contains(category.Key)).SelectMany(category => category.Value).ToList();
            if (typeIds.Count > 0)
            {
                typeIds.Insert(0, TypeExamPDD);
            }
            return typeIds;
        }

        /// <summary>
        /// The categories summary of an exam row: each category followed by a space ("AI B ").
        /// </summary>
        public string GetStringCategoriesByStatement(EPGUCertificateIssueStatement statement)
        {
            return string.Concat(GetCategoriesByStatement(statement).Select(category => category + " "));
        }
    }
}
