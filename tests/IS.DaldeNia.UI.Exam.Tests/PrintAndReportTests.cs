/*
 * Exercises print commands of the examinee-exam list and a report of the report manager, then
 * checks the HTML file each one writes to the output folder. Printed snapshots the folder before
 * and after a print to isolate the one new file. Cell extracts a cell by its "R{row}C{column}" id.
 * Two tests insert rows through the fixture before printing, and all of them run as user 2.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The consolidated card of the seed's ПДД row, an institution's protocol and the report of
    /// statements and exams of a period, read from the files they write.
    /// </summary>
    public class PrintAndReportTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Kept so tests can insert their own rows through the fixture.
        /// </summary>
        private readonly TestDatabase _database;

        public PrintAndReportTests(TestDatabase database)
        {
            _database = database;
            database.LogInAs(2);
        }

        [Fact]
        public void TheConsolidatedCardPrintsAllTwentyPddAnswers()
        {
            Core.Data.Exam exam;
            using (var unitOfWork = new UnitOfWork())
            {
                exam = (Core.Data.Exam)unitOfWork.Find(typeof(Core.Data.Exam), 1);
            }
            var viewModel = new ExamineeExamDataViewModel(new ExamineeExamTestView(), exam, DataFormExecuteType.FullEditData, null);
            // Selecting Смирнов's row makes the command print for that examinee.
            viewModel.DataCollection.MoveCurrentTo(viewModel.DataCollection.Cast<ExamineeExamView>().Single(e => e.ExamineeFirstName == "Смирнов"));
            // The command is reached through bars, group commands and in-menu groups, and found by
            // caption; Single fails if the caption is missing or repeated.
            var command = viewModel.Bars.SelectMany(b => b.Commands).OfType<MyGroupCommand>().SelectMany(g => g.Commands).OfType<MyGroupInMenuCommand>()
                .SelectMany(g => g.Commands).Single(c => c.Caption == "Сводный лист");

            var html = Printed("ExamineeExamConsolidated", command.Execute);

            // the ПДД block is the last one: its answers and the right answers under them
            var row = int.Parse(Regex.Matches(html, "<td id=\"R(\\d+)C2\"[^>]*>Ответы экзаменуемого</td>").Cast<Match>().Last().Groups[1].Value);
            // Range(3, 20) covers columns 3 to 22 of row N for the 20 given answers, and row N+1
            // below holds the right answers; the two strings differ only at the tenth answer, 1
            // against 2.
            Assert.Equal("1#2#3#1#2#1#3#2#1#1#2#3#1#1#2#3#2#1#3#2", string.Join("#", Enumerable.Range(3, 20).Select(c => Cell(html, row, c))));
            Assert.Equal("1#2#3#1#2#1#3#2#1#2#2#3#1#1#2#3#2#1#3#2", string.Join("#", Enumerable.Range(3, 20).Select(c => Cell(html, row + 1, c))));
        }

        [Fact]
        public void TheProtocolOfAnInstitutionPrintsItsExamineesKnownOnlyByTheInstitution()
        {
            // Protocol 50 and the new examinee are tied only through InstitutionExam_Id 5,
            // InstitutionExaminee_Id 7 and a shared Institution_Guid, with no Exam_Id or
            // Examinee_Id set.
            _database.Execute("insert into ExamSet (Id, ProtocolNumber, ProtocolDate, ExamDate, Inspectorate_Id, Inspector_Id, Institution_Id, Institution_Guid) values (50, '12', '2024-03-01', '2024-03-01', 2, 2, 5, 'a0a0a0a0-0000-0000-0000-000000000005');" +
                "insert into ExamineeSet (FirstName, Name, LastName, Inspectorate_Id, Institution_Id, Institution_Guid) values ('Орлов', 'Иван', 'Петрович', 2, 7, 'a0a0a0a0-0000-0000-0000-000000000005');" +
                "insert into ExamineeExamSet (TypeExam_Id, Category, ExamineePassword, Passed, InstitutionExam_Id, InstitutionExaminee_Id, Institution_Guid) values (2, 'B', 'pw50', true, 5, 7, 'a0a0a0a0-0000-0000-0000-000000000005')");
            Core.Data.Exam exam;
            using (var unitOfWork = new UnitOfWork())
            {
                exam = (Core.Data.Exam)unitOfWork.Find(typeof(Core.Data.Exam), 50);
            }
            var viewModel = new ExamineeExamDataViewModel(new ExamineeExamTestView(), exam, DataFormExecuteType.FullEditData, null);
            // Here the command sits directly under a group command, one level less deep than the
            // consolidated card.
            var command = viewModel.Bars.SelectMany(b => b.Commands).OfType<MyGroupCommand>().SelectMany(g => g.Commands).Single(c => c.Caption == "Печать протокола экзамена");

            var html = Printed("ExamProtocol", command.Execute);

            Assert.Equal("Орлов Иван Петрович", Cell(html, 17, 2));
        }

        [Fact]
        public void TheStatementsAndExamsReportCountsTheOperationsOfThePeriodOnly()
        {
            // Of the three operations, only the first is dated inside the reported period of 1 to
            // 2 January 2024; the other two fall in April.
            _database.Execute("insert into OperationSet (OperationType_Id, Person_Id, OperationDate, Inspector_Id, Inspectorate_Id, EndDate) values " +
                "(19, 1, '2024-01-01 10:00', 2, 2, null), (13, 1, '2024-04-10', 2, 2, '2034-04-10'), (19, 1, '2024-04-11', 2, 2, '2034-04-11')");

            var html = Printed("ExamsReport4", () => ExamReportManager.ExamsReport4(new DateTime(2024, 1, 1), new DateTime(2024, 1, 2)));

            // Each checked cell reads 1, so only the January operation is counted.
            Assert.Equal("1", Cell(html, 4, 2));
            Assert.Equal("1", Cell(html, 17, 2));
        }

        /// <summary>
        /// The text of the file that <paramref name="print"/> writes into the output folder under the template's name.
        /// </summary>
        private static string Printed(string template, Action print)
        {
            // Files already named "{template}_*" are noted first, so earlier prints of the same
            // template are ignored.
            var before = Directory.GetFiles(ClientOptionManager.OutputFolder, template + "_*");
            print();
            // Single fails if the print wrote no new file or more than one.
            return File.ReadAllText(Directory.GetFiles(ClientOptionManager.OutputFolder, template + "_*").Except(before).Single());
        }

        private static string Cell(string html, int row, int column)
        {
            // The lazy group stops at the first closing tag, and any attributes after the id are
            // skipped; a missing cell fails with its coordinates.
            var match = Regex.Match(html, "<td id=\"R" + row + "C" + column + "\"[^>]*>(.*?)</td>");
            Assert.True(match.Success, "no cell R" + row + "C" + column);
            return match.Groups[1].Value;
        }
    }
}
