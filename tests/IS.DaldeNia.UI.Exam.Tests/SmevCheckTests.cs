/*
 * Runs the protocol editor's SMEV admission-check command twice on seeded exam 1, each time after
 * rewriting the register file the program reads, and checks the summary message the view records.
 * The register's shipped text is read first and written back in the finally block, so tests that
 * run later find the file as shipped.
 */
using System;
using System.IO;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The admission check of the protocol with the SMEV request: a deprivation is found only for a person
    /// that the SMEV register file (smev/deprivations.txt) lists.
    /// </summary>
    public class SmevCheckTests : IClassFixture<TestDatabase>
    {
        public SmevCheckTests(TestDatabase database)
        {
            // xUnit builds a new instance for each test, so the seeded inspector and region 50 are
            // made current before every test of this class.
            database.LogInAs(2, 50);
        }

        [Fact]
        public void TheSmevCheckFindsADeprivationOnlyForAPersonTheRegisterLists()
        {
            // The path is built from the test's base directory, so the check reads the register
            // copied next to the test binaries.
            var register = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smev", "deprivations.txt");
            var shipped = File.ReadAllText(register);
            try
            {
                Core.Data.Exam exam;
                using (var unitOfWork = new UnitOfWork())
                {
                    exam = new ExamDAO(unitOfWork).GetById(1);
                }
                var view = new ExamineeExamTestView();
                var viewModel = new ExamineeExamDataViewModel(view, exam, DataFormExecuteType.FullEditData, null);
                // The command is picked by its caption from the group commands of every bar;
                // Single fails the test if that caption is missing or appears twice.
                var check = viewModel.Bars.SelectMany(b => b.Commands).OfType<MyGroupCommand>().SelectMany(g => g.Commands)
                    .Single(c => c.Caption == "Проверка всех данных протокола c запросом из СМЭВ");
                // Смирнов is deprived by the seeded GIBDD materials; Васильева only where the register lists her.
                File.WriteAllText(register, "Фёдоров;Игорь;Павлович;1990-05-11;2023-11-03;2025-05-03");
                // The register line names nobody in this protocol, so only the seeded deprivation
                // counts: one examinee admitted, one not.
                check.Execute();
                Assert.EndsWith("Допущено 1, не допущено 1.", view.Messages.Last());
                // With the register naming the second examinee, both are refused, and the message
                // must cite the SMEV service as the reason.
                File.WriteAllText(register, "Васильева;Ольга;Игоревна;2001-09-02;2024-01-20;2025-07-20");
                check.Execute();
                Assert.Contains("- на лишение через сервис СМЭВ МВД", view.Messages.Last());
                Assert.EndsWith("Допущено 0, не допущено 2.", view.Messages.Last());
            }
            finally
            {
                // Runs even when an assertion throws, so a failed run does not leave the rewritten
                // register behind.
                File.WriteAllText(register, shipped);
            }
        }
    }
}
