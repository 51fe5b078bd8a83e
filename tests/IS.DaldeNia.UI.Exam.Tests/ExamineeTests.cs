/*
 * Drives the examinee list and examinee card view models against the seeded database, with the
 * forms replaced by doubles. The doubles record messages, answer questions from a queue and play
 * the document editor. The list tests check filtering by client and inspectorate, the refused
 * deletion of an examinee with exam rows, and the results history command. The card tests check
 * the save checks, how number and login are made under different logins, the card's education
 * documents, and filling the card from a person card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Exam.WinForms;
using IS.DaldeNia.UI.NSI.WinForms;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// The examinee list and the results history, through the list's view model.
    /// </summary>
    public class ExamineeListTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Shared through the class fixture; used to log in again and to add rows by SQL.
        /// </summary>
        private readonly TestDatabase _database;

        public ExamineeListTests(TestDatabase database)
        {
            _database = database;
            // The constructor runs before each test, so a test that logs in otherwise does not
            // carry that login into the next one.
            database.LogInAs(2);
        }

        [Fact]
        public void ListFiltersByClientOrInspectorate()
        {
            var view = new ExamineeListView();
            // In Select mode with client 2, the view model tells the view to lock the client
            // choice and then to hide the last exam state, and it lists only that client's
            // examinee.
            var viewModel = new ExamineeDataViewModel(DataFormExecuteType.Select, view, new object[] { new Exam_ExamClient { Id = 2 } });
            Assert.Equal(new[] { "SetDisableExamClient", "HideLastExamSost" }, view.Calls);
            Assert.Equal(new[] { "Козлов" }, Surnames(viewModel));

            // Setting the client to null refilters at once, without a refresh, to all three seeded
            // examinees.
            viewModel.SelectedExamClient = null;
            Assert.Equal(new[] { "Васильева", "Козлов", "Смирнов" }, Surnames(viewModel));

            // After logging in with 33, the view model starts on inspectorate 2 and lists the same
            // three; inspectorate 1 has none.
            _database.LogInAs(2, 33);
            var other = new ExamineeDataViewModel(DataFormExecuteType.Ordinary, new ExamineeListView(), null);
            Assert.Equal(2, other.SelectedInspectorate.Id);
            Assert.Equal(new[] { "Васильева", "Козлов", "Смирнов" }, Surnames(other));
            other.SelectedInspectorate = other.InspectorateList.Cast<Inspectorate>().Single(i => i.Id == 1);
            Assert.Empty(Surnames(other));
        }

        [Fact]
        public void ExamineeWithExamRecordsIsNotDeleted()
        {
            // An examinee with no exam rows, in client 2 and inspectorate 2, so it shows in the
            // list built next.
            _database.Execute("insert into ExamineeSet (FirstName, Name, IsActive, Blocked, ExamClient_Id, Inspectorate_Id) values ('Удалов', 'Иван', true, false, 2, 2)");
            var view = new ExamineeListView();
            var viewModel = new ExamineeDataViewModel(DataFormExecuteType.Ordinary, view, null);
            viewModel.DataCollection.MoveCurrentTo(viewModel.DataCollection.Cast<ExamineeView>().Single(e => e.FirstName == "Смирнов"));
            // Смирнов has active exam rows, so the delete is refused with a message and he stays
            // in the list.
            viewModel.DeleteCommand.Execute();
            Assert.Equal("Данный экзаменуемый имеет активные записи прохождения экзамена. Удаление невозможно.", view.Messages.Last());
            Assert.Contains("Смирнов", Surnames(viewModel));

            viewModel.DataCollection.MoveCurrentTo(viewModel.DataCollection.Cast<ExamineeView>().Single(e => e.FirstName == "Удалов"));
            // Удалов is deleted and leaves the list; the refusal stays the only message, so this
            // delete showed none.
            viewModel.DeleteCommand.Execute();
            Assert.DoesNotContain("Удалов", Surnames(viewModel));
            Assert.Single(view.Messages);
        }

        [Fact]
        public void HistoryShowsTheResultsInAllProtocols()
        {
            var view = new ExamineeListView();
            var viewModel = new ExamineeDataViewModel(DataFormExecuteType.Ordinary, view, null);
            // Captions builds the toolbar, which the command lookup on the next line relies on.
            Assert.Contains("Результаты по всем протоколам", ExamineeEditTests.Captions(viewModel));
            var command = viewModel.Bars.SelectMany(b => b.Commands).Single(c => c.Caption == "Результаты по всем протоколам");

            // Козлов has no exam rows, so the command only reports that he is in no protocol.
            viewModel.DataCollection.MoveCurrentTo(viewModel.DataCollection.Cast<ExamineeView>().Single(e => e.FirstName == "Козлов"));
            command.Execute();
            Assert.Equal("Экзаменуемый отсутствует в протоколах", view.Messages.Last());

            viewModel.DataCollection.MoveCurrentTo(viewModel.DataCollection.Cast<ExamineeView>().Single(e => e.FirstName == "Смирнов"));
            // For Смирнов the message gives the protocol's number and date, then each exam with
            // its result.
            command.Execute();
            Assert.StartsWith("Протокол № 1 от 15.03.2024: ", view.Messages.Last());
            Assert.Contains(" - сдан", view.Messages.Last());
        }

        /// <summary>
        /// The list's FirstName column holds the surname, as the card's save checks show.
        /// </summary>
        private static string[] Surnames(ExamineeDataViewModel viewModel)
        {
            return viewModel.DataCollection.Cast<ExamineeView>().Select(e => e.FirstName).ToArray();
        }

        /// <summary>
        /// Stands for the examinee list form and records what its view model asks of it.
        /// </summary>
        private class ExamineeListView : TestView<Examinee>, IExamineeDataView
        {
            /// <summary>
            /// Names of the view methods the view model called, in call order.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            public void SetDisableExamClient()
            {
                Calls.Add("SetDisableExamClient");
            }

            public void HideLastExamSost()
            {
                Calls.Add("HideLastExamSost");
            }
        }
    }

    /// <summary>
    /// The examinee card, filling it from a person card and its education documents, through
    /// the card's view models.
    /// </summary>
    public class ExamineeEditTests : IClassFixture<TestDatabase>
    {
        private readonly TestDatabase _database;

        public ExamineeEditTests(TestDatabase database)
        {
            _database = database;
            // The card tests start with LogInAs(2); the region tests below log in again with a
            // second argument.
            database.LogInAs(2);
        }

        [Fact]
        public void Region50NumbersTheExamineeWithinItsClientAndChecksTheCard()
        {
            var form = new ExamineeEditForm();
            // Adding with client 1 as parameter puts the client on the new card and leaves Number
            // empty until the save.
            var edit = new ExamineeEditViewModel(ExecuteType.Add, null, form, new object[] { new Exam_ExamClient { Id = 1 } });
            Assert.Equal(1, edit.Model.ExamClient_Id);
            Assert.Null(edit.Model.Number);
            Examinee saved = null;
            edit.ExecutionFinished += result => saved = result;

            // Save checks the card in order and stops at the first gap: surname (held in
            // FirstName), then name, then birth date.
            edit.SaveCommand.Execute(null);
            Assert.Equal("Не заполнена фамилия", form.Messages.Last());
            edit.Model.FirstName = "Новиков";
            edit.SaveCommand.Execute(null);
            Assert.Equal("Не заполнено имя", form.Messages.Last());
            edit.Model.Name = "Павел";
            // The queued No answers the birth-date question, so the save is abandoned and the card
            // keeps Id 0.
            form.Answers.Enqueue(MessageBoxResult.No);
            edit.SaveCommand.Execute(null);
            Assert.Equal("Не заполнена дата рождения экзаменуемого. Все равно сохранить?", form.Messages.Last());
            Assert.Equal(0, edit.Model.Id);

            edit.Model.BirthDate = new DateTime(2006, 5, 4);
            // Client 1 already numbers 1 and 2, so the card gets 3, login 3-1 and an eight-digit
            // password. Inspection_Id is set to the card's own Id, and the inspectorate is 2.
            edit.SaveCommand.Execute(null);
            Assert.Same(edit.Model, saved);
            Assert.Equal(3, saved.Number);
            Assert.Equal("3-1", saved.Login);
            Assert.Matches("^[0-9]{8}$", saved.Password);
            Assert.Equal(saved.Id, saved.Inspection_Id);
            Assert.NotNull(saved.Group_Id);
            Assert.Equal(2, saved.Inspectorate_Id);

            // Without a client, the save stops on the missing educational institution.
            var withoutClient = new ExamineeEditViewModel(ExecuteType.Add, null, form, null);
            withoutClient.Model.ExamClient_Id = null;
            withoutClient.SaveCommand.Execute(null);
            Assert.Equal("Не заполнено учебное заведение", form.Messages.Last());
        }

        [Fact]
        public void Region71NumbersTheExamineeWithinItsInspection()
        {
            _database.LogInAs(2, 71);
            // Client 71, named tula, has no examinees yet.
            _database.Execute("insert into Exam_ExamClientSet (Id, Name, FullName, BeginDate, Inspectorate_Id) values (71, 'tula', 'Инспекция г. Тулы', '2024-01-01', 2)");
            var form = new ExamineeEditForm();
            var edit = new ExamineeEditViewModel(ExecuteType.Add, null, form, new object[] { new Exam_ExamClient { Id = 71 } });
            edit.Model.FirstName = "Орлов";
            edit.Model.Name = "Иван";
            edit.Model.BirthDate = new DateTime(2000, 1, 1);
            // Here the card is numbered 1 within its client, and the login joins the number to the
            // client's name rather than its Id: 1-tula.
            edit.SaveCommand.Execute(null);
            Assert.Equal(1, edit.Model.Number);
            Assert.Equal("1-tula", edit.Model.Login);
            // a later save keeps the examinee's password
            var password = edit.Model.Password;
            edit.SaveCommand.Execute(null);
            Assert.Equal(password, edit.Model.Password);

            // Under this login the same missing client is reported with another message.
            edit.Model.ExamClient_Id = null;
            edit.SaveCommand.Execute(null);
            Assert.Equal("Не заполнена инспекция", form.Messages.Last());
        }

        [Fact]
        public void OtherRegionsNumberTheExamineeWithinTheInspectorate()
        {
            _database.LogInAs(2, 33);
            // Under login 33 the number is set when the card is created, before any save: one
            // above the highest number in inspectorate 2.
            var edit = new ExamineeEditViewModel(ExecuteType.Add, null, new ExamineeEditForm(), null);
            using (var unitOfWork = new UnitOfWork())
            {
                Assert.Equal(unitOfWork.ExecuteQuery<long>("select max(Number) + 1 from ExamineeSet where Inspectorate_Id = 2").Single(), edit.Model.Number);
            }
        }

        [Fact]
        public void SavedExamineeGetsEducationDocuments()
        {
            var form = new ExamineeEditForm();
            var edit = new ExamineeEditViewModel(ExecuteType.Add, null, form, new object[] { new Exam_ExamClient { Id = 2 } });
            edit.Model.FirstName = "Лебедев";
            edit.Model.Name = "Олег";
            edit.Model.BirthDate = new DateTime(2004, 7, 8);
            // SaveExamineeCommand stores the card and gives it an Id, which the document list
            // needs for its rows.
            edit.SaveExamineeCommand.Execute(null);
            Assert.NotEqual(0, edit.Model.Id);

            var documents = edit.ExamineeEducationDocumentViewModel;
            Assert.Equal(new[] { "Добавить", "Изменить", "Удалить", "Просмотр", "Обновить" }, Captions(documents));
            string type = null;
            // Plays the document editor opened by Add and Edit. It builds the editor view model
            // with the examinee Id, keeps the current type when none is set, numbers a new
            // document 1 and an edited one 2, saves, and returns the saved document, or null when
            // the save is refused.
            form.OnEdit = (mode, item) =>
            {
                // The card's document editor passes the examinee's Id.
                var document = new ExamineeEducationDocumentEditViewModel(mode, item, form, new object[] { documents.examineeId.Value });
                ExamineeEducationDocument saved = null;
                document.ExecutionFinished += result => saved = result;
                document.Model.Type = type ?? document.Model.Type;
                document.Model.Number = item == null ? "1" : "2";
                document.SaveCommand.Execute(null);
                return saved;
            };
            // With no type, the save is refused with the required-field message and nothing is
            // added.
            documents.AddCommand.Execute();
            Assert.Equal("Поле \"Тип документа\" обязательно для заполнения", form.Messages.Last());
            type = "Аттестат о среднем общем образовании";
            documents.AddCommand.Execute();
            type = "Свидетельство об обучении";
            documents.AddCommand.Execute();
            Assert.Equal(2, documents.DataCollection.Count);
            Assert.All(documents.DataCollection.Cast<ExamineeEducationDocument>(), d => Assert.Equal(edit.Model.Id, d.Examinee_Id));

            type = null;
            // Edit reopens the current document and renumbers it 2; Delete then removes it, and
            // the database keeps one document for the card.
            documents.EditCommand.Execute();
            Assert.Equal("2", ((ExamineeEducationDocument)documents.DataCollection.CurrentItem).Number);
            documents.DeleteCommand.Execute();
            Assert.Single(documents.DataCollection);
            using (var unitOfWork = new UnitOfWork())
            {
                Assert.Single(new ExamineeEducationDocumentDAO(unitOfWork).Get(edit.Model.Id));
            }
        }

        [Fact]
        public void CardIsFilledFromAPersonCard()
        {
            var form = new ExamineeEditForm();
            var edit = new ExamineeEditViewModel(ExecuteType.Add, null, form, null);

            // The user closes the choice without a person: nothing is filled.
            PickPerson(null);
            // FillByExisting opens the person choice, which the handler hooked in by PickPerson
            // answers.
            edit.FillByExisting(true);
            Assert.Null(edit.Model.FirstName);

            // Picking Васильева copies her surname, name, patronymic, birth date and identity
            // document onto the card.
            PickPerson("Васильева");
            edit.FillByExisting(true);
            Assert.Equal("Васильева", edit.Model.FirstName);
            Assert.Equal("Ольга", edit.Model.Name);
            Assert.Equal("Игоревна", edit.Model.LastName);
            Assert.Equal(new DateTime(2001, 9, 2), edit.Model.BirthDate);
            Assert.Equal("4621 654321", edit.Model.IdentityDocumentNumber);
            Assert.Equal(1, edit.Model.IdentityDocumentType_Id);
        }

        /// <summary>
        /// Plays the user of the person choice that opens next: picks the person with this surname, or
        /// closes the dialog when it is null.
        /// </summary>
        private static void PickPerson(string surname)
        {
            // Declared first so the lambda can unhook itself through this reference.
            EventHandler pick = null;
            pick = (sender, args) =>
            {
                // The handler runs at each idle moment of the message loop, including the modal
                // dialog's own loop. Until the dialog is visible it does nothing and waits for the
                // next idle moment.
                var dialog = Application.OpenForms.OfType<SelectedPersonDataWinForm>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                {
                    return;
                }
                // Unhooked once the dialog is found, so it acts only once and leaves any later
                // dialog alone.
                Application.Idle -= pick;
                var persons = dialog.ViewModel.DataCollection;
                // With a null surname no person matches, and the current item is cleared.
                persons.MoveCurrentTo(persons.Cast<PersonView>().FirstOrDefault(p => p.Surname == surname));
                // Setting DialogResult closes the modal dialog and returns control to
                // FillByExisting: Cancel fills nothing, and OK fills from the current person.
                dialog.DialogResult = surname == null ? DialogResult.Cancel : DialogResult.OK;
            };
            Application.Idle += pick;
        }

        /// <summary>
        /// Builds the toolbar before reading it so the bars exist; internal so the list tests can
        /// reuse it.
        /// </summary>
        internal static string[] Captions(IDataViewModel viewModel)
        {
            viewModel.BuildToolBar();
            return viewModel.Bars.SelectMany(bar => bar.Commands).Select(command => command.Caption).ToArray();
        }

        /// <summary>
        /// The examinee card whose messages and document editor are played by the test.
        /// </summary>
        private class ExamineeEditForm : ExamineeEditWinForm, IExamineeEditWinForms
        {
            /// <summary>
            /// Every message, answer and document editor of this form goes through this test view.
            /// </summary>
            private readonly TestView<ExamineeEducationDocument> _double = new TestView<ExamineeEducationDocument>();

            public List<string> Messages
            {
                get { return _double.Messages; }
            }

            public Queue<MessageBoxResult> Answers
            {
                get { return _double.Answers; }
            }

            public Func<ExecuteType, ExamineeEducationDocument, ExamineeEducationDocument> OnEdit
            {
                set { _double.OnEdit = value; }
            }

            /// <summary>
            /// The class names IExamineeEditWinForms again, so calls through that interface map to
            /// these hiding members rather than the base form's; a call through the base type would
            /// still reach the real form.
            /// </summary>
            public new IExecutableForm<ExamineeEducationDocument> EditForm
            {
                get { return _double; }
            }

            /// <summary>
            /// Shows nothing: the text is recorded in Messages and the answer is taken from the
            /// Answers queue.
            /// </summary>
            public new MessageBoxResult ShowMessage(string text, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information)
            {
                return _double.ShowMessage(text, buttons, icon);
            }

            public new MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
            {
                return _double.ShowMessage(text, caption, buttons, icon);
            }
        }
    }
}
