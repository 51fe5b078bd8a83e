/*
 * Holds the field state of a partial edit view model built on AbstractEditViewModel, with
 * ExamineeExamView as the edited record, ExamineeExamViewDAO for data access and
 * IExamineeExamEditView as the view contract. The fields fall into identifiers for the exam,
 * examinee and institution, then sets of flags and strings keyed by the same category codes (PDD,
 * AI to AIV, EP, TM, B to F). Every field starts at its declared or type default, so reads before
 * any assignment see false, null or -1.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using DevExpress.XtraEditors;
using IS.DaldeNia.DAL.Certificate;
using System.Windows;

namespace IS.DaldeNia.UI.Exam.ViewModels {
    public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView> {
        #region Properties

        public long? Exam_ExamClientId;
        private bool _showWarningMessages = false;
        public Core.Data.Exam _currentExam = null;
        /// <summary>
        /// Starts at -1 rather than null, unlike the nullable ids below, so a test for an unset
        /// exam id has to compare against -1.
        /// </summary>
        private long _examId = -1;
        private long? _examineeId = null;
        /// <summary>
        /// Kept apart from _examineeId, so the two can hold different values or one can stay null
        /// while the other is set.
        /// </summary>
        private long? _examineeIdForInsert = null;
        private long? _institutionexamineeId = null;
        /// <summary>
        /// Nullable, so null means no institution value rather than Guid.Empty.
        /// </summary>
        private Guid? _institutionGuid = null;
        private string _examineePassword;
        private ExamineeExamView _examineeExamView = null;
        /// <summary>
        /// False at construction; nothing in these declarations sets it.
        /// </summary>
        private bool _initialized = false;

        //результаты пересдачи
        public bool IsAdmittedAI = false;
        /// <summary>
        /// Public and false by default; there is one flag per category code, the same codes used by
        /// the retake and passed strings below.
        /// </summary>
        public bool IsAdmittedAII = false;
        public bool IsAdmittedAIII = false;
        public bool IsAdmittedAIV = false;
        public bool IsAdmittedEP = false;
        public bool IsAdmittedB = false;
        public bool IsAdmittedC = false;
        public bool IsAdmittedD = false;
        public bool IsAdmittedE = false;
        public bool IsAdmittedF = false;
        public bool IsAdmittedTM = false;

        //блокирование полей
        //заявка пришла из учреждения
        private bool _IsFromInstitution = false;

        /// <summary>
        /// Starts false, so the broader edit permission is off until assigned.
        /// </summary>
        private bool _AllowEditAllExamineeExams = false;

        //заявка пришла из учреждения
        private bool _IsExamineeExamFromInstitution = false;

        //результаты пересдачи
        private string _resalePDD;
        /// <summary>
        /// Shares its per-code layout with the passed set: PDD has one field, AI to AIV, EP and TM
        /// each have BE and Pract fields, and B to F add an EM field, for 28 strings.
        /// </summary>
        private string _resaleBEAI;
        private string _resalePractAI;
        private string _resaleBEAII;
        private string _resalePractAII;
        private string _resaleBEAIII;
        private string _resalePractAIII;
        private string _resaleBEAIV;
        private string _resalePractAIV;
        private string _resaleBEEP;
        private string _resalePractEP;
        private string _resaleBEB;
        private string _resaleEMB;
        private string _resalePractB;
        private string _resaleBEC;
        private string _resaleEMC;
        private string _resalePractC;
        private string _resaleBED;
        private string _resaleEMD;
        private string _resalePractD;
        private string _resaleBEE;
        private string _resaleEME;
        private string _resalePractE;
        private string _resaleBEF;
        private string _resaleEMF;
        private string _resalePractF;
        private string _resaleBETM;
        private string _resalePractTM;

        /// <summary>
        /// These 28 fields mirror the retake strings one to one, in the same code order.
        /// </summary>
        private string _passedPDD;
        private string _passedBEAI;
        private string _passedPractAI;
        private string _passedBEAII;
        private string _passedPractAII;
        private string _passedBEAIII;
        private string _passedPractAIII;
        private string _passedBEAIV;
        private string _passedPractAIV;
        private string _passedBEEP;
        private string _passedPractEP;
        private string _passedBEB;
        private string _passedEMB;
        private string _passedPractB;
        private string _passedBEC;
        private string _passedEMC;
        private string _passedPractC;
        private string _passedBED;
        private string _passedEMD;
        private string _passedPractD;
        private string _passedBEE;
        private string _passedEME;
        private string _passedPractE;
        private string _passedBEF;
        private string _passedEMF;
        private string _passedPractF;
        private string _passedBETM;
        private string _passedPractTM;

        /// <summary>
        /// Only B, C, D, E and F have a second flag with a 2 suffix, and each code except PDD also
        /// has a Practice flag, so 28 flags in all.
        /// </summary>
        private bool _categoryAI;
        private bool _categoryAII;
        private bool _categoryAIII;
        private bool _categoryAIV;
        private bool _categoryEP;
        private bool _categoryTM;
        private bool _categoryB;
        private bool _categoryB2;
        private bool _categoryC;
        private bool _categoryC2;
        private bool _categoryD;
        private bool _categoryD2;
        private bool _categoryE;
        private bool _categoryE2;
        private bool _categoryF;
        private bool _categoryF2;
        private bool _categoryPDD;
        private bool _categoryPracticeAI;
        private bool _categoryPracticeAII;
        private bool _categoryPracticeAIII;
        private bool _categoryPracticeAIV;
        private bool _categoryPracticeEP;
        private bool _categoryPracticeTM;
        private bool _categoryPracticeB;
        private bool _categoryPracticeC;
        private bool _categoryPracticeD;
        private bool _categoryPracticeE;
        private bool _categoryPracticeF;

        //допустить к экзамену
        private bool? _allowedPDD;
        /// <summary>
        /// Nullable bools give three states, with null kept distinct from an explicit false;
        /// _allowedPDD belongs to the same set of 12 codes.
        /// </summary>
        private bool? _allowedAI;
        private bool? _allowedAII;
        private bool? _allowedAIII;
        private bool? _allowedAIV;
        private bool? _allowedEP;
        private bool? _allowedTM;
        private bool? _allowedB;
        private bool? _allowedC;
        private bool? _allowedD;
        private bool? _allowedE;
        private bool? _allowedF;

        /// <summary>
        /// One note per admission flag, covering the same 12 codes in the same order.
        /// </summary>
        private string _allowedNotePDD;
        private string _allowedNoteAI;
        private string _allowedNoteAII;
        private string _allowedNoteAIII;
        private string _allowedNoteAIV;
        private string _allowedNoteEP;
        private string _allowedNoteTM;
        private string _allowedNoteB;
        private string _allowedNoteC;
        private string _allowedNoteD;
        private string _allowedNoteE;
        private string _allowedNoteF;

        /// <summary>
        /// Has no access modifier, so it is private, and null until assigned.
        /// </summary>
        Examinee _examinee;
        #endregion




    }
}
