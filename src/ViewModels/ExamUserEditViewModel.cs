/*
 * Edits a single exam user. The constructor builds two things: a name-sorted list of the exam
 * clients visible to the current inspector, and a role list for the model's exam client, which it
 * binds to the form's role binding source. After that, each change of ExamClient_Id reloads that
 * client's roles and rebinds them. New users start out active. Validation checks the login first
 * and runs the base checks only if the login is allowed.
 */
namespace IS.DaldeNia.UI.Exam.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    using IS.DaldeNia.DAL.Exam;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Enum;
    using IS.DaldeNia.Platform.DAL.Common;
    using IS.DaldeNia.UI.Common;
    using IS.DaldeNia.UI.Common.ViewModels;
    using IS.DaldeNia.UI.Exam.WinForms;
    using IS.DaldeNia.Core.Data;

    public class ExamUserEditViewModel : AbstractEditViewModel<Exam_User, Exam_UserDAO, IEditView>
    {
        public ListCollectionView ExamClientCollection { get; private set; }
        public ListCollectionView RoleCollection { get; private set; }
        
        public ExamUserEditViewModel(ExecuteType executeType, Exam_User item, IEditView view)
            : base(executeType, item, view)
        {
            this.ExamClientCollection = new ListCollectionView(this.GetDAO<Exam_ExamClientDAO>().GetForInspector(Current.Inspector_Id, Current.IsMain).OrderBy(x => x.Name).ToList());
            // An empty list keeps RoleCollection non-null and bindable when the model has no exam
            // client yet.
            this.RoleCollection = new ListCollectionView(new List<Exam_Role>());
            
            if (this.Model.ExamClient_Id.HasValue)
            {
                this.RoleCollection = new ListCollectionView(this.GetDAO<Exam_ExamClientDAO>().GetRolesForExamClient(this.Model.ExamClient_Id.Value).OrderBy(x => x.Name).ToList());
            }
            
            ((ExamUserEditWinForm)this._view).roleBindingSource.DataSource = this.RoleCollection;
            
            // Only new users are set active here. An existing user's IsActive is left unchanged.
            if (executeType == ExecuteType.New)
            {
                this.Model.IsActive = true;
            }

            // The handler is attached last, so the property changes made in the constructor do not
            // trigger a role reload.
            this.Model.PropertyChanged += this.Model_PropertyChanged;
        }

        protected override bool IsValidate()
        {
            // The DAO receives both the model's Id and its login. When the login is rejected, the
            // base validation never runs.
            if (this.GetDAO<Exam_UserDAO>().IsNameAllowed(this.Model.Id, this.Model.Login))
            {
                return base.IsValidate();
            }
            
            // Shows a warning naming the login and returns false, so the save does not proceed.
            MdiManager.ShowMessage(string.Format("Логин {0} уже используется или использовался в системе. Введите другой логин.", this.Model.Login), "Внимание!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return false;
        }

        protected virtual void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to any property other than ExamClient_Id are ignored.
            if (e.PropertyName == this.GetPropertyName(x => x.ExamClient_Id) && this.Model != null)
            {
                // When the client is cleared to null, RoleCollection is not replaced, so the
                // previous roles are rebound.
                if (this.Model.ExamClient_Id.HasValue)
                {
                    // This creates a new ListCollectionView object, so the binding source must be
                    // pointed at it again. Otherwise it keeps showing the old list.
                    this.RoleCollection = new ListCollectionView(this.GetDAO<Exam_ExamClientDAO>().GetRolesForExamClient(this.Model.ExamClient_Id.Value).OrderBy(x => x.Name).ToList());
                }

                ((ExamUserEditWinForm)this._view).roleBindingSource.DataSource = this.RoleCollection;
            }
        }
    }
}
