/*
 * Tests the statement selection view model in region 50 with a real selection form whose messages
 * are recorded instead of shown. The test loads exam 1's statements through the DAO and passes
 * them to the view model. It then ticks the first statement and adds it to the protocol. Finally
 * it checks that ExecutionFinished was raised exactly once, that no message appeared, and that
 * only the ticked statement's PguId is in exam 1's protocol rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.WinForms;
using IS.DaldeNia.UI.Exam.Views;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The statement selection of the protocol editor (SelectFromEPGUViewModel), region 50.
    /// </summary>
    public class SelectFromEPGUTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// The selection form (the view model fills its grid), with its messages recorded.
        /// </summary>
        private class SelectForm : SelectFromEPGUWinForm, ISelectFromEPGUViewModel
        {
            /// <summary>
            /// Holds the recorded messages; because the form lists the interface itself, its
            /// ShowMessage members below, hiding the form's own with new, are the ones calls
            /// through the interface reach.
            /// </summary>
            private readonly TestView<Core.Data.Exam> _double = new TestView<Core.Data.Exam>();

            public List<string> Messages
            {
                get { return _double.Messages; }
            }

            public new MessageBoxResult ShowMessage(string text, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information)
            {
                return _double.ShowMessage(text, buttons, icon);
            }

            public new MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
            {
                return _double.ShowMessage(text, caption, buttons, icon);
            }
        }

        private readonly TestDatabase _database;

        public SelectFromEPGUTests(TestDatabase database)
        {
            _database = database;
            // Logs in before each test, since the current inspector and region are global state.
            database.LogInAs(2, 50);
        }

        [Fact]
        public void TheTickedStatementIsAddedToTheProtocolAndTheSelectionFinishesOnce()
        {
            // a second statement of the college, left unticked
            _database.Execute("insert into EPGUCertificateIssueStatementSet (Id, PguId, StatementDate, PhysicalSurname, PhysicalFirstname,"
                + " PhysicalMiddlename, PhysicalBirthDate, EducationInstitushionId, Inspectorate_Id)"
                + " values (2, '3118742906', '2024-04-03 10:00', 'Зайцев', 'Илья', 'Петрович', '2005-06-01', 1, 2)");
            List<EPGUCertificateIssueStatementView> statements;
            using (var unitOfWork = new UnitOfWork(false))
            {
                // Statements are read in a unit of work closed before the list reaches the view
                // model.
                statements = new EPGUCertificateIssueStatementViewDAO(unitOfWork).GetCertificateForAddToExam(1);
            }
            var view = new SelectForm();
            var viewModel = new SelectFromEPGUViewModel(ExecuteType.NoExecute, null, new object[] { statements, 1L, (long?)1 }, view);
            // Counts ExecutionFinished raises, so the test can tell finishing once from not at all
            // or twice.
            var finished = 0;
            viewModel.ExecutionFinished += exam => finished++;
            // The seeded statement comes first and the inserted one second, so row 0 is the seeded
            // statement.
            Assert.Equal(new[] { "Орлов", "Зайцев" }, viewModel.EPGUListBox.Select(item => item.EPGUCertificateIssueStatementView.PhysicalSurname));

            viewModel.EPGUListBox[0].IsSelected = true;
            viewModel.AddEpguStatementToProtocol();

            Assert.Equal(1, finished);
            Assert.Empty(view.Messages);
            using (var unitOfWork = new UnitOfWork())
            {
                // Only 3118742905 is in exam 1's rows: the unticked statement 3118742906 was not
                // added.
                Assert.Equal(new[] { "3118742905" }, unitOfWork.ExecuteQuery<string>("select distinct PguId from ExamineeExamSet where Exam_Id = 1 and PguId is not null").ToArray());
            }
        }
    }
}
