/*
 * Drives the educational institution and institution type view models against the shared
 * TestDatabase through a TestView. Its OnEdit hook plays the editor form, and its queued Answers
 * play the user's replies. The toolbar captions show which commands a login gets: the
 * constructor's login 2 can add, edit and delete institutions, while login 1 only views and
 * refreshes.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.ViewModels;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// Educational institutions and institution types, through their view models.
    /// </summary>
    public class EducationalInstitutionTests : IClassFixture<TestDatabase>
    {
        private readonly TestDatabase _database;

        public EducationalInstitutionTests(TestDatabase database)
        {
            _database = database;
            database.LogInAs(2);
        }

        private static string[] Captions(IDataViewModel viewModel)
        {
            // The captions are read only after BuildToolBar has filled Bars, flattened in bar
            // order.
            viewModel.BuildToolBar();
            return viewModel.Bars.SelectMany(bar => bar.Commands).Select(command => command.Caption).ToArray();
        }

        [Fact]
        public void TypesAreListedShownAndRefreshed()
        {
            var view = new TestView<EducationalInstitutionType>();
            var viewModel = new EducationalInstitutionTypeDataViewModel(DataFormExecuteType.Ordinary, view);
            Assert.Equal(new[] { "Просмотр", "Обновить" }, Captions(viewModel));
            Assert.Equal(5, viewModel.DataCollection.Count);

            EducationalInstitutionTypeEditViewModel shown = null;
            // ShowCommand hands the mode and the selected item to OnEdit. The edit view model
            // built from them is read-only and shows the selected row.
            view.OnEdit = (mode, item) =>
            {
                shown = new EducationalInstitutionTypeEditViewModel(mode, item, view);
                return null;
            };
            viewModel.ShowCommand.Execute();
            Assert.True(shown.IsReadOnly);
            Assert.Equal(viewModel.SelectedItem.Name, shown.Model.Name);

            // The type inserted behind the view model's back shows up once RefreshCommand reloads
            // the collection.
            _database.Execute("insert into EducationalInstitutionTypeSet (Name) values ('Курсы')");
            viewModel.RefreshCommand.Execute();
            Assert.Contains(viewModel.DataCollection.Cast<EducationalInstitutionType>(), type => type.Name == "Курсы");
        }

        [Fact]
        public void InstitutionsAreAddedEditedAndDeleted()
        {
            var view = new TestView<EducationalInstitution>();
            var viewModel = new EducationalInstitutionDataViewModel(DataFormExecuteType.Ordinary, view);
            Assert.Equal(new[] { "Добавить", "Изменить", "Удалить", "Просмотр", "Обновить" }, Captions(viewModel));
            var count = viewModel.DataCollection.Count;

            // The user fills the editor and presses OK; the editor form opens Add as Create.
            view.OnEdit = (mode, item) =>
            {
                // Whatever OnEdit returns is what the data view model takes as the editor's
                // result. Here that is the entity SaveCommand passes to ExecutionFinished, or null
                // if the save did not finish.
                var edit = new EducationalInstitutionEditViewModel(mode == ExecuteType.Add ? ExecuteType.Create : mode, item, view);
                EducationalInstitution saved = null;
                edit.ExecutionFinished += result => saved = result;
                edit.Model.Name = item == null ? "Учебный центр «Старт»" : "Учебный центр «Финиш»";
                edit.EIType = new EducationalInstitutionType { Id = 5 };
                edit.SaveCommand.Execute(null);
                return saved;
            };
            // Adding selects the new row. Its inspectorate is filled in though the editor never
            // sets it, and type 5 is read back with its name.
            viewModel.AddCommand.Execute();
            Assert.Equal(count + 1, viewModel.DataCollection.Count);
            var added = viewModel.SelectedItem;
            Assert.Equal("Учебный центр «Старт»", added.Name);
            Assert.Equal(2, added.Inspectorate_Id);
            Assert.Equal("Учебный центр", added.EducationalInstitutionType.Name);

            viewModel.EditCommand.Execute();
            Assert.Equal("Учебный центр «Финиш»", viewModel.SelectedItem.Name);
            Assert.Equal(added.Id, viewModel.SelectedItem.Id);

            // The queued No answers the delete question, so the row stays; with the queue empty,
            // the second delete goes through.
            view.Answers.Enqueue(System.Windows.MessageBoxResult.No);
            viewModel.DeleteCommand.Execute();
            Assert.Equal(count + 1, viewModel.DataCollection.Count);
            viewModel.DeleteCommand.Execute();
            Assert.Equal(count, viewModel.DataCollection.Count);
            Assert.DoesNotContain(viewModel.DataCollection.Cast<EducationalInstitution>(), institution => institution.Id == added.Id);
        }

        [Fact]
        public void TheMainOfficeOnlyViewsInstitutions()
        {
            _database.LogInAs(1);
            var viewModel = new EducationalInstitutionDataViewModel(DataFormExecuteType.Ordinary, new TestView<EducationalInstitution>());
            Assert.Equal(new[] { "Просмотр", "Обновить" }, Captions(viewModel));
        }
    }
}
