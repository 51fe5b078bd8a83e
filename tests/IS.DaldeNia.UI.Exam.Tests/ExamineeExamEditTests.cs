/*
 * Tests for ExamineeExamEditViewModel, driven through a recording form (EditView) against the
 * shared TestDatabase fixture. Each test inserts its own protocol rows and loads the Exam through
 * ExamDAO. It then builds the view model in ExecuteType.New mode with that exam as its only
 * argument and sets the examinee and category flags. Finally it checks either the rows Save wrote
 * or what the view model asked of the form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The examinee exam entry editor (ExamineeExamEditViewModel) as its form drives it.
    /// </summary>
    public class ExamineeExamEditTests : IClassFixture<TestDatabase>
    {
        private readonly TestDatabase _database;

        public ExamineeExamEditTests(TestDatabase database)
        {
            _database = database;
            // xUnit builds a new instance per test, so this login runs before each test. The
            // fixture's database is shared by the whole class, which is why each test inserts
            // protocols under its own ids (20, then 21 and 22).
            database.LogInAs(2, 50);
        }

        /// <summary>
        /// The form: records what the view model asks of it.
        /// </summary>
        internal class EditView : TestView<ExamineeExamView>, IExamineeExamEditView
        {
            public Exam_ExamClient ExamClient;
            /// <summary>
            /// Each SetCategoryTable call adds one array of 28 flags, so the count shows how often
            /// the view model pushed the table.
            /// </summary>
            public readonly List<bool[]> CategoryTables = new List<bool[]>();

            public void SetCategoryTable(bool ai, bool aii, bool aiii, bool aiv, bool ep, bool b, bool b2, bool c, bool c2, bool d, bool d2,
                bool e, bool e2, bool f, bool f2, bool tm, bool pdd, bool practiceAI, bool practiceAII, bool practiceAIII, bool practiceAIV,
                bool practiceEP, bool practiceB, bool practiceC, bool practiceD, bool practiceE, bool practiceF, bool practiceTM)
            {
                // The flags are kept in parameter order, so an array index is the parameter's
                // position.
                CategoryTables.Add(new[] { ai, aii, aiii, aiv, ep, b, b2, c, c2, d, d2, e, e2, f, f2, tm, pdd, practiceAI, practiceAII, practiceAIII,
                    practiceAIV, practiceEP, practiceB, practiceC, practiceD, practiceE, practiceF, practiceTM });
            }

            public void SetExamClient(Exam_ExamClient ec)
            {
                ExamClient = ec;
            }

            /// <summary>
            /// Stored as "typeExamId: text", the form the retake test looks for, e.g. "28: Не сдан
            /// в 21.04.2024".
            /// </summary>
            public void ShowResaleToolTip(string text, long typeExamId)
            {
                Messages.Add(typeExamId + ": " + text);
            }
        }

        [Fact]
        public void AnEntryIsCreatedAndSaved()
        {
            // a second protocol of the college, for its examinee Смирнов (card 1, in protocol 1 already)
            _database.Execute("insert into ExamSet (Id, ProtocolDate, ProtocolNumber, IsActive, ExamClient_Id, Inspectorate_Id) values (20, '2024-04-20', '2', true, 1, 2)");
            Core.Data.Exam exam;
            using (var unitOfWork = new UnitOfWork())
            {
                exam = new ExamDAO(unitOfWork).GetById(20);
            }
            var view = new EditView();
            // Building the view model already hands the protocol's client to the form and pushes
            // the category table once; the next two asserts check this.
            var viewModel = new ExamineeExamEditViewModel(ExecuteType.New, null, view, new object[] { exam });
            ExamineeExamView finished = null;
            // The handler is attached before Save, so a completed save leaves finished non-null.
            viewModel.ExecutionFinished += item => finished = item;
            Assert.Equal(1, view.ExamClient.Id);
            Assert.Single(view.CategoryTables);

            viewModel.ExamineeView = new ExamineeViewDAO(new UnitOfWork()).GetById(1);
            viewModel.CategoryPDD = true;
            viewModel.CategoryB2 = true;
            viewModel.CategoryPracticeB = true;
            // the password drawn for the entry is one an active entry holds already: another one is drawn
            typeof(ExamineeExamEditViewModel).GetField("_examineePassword", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, "63028417");
            viewModel.Save();

            Assert.NotNull(finished);
            using (var unitOfWork = new UnitOfWork())
            {
                var rows = new ExamineeExamDAO(unitOfWork).GetExamineeExamByExamId(20);
                // The three ticked categories (ПДД, B2, practical B) give one row each, with type
                // ids 6, 11 and 20, all sharing one password.
                Assert.Equal(new long?[] { 6, 11, 20 }, rows.Select(r => r.TypeExam_Id).OrderBy(id => id));
                Assert.Single(rows.Select(r => r.ExamineePassword).Distinct());
                Assert.Matches("^[0-9A-Z]{8}$", rows[0].ExamineePassword);
                Assert.DoesNotContain(rows[0].ExamineePassword, new[] { "27419305", "63028417" });
                Assert.All(rows, r => Assert.Equal(1, r.Examinee_Id));
                // The trailing space is part of the expected stored category.
                Assert.All(rows, r => Assert.Equal("B ", r.Category));
                // region 50: the row points at itself as the inspection's row; the practical exam ends on the protocol date
                Assert.All(rows, r => Assert.Equal(r.Id, r.Inspection_Id));
                // Only the row of type 20 gets an end date, equal to the protocol date; the row of
                // type 11 keeps none.
                Assert.Equal(exam.ProtocolDate, rows.Single(r => r.TypeExam_Id == 20).EndDate);
                Assert.Null(rows.Single(r => r.TypeExam_Id == 11).EndDate);

                var entry = new ExamineeExamViewDAO(unitOfWork).Get(20, null, null).Single();
                Assert.Equal("ПДД, B(ЭМ), B(Пр)", entry.TypeExamNamesString);
            }
        }

        [Fact]
        public void ARetakeOfAFailedPracticeTMIsHinted()
        {
            // Васильева (card 2) took only ТМ(Пр) in protocol 22 of 21.04.2024 and failed; protocol 21 takes her again
            _database.Execute("insert into ExamSet (Id, ProtocolDate, ProtocolNumber, IsActive, ExamClient_Id, Inspectorate_Id)"
                + " values (21, '2024-04-22', '3', true, 1, 2), (22, '2024-04-21', '4', true, 1, 2);"
                + " insert into ExamineeExamSet (Examinee_Id, Exam_Id, TypeExam_Id, Category, IsActive, ExamineePassword, Passed, Allowed)"
                + " values (2, 22, 28, 'ТМ', true, '63028417', false, true)");
            Core.Data.Exam exam;
            using (var unitOfWork = new UnitOfWork())
            {
                exam = new ExamDAO(unitOfWork).GetById(21);
            }
            var view = new EditView();
            var viewModel = new ExamineeExamEditViewModel(ExecuteType.New, null, view, new object[] { exam });
            viewModel.ExamineeView = new ExamineeViewDAO(new UnitOfWork()).GetById(2);
            // Choosing Васильева, who failed type 28 in protocol 22, marks the practical ТМ as a
            // retake before any category is ticked.
            Assert.Equal("Повторно", viewModel.ResalePractTM);

            viewModel.CategoryPracticeTM = true;
            // Ticking practical ТМ shows the hint for type 28, dated with protocol 22's date.
            Assert.Contains("28: Не сдан в 21.04.2024", view.Messages);
        }
    }
}
