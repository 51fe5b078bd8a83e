/*
 * Shows the persons found for an examinee in a read-only grid, under a header with the examinee's
 * data and, when given, the EPGU statement's, and lets the user pick one or create a new person
 * card from the examinee. Picking, by button or double-click, and creating both end in Chosen,
 * which stores the person, runs the GetPersonViewMethod callback and closes the form with OK. With
 * chooseSingle set and exactly one person found, the form picks that person by itself as soon as
 * it is shown. Cancel or Esc closes the form with PersonView left null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Выбор лица для экзаменуемого среди найденных по ФИО и дате рождения, или создание новой карточки
    /// лица по данным экзаменуемого. Выбранное лицо — в <see cref="PersonView"/>; после выбора вызывается
    /// <see cref="GetPersonViewMethod"/>.
    /// </summary>
    public class FoundPersonByExamineeExamWinForm : Form
    {
        private readonly List<PersonView> _persons;
        private readonly Examinee _examinee;
        /// <summary>
        /// Read only in OnShown; the two shorter constructors pass false.
        /// </summary>
        private readonly bool _chooseSingle;
        /// <summary>
        /// AutoGenerateColumns is off, so only the six columns added in the constructor appear, and
        /// single full-row selection makes CurrentRow the one person to pick.
        /// </summary>
        private readonly DataGridView personsGrid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AutoGenerateColumns = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public FoundPersonByExamineeExamWinForm(List<PersonView> persons, Examinee examinee)
            : this(persons, examinee, null, false)
        {
        }

        public FoundPersonByExamineeExamWinForm(List<PersonView> persons, Examinee examinee, EPGUCertificateIssueStatement statement)
            : this(persons, examinee, statement, false)
        {
        }

        /// <param name="persons">Лица, найденные по ФИО и дате рождения экзаменуемого.</param>
        /// <param name="examinee">Экзаменуемый.</param>
        /// <param name="statement">Заявление ЕПГУ экзаменуемого, если есть: его данные показываются для сверки.</param>
        /// <param name="chooseSingle">Единственное найденное лицо выбирается без вопроса (выдача на группу лиц).</param>
        public FoundPersonByExamineeExamWinForm(List<PersonView> persons, Examinee examinee, EPGUCertificateIssueStatement statement, bool chooseSingle)
        {
            _persons = persons;
            _examinee = examinee;
            _chooseSingle = chooseSingle;
            Text = "Выбор лица";
            ClientSize = new System.Drawing.Size(760, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;

            // The examinee's FirstName, Name and LastName are printed in that order, the same
            // order in which CreatePerson copies them into Surname, Firstname and Middlename.
            var header = string.Format("Экзаменуемый: {0} {1} {2}, дата рождения {3:dd.MM.yyyy}, документ {4}",
                examinee.FirstName, examinee.Name, examinee.LastName, examinee.BirthDate, examinee.IdentityDocumentNumber);
            if (statement != null)
            {
                // The claim number falls back to PguId when CustomClaimNumber is null.
                header += Environment.NewLine + string.Format("Заявление ЕПГУ № {0} от {1:dd.MM.yyyy}: {2} {3} {4}, дата рождения {5:dd.MM.yyyy}",
                    statement.CustomClaimNumber ?? statement.PguId, statement.StatementDate, statement.PhysicalSurname,
                    statement.PhysicalFirstname, statement.PhysicalMiddlename, statement.PhysicalBirthDate);
            }
            // The header has up to three lines, which the label's height of 52 is sized to hold.
            header += Environment.NewLine + (persons.Count == 0
                ? "Лица с такими ФИО и датой рождения не найдены. Создайте новое лицо."
                : "Выберите лицо или создайте новое.");

            // Each column binds by DataPropertyName to the PersonView property of that name.
            personsGrid.Columns.Add(Column("Number", "Номер"));
            personsGrid.Columns.Add(Column("Surname", "Фамилия"));
            personsGrid.Columns.Add(Column("Name", "Имя"));
            personsGrid.Columns.Add(Column("Middlename", "Отчество"));
            personsGrid.Columns.Add(Column("BirthDate", "Дата рождения"));
            personsGrid.Columns.Add(Column("InspectorateCode", "Код инспекции"));
            personsGrid.DataSource = persons;
            personsGrid.CellDoubleClick += (sender, args) => Choose();

            // With no persons found, the Choose button is disabled and only creating or cancelling
            // is left.
            var chooseButton = new Button { Text = "Выбрать", AutoSize = true, Enabled = persons.Count > 0 };
            var createButton = new Button { Text = "Создать новое лицо", AutoSize = true };
            // Its DialogResult closes a modal form without going through Chosen, so PersonView
            // stays null.
            var cancelButton = new Button { Text = "Отмена", AutoSize = true, DialogResult = DialogResult.Cancel };
            chooseButton.Click += (sender, args) => Choose();
            createButton.Click += (sender, args) => CreatePerson();
            // RightToLeft flow places the first added button at the right, giving Cancel, then
            // Create, then Choose from right to left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(createButton);
            buttons.Controls.Add(chooseButton);
            // The Fill grid is added first because docking lays controls out from the last added,
            // so the button panel and the label take their bands before the grid fills the rest.
            Controls.Add(personsGrid);
            Controls.Add(new Label { Text = header, Dock = DockStyle.Top, Height = 52 });
            Controls.Add(buttons);
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Выбранное или созданное лицо; null, если окно закрыто без выбора.
        /// </summary>
        public PersonView PersonView { get; private set; }

        /// <summary>
        /// Вызывается, когда лицо выбрано или создано.
        /// </summary>
        public Action GetPersonViewMethod { get; set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // This runs in OnShown rather than in the constructor, so the caller has already set
            // GetPersonViewMethod and the form can close itself; with none or several persons the
            // user still decides.
            if (_chooseSingle && _persons.Count == 1)
            {
                Chosen(_persons[0]);
            }
        }

        private static DataGridViewTextBoxColumn Column(string property, string caption)
        {
            return new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = caption };
        }

        private void Choose()
        {
            // CurrentRow is null when the grid has no rows, and then nothing happens.
            var person = personsGrid.CurrentRow?.DataBoundItem as PersonView;
            if (person != null)
            {
                Chosen(person);
            }
        }

        /// <summary>
        /// Новая карточка лица инспекции по данным экзаменуемого (ФИО, дата и место рождения, документ,
        /// удостоверяющий личность) со следующим свободным номером.
        /// </summary>
        private void CreatePerson()
        {
            // Only ApplicationException is caught and shown as a warning, leaving the form open
            // for another choice; other exceptions pass on to the caller.
            try
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    var person = new PhysicalPersonDAO(unitOfWork).Create();
                    person.Surname = _examinee.FirstName;
                    person.Firstname = _examinee.Name;
                    person.Middlename = _examinee.LastName;
                    person.BirthDate = _examinee.BirthDate;
                    person.Birthplace = _examinee.BirthPlace;
                    person.IdentityDocumentType_Id = _examinee.IdentityDocumentType_Id;
                    person.IdentityDocumentNumber = _examinee.IdentityDocumentNumber;
                    person.IdentityDocumentIssued = _examinee.IdentityDocumentIssued;
                    person.IdentityDocumentIssueDate = _examinee.IdentityDocumentIssueDate;
                    // The number is taken through the same unit of work that saves the new card.
                    person.Number = new PersonDAO(unitOfWork).GetPersonNumber();
                    person.Version = 1;
                    person.IsActive = true;
                    // A new card is an active private person of version 1, a citizen of the
                    // Russian Federation, owned and created by the current inspectorate.
                    person.PhysicalPersonType_Id = PhysicalPersonTypeConsts.PrivatePerson;
                    person.Citizenship_Id = CitizenshipConst.RussianFederation;
                    person.Inspectorate_Id = Current.Inspectorate_Id;
                    person.CreatedInspectorate_Id = Current.Inspectorate_Id;
                    unitOfWork.SaveChanges();
                    // After SaveChanges the new card is read back by its Id as a PersonView, and
                    // Chosen runs while the unit of work is still open.
                    Chosen(new PersonViewDAO(unitOfWork).GetById(person.Id));
                }
            }
            catch (ApplicationException ex)
            {
                MessageBox.Show(this, "Невозможно создать лицо: " + ExceptionHelper.GetFullMessage(ex), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Chosen(PersonView person)
        {
            // PersonView is set before the callback is invoked, so the callback can read it.
            PersonView = person;
            GetPersonViewMethod?.Invoke();
            // Setting DialogResult ends a modal dialog; Close also ends the form when it was shown
            // without a modal loop.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
