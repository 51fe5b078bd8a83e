/*
 * Data view over ExamineeExam records that also exposes three forms a caller can run.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.Views
{
    public interface IExamineeExamDataView : IDataView<ExamineeExam>
    {
        IExecutableForm<ExamineeExamView> ExamineeExamEditForm { get; }
        /// <summary>
        /// Uses the same operation type as the print form below.
        /// </summary>
        IExecutableForm<CommonCertificateOperation> CertificateOnGroupEditForm { get; }
        IExecutableForm<CommonCertificateOperation> PrintCertificateOnGroupEditForm { get; }
    }
}
