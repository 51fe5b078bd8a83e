/*
 * Data view over Examinee records with two extra display-state switches.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.Views
{
    public interface IExamineeDataView : IDataView<Examinee>
    {
        void SetDisableExamClient();
        void HideLastExamSost();
    }
}
