/*
 * Checks the protocol list's command rules, its date period, the read-only view mode of the
 * protocol editor and the retake warning of the examinee-exam editor. The list runs over a test
 * view whose EditForm can be swapped for a real editor form that closes itself when shown. The
 * constructor logs in with 2 and 50, and one test switches to 71. Each test inserts its own
 * protocols through fixture SQL.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Exam.WinForms;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The rules of the protocol list and the protocol editor: the edit checks, view mode, the period and
    /// the entry editor's examinee.
    /// </summary>
    public class ProtocolListRulesTests : IClassFixture<TestDatabase>
    {
        private readonly TestDatabase _database;

        public ProtocolListRulesTests(TestDatabase database)
        {
            _database = database;
            database.LogInAs(2, 50);
        }

        private class ExamDataTestView : TestView<Core.Data.Exam>, IExamDataView, IDataView<Core.Data.Exam>
        {
            /// <summary>
            /// When set, EditForm returns this form so the list's commands open a real editor;
            /// otherwise the test view itself serves as the form.
            /// </summary>
            public IExecutableForm<Core.Data.Exam> Form;

            public new IExecutableForm<Core.Data.Exam> EditForm
            {
                get { return Form ?? this; }
            }
        }

        /// <summary>
        /// The protocol editor opened by the list, closed as soon as it shows.
        /// </summary>
        private class ShownProtocolForm : ExamEditWinForm
        {
            public ExamEditViewModel ViewModel;

            public ShownProtocolForm()
            {
                // The form closes as soon as it is shown, so the test continues without anyone
                // closing it.
                Shown += (sender, args) => Close();
            }

            protected override IAbstractEditViewModel<Core.Data.Exam> CreateEditViewModel(ExecuteType executeType, Core.Data.Exam item, params object[] properties)
            {
                // Keeps the view model the base form creates, so the test can inspect it after the
                // form has closed.
                return ViewModel = (ExamEditViewModel)base.CreateEditViewModel(executeType, item, properties);
            }
        }

        private static ExamDataViewModel OpenList(ExamDataTestView view, DateTime from, DateTime? to = null)
        {
            // The period is set before Refresh so the list loads for it; leaving to out gives a
            // null end date.
            var viewModel = new ExamDataViewModel(DataFormExecuteType.Ordinary, view);
            viewModel.BeginDate = from;
            viewModel.EndDate = to;
            viewModel.Refresh();
            return viewModel;
        }

        private static Core.Data.Exam Protocol(long id)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // The protocol is loaded in its own unit of work, which is disposed on return.
                return new ExamDAO(unitOfWork).GetById(id);
            }
        }

        [Fact]
        public void ATeachersProtocolInFormationIsNeitherEditedShownNorDeleted()
        {
            // Protocol 40 has the status 'Формирование протокола' and User_Id 1, while the test
            // runs as user 2.
            _database.Execute("insert into ExamSet (Id, ProtocolDate, ProtocolNumber, IsActive, Status, ExamClient_Id, Inspectorate_Id, Inspector_Id, User_Id)"
                + " values (40, '2024-05-06', '40', true, 'Формирование протокола', 1, 2, 2, 1)");
            // Any attempt to open an editor throws and fails the test.
            var view = new ExamDataTestView { OnEdit = (mode, item) => throw new InvalidOperationException("opened") };
            var viewModel = OpenList(view, new DateTime(2024, 5, 1), new DateTime(2024, 5, 31));
            // Protocol 40 is the only protocol in May, so the list selects it.
            Assert.Equal(40, viewModel.SelectedItem.Id);

            viewModel.EditCommand.Execute();
            viewModel.ShowCommand.Execute();
            viewModel.DeleteCommand.Execute();

            // Each of the three commands gives the same refusal; IsActive still being true shows
            // the delete changed nothing.
            Assert.Equal(3, view.Messages.Count(m => m.StartsWith("Редактирование протоколов, созданных преподавателями")));
            Assert.True(Protocol(40).IsActive);
        }

        [Fact]
        public void TheExamineeListChecksTheSelectedRowAndDoesNothingWhenEmpty()
        {
            // This test alone runs with 71 instead of 50.
            _database.LogInAs(2, 71);
            // Protocol 41 has no examinees, while Смирнов's entry in protocol 1 is marked for
            // spending and left without any result or end date.
            _database.Execute("insert into ExamSet (Id, ProtocolDate, ProtocolNumber, IsActive, ExamClient_Id, Inspectorate_Id) values (41, '2024-07-07', '41', true, 1, 2);"
                + "update ExamineeExamSet set MarkedForSpending = true, Passed = null, HandMadePassed = null, EndDate = null where Exam_Id = 1 and Examinee_Id = 1");

            var empty = new ExamineeExamTestView();
            var emptyList = new ExamineeExamDataViewModel(empty, Protocol(41), DataFormExecuteType.FullEditData, null);
            emptyList.EditCommand.Execute();
            emptyList.DeleteCommand.Execute();
            // With an empty list, both commands do nothing and show no message.
            Assert.Empty(empty.Messages);

            var view = new ExamineeExamTestView();
            var viewModel = new ExamineeExamDataViewModel(view, Protocol(1), DataFormExecuteType.FullEditData, null);
            viewModel.DataCollection.MoveCurrentTo(viewModel.DataCollection.Cast<ExamineeExamView>().Single(row => row.ExamineeFirstName == "Смирнов"));
            viewModel.EditCommand.Execute();
            viewModel.DeleteCommand.Execute();
            Assert.Equal(new[] { "Запрещено редактирование студентов, проходящих экзамен!", "Запрещено редактирование студентов, проходящих экзамен!" }, view.Messages);
            // The refused delete leaves both rows in place.
            Assert.Equal(2, viewModel.DataCollection.Count);
        }

        [Fact]
        public void AViewedProtocolOffersNoChangeOfItsExaminees()
        {
            var form = new ShownProtocolForm();
            // The March period selects the seed protocol, and ShowCommand opens it in the
            // self-closing form.
            var viewModel = OpenList(new ExamDataTestView { Form = form }, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            viewModel.ShowCommand.Execute();

            Assert.True(form.ViewModel.IsReadOnly);
            var captions = ExamineeEditTests.Captions(form.ViewModel.examineeExamDataViewModel);
            Assert.Contains("Просмотр", captions);
            Assert.DoesNotContain("Изменить", captions);
            Assert.DoesNotContain("Удалить", captions);
        }

        [Fact]
        public void AProtocolOfTheLastDayOfThePeriodIsListed()
        {
            // The protocol is timed 14:30 on 3 June, and the period's end of 3 June must still
            // include it.
            _database.Execute("insert into ExamSet (Id, ProtocolDate, ProtocolNumber, IsActive, ExamClient_Id, Inspectorate_Id) values (42, '2024-06-03 14:30', '42', true, 1, 2)");
            var viewModel = OpenList(new ExamDataTestView(), new DateTime(2024, 6, 1), new DateTime(2024, 6, 3));
            Assert.Equal(new[] { "42" }, viewModel.DataCollection.Cast<ExamView>().Select(p => p.ProtocolNumber));
        }

        [Fact]
        public void TheRetakeWarningFollowsTheExamineeLastPicked()
        {
            // Васильева has no earlier exams, Смирнов took ПДД in protocol 1 three days before
            _database.Execute("update ExamineeExamSet set IsActive = false where Examinee_Id = 2;"
                + "insert into ExamSet (Id, ProtocolDate, ProtocolNumber, IsActive, ExamClient_Id, Inspectorate_Id) values (43, '2024-03-18', '43', true, 1, 2)");
            var view = new ExamineeExamEditTests.EditView();
            // A new entry for protocol 43, dated 18 March 2024, with no examinee yet.
            var viewModel = new ExamineeExamEditViewModel(ExecuteType.New, null, view, new object[] { Protocol(43) });
            using (var unitOfWork = new UnitOfWork())
            {
                viewModel.ExamineeView = new ExamineeViewDAO(unitOfWork).GetById(2);
                // With Васильева picked, setting the ПДД category raises no warning.
                viewModel.CategoryPDD = true;
                Assert.DoesNotContain(view.Messages, m => m.StartsWith("Экзамен категории"));

                // Changing the examinee alone, with ПДД still set, must raise the warning for
                // Смирнов.
                viewModel.ExamineeView = new ExamineeViewDAO(unitOfWork).GetById(1);
            }
            // Exactly one warning, naming protocol 1 and its date.
            Assert.Single(view.Messages, m => m.StartsWith("Экзамен категории ПДД уже был назначен экзаменуемому в протоколе №1 от 15.03.2024"));
        }
    }
}
