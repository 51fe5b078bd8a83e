/*
 * Private Russian status labels for an exam protocol report, visible across every part of this
 * partial class.
 */
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class  ExamProtocolReportManager
    {
        #region constants

        private const string MissingString = "-";
        private const string PassedString = "сдал";
        private const string NotPassedString = "не сдал";
        /// <summary>
        /// Means the person never took the exam, unlike the not-passed label above.
        /// </summary>
        private const string NotEvenPassedString = "не сдавал";
        private const string NotAllowed = "не допущен";
        /// <summary>
        /// Passive forms that describe the exam rather than the person, meaning passed and not
        /// passed.
        /// </summary>
        private const string IsPassed = "сдан";
        private const string IsNotPassed = "не сдан";
        #endregion
    }
}
