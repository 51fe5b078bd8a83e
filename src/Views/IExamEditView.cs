using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.Views
{
    /// <summary>
    /// Exam editor that also shows the exam's examinees through the inherited examinee-exam data
    /// view.
    /// </summary>
    public interface IExamEditView : IEditView, IExamineeExamDataView
    {
        /// <summary>
        /// Установить 4х-значный протокол
        /// </summary>
        void Set4lengthProtocolNumber();

        /// <summary>
        /// Скрыть наименование предприятия в случае если человек не сотрудник предприятия
        /// </summary>
        void SetInvisibleInstitutionName();

        /// <summary>
        /// Установить ReadOnly для протокольного номера
        /// </summary>
        void SetDisableProtocolNumber();

        /// <summary>
        /// Sub-forms the exam editor opens for the person, a certificate operation and the exam
        /// date.
        /// </summary>
        IExecutableForm<PhysicalPerson> PhysicalPersonEditForm { get; }
        IExecutableForm<CommonCertificateOperation> CommonCertificateOperationEditForm { get; }
        IExecutableForm<Core.Data.Exam> SetExamDateEditForm { get; }

        /// <summary>
        /// Shows a free-text status message on the exam editor.
        /// </summary>
        void SetStatus(string s);
    }
}
