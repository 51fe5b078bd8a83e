/*
 * Tests the group certificate issue screen against a real database, with one TestDatabase per test
 * class. Each test sets up data with SQL, then opens the view model through the shared base, ticks
 * examinees and calls CreatePersonAndCertificate1. It then checks the view model's counters, the
 * messages recorded by the test view, and rows read back with SQL. Data changes made earlier in a
 * class stay in its database, so later steps see them. Every test of a class shares that database,
 * but each test gets its own View, whose Messages pile up across all Open calls in that test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Exam.WinForms;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The group screen of protocol 1 (Васильева, then Смирнов; blanks "50 СА" 120–124, bags ЛП 1–3),
    /// with bags issued and blank 120 as the first; each class on its own database.
    /// </summary>
    public abstract class GroupIssueTestBase : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Adds the group view interface to the recording view so Open can hand it to the view
        /// model; the refresh it must offer does nothing here.
        /// </summary>
        private class GroupView : TestView<CommonCertificateOperation>, ICertificateOnGroupExamineeDataView
        {
            public void RefreshSpecialDocumentCollection()
            {
            }
        }

        protected readonly TestDatabase Database;
        /// <summary>
        /// Every Open in a test passes this same object, so messages from reopened view models are
        /// all kept in one list.
        /// </summary>
        protected readonly TestView<CommonCertificateOperation> View = new GroupView();

        protected GroupIssueTestBase(TestDatabase database)
        {
            Database = database;
            // LogInAs sets global current state, so setting it in each test's constructor keeps
            // every test on inspector 2 in region 50, the default, whatever ran before.
            database.LogInAs(2);
        }

        protected CertificateOperationOnGroupExamineeEditViewModel Open()
        {
            Core.Data.Exam exam;
            using (var unitOfWork = new UnitOfWork())
            {
                // The exam is loaded in a unit of work that is disposed before the view model gets
                // it.
                exam = (Core.Data.Exam)unitOfWork.Find(typeof(Core.Data.Exam), 1);
            }
            // View always holds a GroupView, so the cast back to it cannot fail.
            var viewModel = new CertificateOperationOnGroupExamineeEditViewModel(ExecuteType.SimpleIns, null, new object[] { 19L, exam }, (GroupView)View);
            // Every test starts with bag issue on and the first offered blank chosen; a test that
            // wants bags off turns them off after Open.
            viewModel.IsIssueLamBag = true;
            viewModel.SpecialDocument = viewModel.SpecialDocumentCollection.Cast<SpecialDocument>().First();
            return viewModel;
        }

        /// <summary>
        /// The query must yield one text column per row, so each test compares whole rows as joined
        /// strings.
        /// </summary>
        protected string[] Rows(string sql)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                return unitOfWork.ExecuteQuery<string>(sql).ToArray();
            }
        }
    }

    public class GroupTicksTests : GroupIssueTestBase
    {
        public GroupTicksTests(TestDatabase database) : base(database)
        {
        }

        [Fact]
        public void TicksComeOffAndARefusedTickTakesNoBlankNorBag()
        {
            var viewModel = Open();
            // Ticking both rows takes blanks 120 and 121 and one bag each, so the last blank shown
            // is 121 and 3 − 2 = 1 bag is left.
            viewModel.CheckAll = true;
            Assert.Equal("50 СА 000121", viewModel.LastSpecialDocument);
            Assert.Equal(1, viewModel.CountLamBag);
            // Unticking everything gives all of it back: no blank shown and all 3 bags on hand
            // again.
            viewModel.CheckAll = false;
            Assert.DoesNotContain(viewModel.ExamineeListBox, item => item.IsSelected);
            Assert.Equal("", viewModel.LastSpecialDocument);
            Assert.Equal(3, viewModel.CountLamBag);

            // Смирнов has no medical certificate: his tick is refused and takes nothing
            Database.Execute("update ExamineeSet set MedicalCertificateNumber = null where Id = 1");
            // Reopened after the update so the view model reads the changed examinee afresh.
            viewModel = Open();
            viewModel.CheckAll = true;
            // Only the first row keeps its tick: one blank (120) and one bag are taken, leaving 2,
            // and the refusal is the first message of the test.
            Assert.Equal(new[] { true, false }, viewModel.ExamineeListBox.Select(item => item.IsSelected));
            Assert.Equal("50 СА 000120", viewModel.LastSpecialDocument);
            Assert.Equal(2, viewModel.CountLamBag);
            Assert.Contains("Смирнов", View.Messages.Single());
            viewModel.CheckAll = false;
            Assert.Equal("", viewModel.LastSpecialDocument);
            Assert.Equal(3, viewModel.CountLamBag);

            // a tick taken while bags are off needs a bag when they are turned on: with none on hand, that is refused
            Database.Execute("update SpecialDocumentBlockSet set Inspectorate_Id = 1 where Id = 2");
            // The second examinee is still refused from the earlier update, so only one row is
            // ticked and one bag is needed.
            viewModel = Open();
            // The order matters: bags off, tick, then bags on; turning them on asks for 1 bag
            // against 0 on hand, so the setter leaves the flag false and reports it.
            viewModel.IsIssueLamBag = false;
            viewModel.CheckAll = true;
            viewModel.IsIssueLamBag = true;
            Assert.False(viewModel.IsIssueLamBag);
            Assert.Contains("Необходимо 1 пакета(ов),в наличии 0", View.Messages.Last());
        }
    }

    public class GroupIssueOnBlanksTests : GroupIssueTestBase
    {
        public GroupIssueOnBlanksTests(TestDatabase database) : base(database)
        {
        }

        [Fact]
        public void IssueOnConsecutiveBlanksSavesOperationsBlanksBagsAndProtocolRows()
        {
            var viewModel = Open();
            viewModel.CheckAll = true;
            // Both rows are ticked, so one save issues for both examinees in list order.
            viewModel.CreatePersonAndCertificate1();

            // The success message is the only one, and the last-blank text is cleared after
            // saving.
            Assert.Equal(new[] { "Удостоверения выданы." }, View.Messages);
            Assert.Equal("", viewModel.LastSpecialDocument);
            // Each row gives person, operation type, the operation's documents as type:number in
            // id order, and its paid-action count; ids above 1 leave out the seeded operation.
            // Person 2 gets blank 120 and bag 1, person 1 gets blank 121 and bag 2, each with 2
            // paid actions.
            Assert.Equal(new[] { "2 19 1:120 2:1 2", "1 17 1:121 2:2 2" }, Rows(
                "select o.Person_Id || ' ' || o.OperationType_Id || ' ' || (select string_agg(s.SpecialDocumentType_Id || ':' || d.Number, ' ' order by s.Id)"
                + " from OperationSpecialDocumentSet s join SpecialDocumentSet d on d.Id = s.SpecialDocument_Id where s.Operation_Id = o.Id)"
                + " || ' ' || (select count(*) from PaidActionSet p where p.Operation_Id = o.Id) from OperationSet o where o.Id > 1 order by o.Id"));
            // Protocol rows linked to an operation, counted per person: 3 for person 1 and 2 for
            // person 2.
            Assert.Equal(new[] { "1 3", "2 2" }, Rows(
                "select o.Person_Id || ' ' || count(*) from ExamineeExamSet ee join OperationSet o on o.Id = ee.Operation_Id group by o.Person_Id order by 1"));
        }
    }

    public class GroupIssuesInARowTests : GroupIssueTestBase
    {
        public GroupIssuesInARowTests(TestDatabase database) : base(database)
        {
        }

        /// <summary>
        /// Issues for one row on the same view model, re-picking the first blank of the current
        /// collection each time.
        /// </summary>
        private void Issue(CertificateOperationOnGroupExamineeEditViewModel viewModel, int row)
        {
            string error;
            viewModel.SpecialDocument = viewModel.SpecialDocumentCollection.Cast<SpecialDocument>().First();
            // The tick is whatever SelectExaminee allows, so a refused examinee stays unticked;
            // the error text is not checked.
            viewModel.ExamineeListBox[row].IsSelected = viewModel.SelectExaminee(true, viewModel.ExamineeListBox[row].Examinee, out error);
            viewModel.CreatePersonAndCertificate1();
        }

        [Fact]
        public void ASecondIssueTakesUnusedBlankAndBagAndAnIssueOfNobodySaysNothing()
        {
            var viewModel = Open();
            // One at a time the bag count falls 3 → 2 → 1, and each issue gets the next blank and
            // bag.
            Issue(viewModel, 0);
            Assert.Equal(2, viewModel.CountLamBag);
            Issue(viewModel, 1);
            Assert.Equal(1, viewModel.CountLamBag);
            Assert.Equal(new[] { "2 1:120 2:1", "1 1:121 2:2" }, Rows(
                "select o.Person_Id || ' ' || string_agg(s.SpecialDocumentType_Id || ':' || d.Number, ' ' order by s.Id) from OperationSet o"
                + " join OperationSpecialDocumentSet s on s.Operation_Id = o.Id join SpecialDocumentSet d on d.Id = s.SpecialDocument_Id where o.Id > 1 group by o.Id order by o.Id"));

            // Васильева already has her certificate: nothing is issued, and no success is reported
            Issue(viewModel, 0);
            // Three issues but two success messages: the repeat for the first row reports nothing.
            Assert.Equal(new[] { "Удостоверения выданы.", "Удостоверения выданы." }, View.Messages);
        }
    }

    public class GroupIssueWithoutAChosenPersonTests : GroupIssueTestBase
    {
        public GroupIssueWithoutAChosenPersonTests(TestDatabase database) : base(database)
        {
        }

        [Fact]
        public void TwoPersonsFoundAndNoneChosenIssuesNothing()
        {
            // a second person card of Васильева Ольга, 02.09.2001; the user closes the choice of the two
            Database.Execute("insert into PhysicalPersonSet (Id, Surname, Firstname, Middlename, BirthDate, Number, Version, IsActive, Inspectorate_Id)"
                + " values (3, 'Васильева', 'Ольга', 'Петровна', '2001-09-02', 5000103, 1, true, 2)");
            // The test view is also set as MdiManager.View before the person-choice dialog can
            // come up.
            MdiManager.View = View;
            // Declared before it is assigned so the lambda can unsubscribe itself.
            EventHandler close = null;
            close = (sender, args) =>
            {
                // Idle is raised while the modal dialog's message loop waits, so the dialog is
                // found once it is visible and cancelled, as a user closing it would.
                var dialog = Application.OpenForms.OfType<FoundPersonByExamineeExamWinForm>().FirstOrDefault(f => f.Visible);
                if (dialog != null)
                {
                    // Unsubscribing first keeps later idle events from cancelling any other form.
                    Application.Idle -= close;
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            Application.Idle += close;
            var viewModel = Open();
            string error;
            viewModel.ExamineeListBox[0].IsSelected = viewModel.SelectExaminee(true, viewModel.ExamineeListBox[0].Examinee, out error);
            viewModel.CreatePersonAndCertificate1();

            // nothing is tried for a person 0: no error and no success is said
            Assert.StartsWith("Найдено 2 лиц.", View.Messages.Single());
            // Only the seeded operation exists, so nothing was saved.
            Assert.Equal(new[] { "0" }, Rows("select count(*) || '' from OperationSet where Id > 1"));
        }
    }

    public class GroupCategoriesTests : GroupIssueTestBase
    {
        public GroupCategoriesTests(TestDatabase database) : base(database)
        {
        }

        [Fact]
        public void AnExamineeWithAIIIAndAIGetsBoth()
        {
            // Васильева's exams read "ПДД, AIII, D(Пр), AI"
            Database.Execute("insert into ExamineeExamSet (Examinee_Id, Exam_Id, TypeExam_Id, Category, IsActive, ExamineePassword, Passed, Allowed)"
                + " values (2, 1, 8, 'AIII', true, '63028417', true, true), (2, 1, 101, 'AI', true, '63028417', true, true)");
            // Opened after the insert so the examinee's added categories are loaded.
            var viewModel = Open();
            string error;
            viewModel.ExamineeListBox[0].IsSelected = viewModel.SelectExaminee(true, viewModel.ExamineeListBox[0].Examinee, out error);
            viewModel.CreatePersonAndCertificate1();

            // Person 2's operation has AI and AIII set and AII and AIV clear, so both inserted
            // categories were carried over.
            Assert.Equal(new[] { "true true false false" }, Rows("select AI || ' ' || AIII || ' ' || AII || ' ' || AIV from OperationSet where Person_Id = 2"));
        }
    }
}
