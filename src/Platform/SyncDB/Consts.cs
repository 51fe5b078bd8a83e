using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Stubs.SqlServer;

namespace IS.DaldeNia.Platform.SyncDB
{
    /// <summary>
    /// What the sync sends and the T-SQL it runs: the tables a protocol goes to the exam web application
    /// with (in the order they are sent, the protocol first), and the MERGE commands that write
    /// received rows.
    /// </summary>
    public static class Consts
    {
        public static List<string> TablesToUpload { get; } = new List<string>
        {
            "[dbo].[ExamSet]",
            "[dbo].[ExamineeSet]",
            "[dbo].[ExamineeExamSet]"
        };

        /// <summary>
        /// The names of the tables for the user.
        /// </summary>
        public static Dictionary<string, string> TableNames { get; } = new Dictionary<string, string>
        {
            { "[dbo].[ExamSet]", "Протоколы экзаменов" },
            { "[dbo].[ExamineeSet]", "Экзаменуемые" },
            { "[dbo].[ExamineeExamSet]", "Экзамены экзаменуемых" }
        };

        /// <summary>
        /// The number of records in each table sent, counted now.
        /// </summary>
        public static Dictionary<string, int> TableCountRecords
        {
            get
            {
                using (var connection = new SqlConnection(UnitOfWorkBase.BuildAdminConnectionString()))
                {
                    connection.Open();
                    return TablesToUpload.ToDictionary(table => table, table => Convert.ToInt32(new SqlCommand("SELECT COUNT(*) FROM " + table, connection).ExecuteScalar()));
                }
            }
        }

        /// <summary>
        /// The rows of a table (named without [dbo]) that belong to the protocol whose number is @p1.
        /// </summary>
        public static string GetSelectCommand(string tableName)
        {
            switch (tableName)
            {
                case "ExamSet":
                    return "SELECT e.Id, e.ProtocolNumber, e.ProtocolDate, e.ExamDate, e.ExamPlace, e.InspectorateName, e.InspectorFIO, e.InspectorPost, e.IsActive "
                        + "FROM [dbo].[ExamSet] e WHERE e.ProtocolNumber = @p1";
                case "ExamineeSet":
                    return "SELECT es.Id, es.FirstName, es.Name, es.LastName, es.BirthDate, es.Number, es.IsActive "
                        + "FROM [dbo].[ExamineeSet] es WHERE es.Id IN (SELECT ees.Examinee_Id FROM [dbo].[ExamineeExamSet] ees JOIN [dbo].[ExamSet] e ON e.Id = ees.Exam_Id WHERE e.ProtocolNumber = @p1)";
                case "ExamineeExamSet":
                    return "SELECT ees.Id, ees.StartDate, ees.Questions, ees.Answers, ees.Resale, ees.EndDate, ees.Passed, ees.ExamineePassword, ees.CurrentNumber, ees.IsNotEnded, "
                        + "ees.Examinee_Id, ees.Exam_Id, ees.TypeExam_Id, ees.Category, ees.IsActive, ees.Allowed, ees.AllowedNote, ees.HandMadePassed, ees.RightAnswers, "
                        + "ees.TextQuestions, ees.TextAnswers, ees.TicketNumber "
                        + "FROM [dbo].[ExamineeExamSet] ees JOIN [dbo].[ExamSet] e ON e.Id = ees.Exam_Id WHERE e.ProtocolNumber = @p1";
                default:
                    throw new ArgumentException("Таблица " + tableName + " не передаётся на сервер");
            }
        }

        /// <summary>
        /// MERGE of one received row by Id: {0} the table, {1} the row as "@Col AS Col" items,
        /// {2} the "o.Col = n.Col" updates, {3} the inserted columns, {4} their "n.Col" values.
        /// </summary>
        public static string GetMergeInsertCommand()
        {
            return "MERGE INTO {0} AS o USING (SELECT {1}) AS n ON o.Id = n.Id "
                + "WHEN MATCHED THEN UPDATE SET {2} "
                + "WHEN NOT MATCHED THEN INSERT ({3}) VALUES ({4});";
        }

        /// <summary>
        /// MERGE of one row from an educational institution's file, matched by the institution's Id and
        /// Guid: {0} the table, {1} the row as "@Col AS Col" items, {2} the "o.Col = n.Col" updates,
        /// {3} the inserted columns, {4} their "n.Col" values. The table must be one of this database.
        /// </summary>
        public static string GetMergeExamInsertCommand(SqlConnection connection, string tableName)
        {
            using (var tableCheck = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", connection))
            {
                tableCheck.Parameters.AddWithValue("@TableName", tableName);
                if (Convert.ToInt32(tableCheck.ExecuteScalar()) == 0)
                {
                    throw new InvalidDataException("Таблица " + tableName + " отсутствует в базе данных");
                }
            }
            return "MERGE INTO [dbo].[{0}] AS o USING (SELECT {1}) AS n ON o.Institution_Id = n.Institution_Id AND o.Institution_Guid = n.Institution_Guid "
                + "WHEN MATCHED THEN UPDATE SET {2} "
                + "WHEN NOT MATCHED THEN INSERT ({3}) VALUES ({4});";
        }
    }
}
