/*
 * Drives the exam client and exam user view models through a TestView against the shared
 * TestDatabase. MdiManager.View is set to the test's view so that messages raised during a save
 * land in view.Messages, even when the editor is given a form. Deleting a client or user keeps its
 * row and marks it inactive. A login that is already in use is refused whatever its letter case.
 */
using System;
using System.Linq;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.WinForms;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// Exam clients and exam users, through their view models.
    /// </summary>
    public class ExamClientAndUserTests : IClassFixture<TestDatabase>
    {
        private readonly TestDatabase _database;

        public ExamClientAndUserTests(TestDatabase database)
        {
            _database = database;
            database.LogInAs(2);
        }

        [Fact]
        public void ClientsAreAddedEditedAndDeleted()
        {
            var view = new TestView<Exam_ExamClient>();
            MdiManager.View = view;
            var viewModel = new ExamClientDataViewModel(DataFormExecuteType.Ordinary, view);
            viewModel.RefreshCommand.Execute();
            var count = viewModel.DataCollection.Count;

            view.OnEdit = (mode, item) =>
            {
                // The edit form opens Add as Insert.
                var edit = new ExamClientEditViewModel(mode == ExecuteType.Add ? ExecuteType.Insert : mode, item, view);
                Exam_ExamClient saved = null;
                edit.ExecutionFinished += result => saved = result;
                // Only a new client gets a login; an edit keeps the login and changes just the
                // full name.
                if (item == null)
                {
                    edit.Model.Name = "start_i1";
                }
                edit.Model.FullName = item == null ? "Автошкола «Старт»" : "Автошкола «Финиш»";
                edit.SaveCommand.Execute(null);
                return saved;
            };
            viewModel.AddCommand.Execute();
            var added = viewModel.SelectedItem;
            // A new client starts out active from today, with an eight-digit password and the
            // Administrator and Examiner roles.
            Assert.Equal(count + 1, viewModel.DataCollection.Count);
            Assert.Equal("Автошкола «Старт»", added.FullName);
            Assert.True(added.IsActive);
            Assert.Equal(DateTime.Today, added.BeginDate);
            Assert.Matches("^[0-9]{8}$", added.Password);
            using (var unitOfWork = new UnitOfWork())
            {
                Assert.Equal(new[] { "Администратор", "Экзаменатор" }, new Exam_ExamClientDAO(unitOfWork).GetRolesForExamClient(added.Id).Select(r => r.Name));
            }

            viewModel.EditCommand.Execute();
            Assert.Equal("Автошкола «Финиш»", viewModel.SelectedItem.FullName);

            // Delete leaves the client in the list, inactive and ended today.
            viewModel.DeleteCommand.Execute();
            var deleted = viewModel.DataCollection.Cast<Exam_ExamClient>().Single(c => c.Id == added.Id);
            Assert.False(deleted.IsActive);
            Assert.Equal(DateTime.Today, deleted.EndDate);
        }

        [Fact]
        public void ClientNeedsANameAndAnUnusedLogin()
        {
            var view = new TestView<Exam_ExamClient>();
            MdiManager.View = view;
            var edit = new ExamClientEditViewModel(ExecuteType.Insert, null, view);
            edit.Model.Name = "podolsk1";
            // Without a full name the save stops at the name check, before the login is looked at.
            edit.SaveCommand.Execute(null);
            Assert.Equal("Не заполнено название", view.Messages.Last());

            edit.Model.FullName = "Автошкола";
            // podolsk1 and PODOLSK2 show that the check ignores case. kolledzh_admin, which the
            // user list in the next test shows as a user's login, shows that user logins count as
            // well. Id stays 0, so none of these saves went through.
            foreach (var login in new[] { "podolsk1", "PODOLSK2", "kolledzh_admin" })
            {
                edit.Model.Name = login;
                edit.SaveCommand.Execute(null);
                Assert.Equal("Логин " + login + " уже используется или использовался в системе. Введите другой логин.", view.Messages.Last());
            }
            Assert.Equal(0, edit.Model.Id);
        }

        [Fact]
        public void Region71NamesTheNewInspection()
        {
            // With 71 passed to the login, a new client's default name is Inspection3.
            _database.LogInAs(2, 71);
            var edit = new ExamClientEditViewModel(ExecuteType.Insert, null, new TestView<Exam_ExamClient>());
            Assert.Equal("Inspection3", edit.Model.Name);
        }

        [Fact]
        public void UsersOfTheVisibleClientsAreAddedEditedAndDeleted()
        {
            var view = new TestView<Exam_User>();
            MdiManager.View = view;
            var viewModel = new ExamUserDataViewModel(DataFormExecuteType.Ordinary, view);
            viewModel.RefreshCommand.Execute();
            Assert.Equal(new[] { "avtoshkola_admin", "kolledzh_admin", "kolledzh_exam" },
                viewModel.DataCollection.Cast<Exam_UserView>().Select(u => u.Login).Take(3));

            view.OnEdit = (mode, item) =>
            {
                // The edit form opens Add as New; choosing the client offers its roles.
                var form = new ExamUserEditWinForm();
                var edit = new ExamUserEditViewModel(mode == ExecuteType.Add ? ExecuteType.New : mode, item, form);
                Exam_User saved = null;
                edit.ExecutionFinished += result => saved = result;
                // Setting ExamClient_Id fills RoleCollection with that client's roles, and the
                // form's role binding source is bound to that same collection object.
                edit.Model.ExamClient_Id = 2;
                Assert.Same(edit.RoleCollection, form.roleBindingSource.DataSource);
                var roles = edit.RoleCollection.Cast<Exam_Role>().ToList();
                Assert.Equal(new[] { "Администратор", "Экзаменатор" }, roles.Select(r => r.Name));
                // Add picks the first role and edit picks the second, so the role name read back
                // through the view changes from Administrator to Examiner.
                edit.Model.Role_Id = roles[item == null ? 0 : 1].Id;
                edit.Model.Login = item == null ? "avtoshkola_i2" : "avtoshkola_exam";
                edit.SaveCommand.Execute(null);
                return saved;
            };
            viewModel.AddCommand.Execute();
            Assert.Equal("avtoshkola_i2", viewModel.SelectedItem.Login);
            Assert.Equal("Администратор", viewModel.SelectedItem.RoleName);
            Assert.True(viewModel.SelectedItem.IsActive);

            viewModel.EditCommand.Execute();
            Assert.Equal("avtoshkola_exam", viewModel.SelectedItem.Login);
            Assert.Equal("Экзаменатор", viewModel.SelectedItem.RoleName);

            var id = viewModel.SelectedItem.Id;
            // Delete keeps the user in the list, marked inactive.
            viewModel.DeleteCommand.Execute();
            Assert.False(viewModel.DataCollection.Cast<Exam_UserView>().Single(u => u.Id == id).IsActive);
        }

        [Fact]
        public void UserNeedsAnUnusedLogin()
        {
            var view = new TestView<Exam_User>();
            MdiManager.View = view;
            var edit = new ExamUserEditViewModel(ExecuteType.New, null, new ExamUserEditWinForm());
            edit.Model.ExamClient_Id = 1;
            // Kolledzh_Exam differs from an existing login only in case and is still refused. The
            // message reaches the test's view through MdiManager although the editor is given a
            // form.
            edit.Model.Login = "Kolledzh_Exam";
            edit.SaveCommand.Execute(null);
            Assert.Equal("Логин Kolledzh_Exam уже используется или использовался в системе. Введите другой логин.", view.Messages.Last());
            Assert.Equal(0, edit.Model.Id);
        }
    }
}
