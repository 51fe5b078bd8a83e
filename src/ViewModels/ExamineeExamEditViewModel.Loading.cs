/*
 * Supplies the exam edit form with a name-sorted list of exam types and a set of bindable note
 * strings, and switches the form between read-only and editable modes. LoadData builds the
 * exam-type list once from the DAO. ReloadAndFill decides the mode only from _executeType, so View
 * mode locks the form and every other mode leaves it editable.
 */
using IS.DaldeNia.Core.Data;
using System.Windows.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// ViewModel формы редактирования Экзамена экзаменуемого
    /// </summary>
    public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView>
    {
        #region Propetries

        /// <summary>
        /// Тип экзамена
        /// </summary>
        public ListCollectionView TypeExamCollection { get; private set; }
        /// <summary>
        /// Each setter stores the value and then raises a change notification, so any control bound
        /// to the note refreshes. The following note properties repeat this pattern, one per
        /// category.
        /// </summary>
        public string AllowedNotePDD { get { return _allowedNotePDD; } set { _allowedNotePDD = value; OnPropertyChanged(() => AllowedNotePDD); } }
        public string AllowedNoteAI { get { return _allowedNoteAI; } set { _allowedNoteAI = value; OnPropertyChanged(() => AllowedNoteAI); } }
        public string AllowedNoteAII { get { return _allowedNoteAII; } set { _allowedNoteAII = value; OnPropertyChanged(() => AllowedNoteAII); } }
        public string AllowedNoteAIII { get { return _allowedNoteAIII; } set { _allowedNoteAIII = value; OnPropertyChanged(() => AllowedNoteAIII); } }
        public string AllowedNoteAIV { get { return _allowedNoteAIV; } set { _allowedNoteAIV = value; OnPropertyChanged(() => AllowedNoteAIV); } }
        public string AllowedNoteEP { get { return _allowedNoteEP; } set { _allowedNoteEP = value; OnPropertyChanged(() => AllowedNoteEP); } }
        public string AllowedNoteTM { get { return _allowedNoteTM; } set { _allowedNoteTM = value; OnPropertyChanged(() => AllowedNoteTM); } }
        public string AllowedNoteB { get { return _allowedNoteB; } set { _allowedNoteB = value; OnPropertyChanged(() => AllowedNoteB); } }
        public string AllowedNoteC { get { return _allowedNoteC; } set { _allowedNoteC = value; OnPropertyChanged(() => AllowedNoteC); } }
        public string AllowedNoteD { get { return _allowedNoteD; } set { _allowedNoteD = value; OnPropertyChanged(() => AllowedNoteD); } }
        public string AllowedNoteE { get { return _allowedNoteE; } set { _allowedNoteE = value; OnPropertyChanged(() => AllowedNoteE); } }
        public string AllowedNoteF { get { return _allowedNoteF; } set { _allowedNoteF = value; OnPropertyChanged(() => AllowedNoteF); } }

        #endregion

        #region Methods

        protected override void LoadData()
        {
            // ToList copies the DAO results into a fixed list before wrapping it, so the view
            // shows the types as they were at load time, ordered by Name.
            TypeExamCollection = new ListCollectionView(GetDAO<TypeExamDAO>().GetAll().OrderBy(x => x.Name).ToList());
        }

        protected override void ReloadAndFill(ExamineeExamView item)
        {
            // Only ExecuteType.View makes the form read-only, with no other check.
            if (_executeType == ExecuteType.View)
            {
                //форма: только  для просмотра
                base.IsReadOnly = true;
            }
            else
            {
                // Setting the flag to false in every other case keeps a true value from an earlier
                // call from carrying over.
                base.IsReadOnly = false;
            }
        }

        #endregion

    }
}
