/*
 * Checks the rules for assigning an examinee to an exam category and reports any problems, and
 * implements the theory category flags A through D of the edit view model. Each flag setter stores
 * its value and, once the model is initialized and the value really changes, redraws the view's
 * category table. If warnings are enabled, the setter may show a retake tooltip, and when the box
 * is ticked on it calls GetWarningMessage and shows any text it returns in a warning dialog.
 * GetWarningMessage builds one string from three kinds of check: the examinee's age, a 7-day
 * retake window, and the examinee's earlier practice and theory results.
 */
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common.ViewModels;
using System.Linq;
using System.Linq.Expressions;
using System;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Exam.Views;
using System.Collections.Generic;
using IS.DaldeNia.Core;
using System.Windows;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.BLL.Exam;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView>
    {
        //для предупреждений
        public string GetWarningMessage(string category)
        {
            // The message is built up piece by piece, and an empty result means no check fired.
            // Callers test the result with IsNullOrEmpty and show a dialog only when it has text.
            string WarningMessage = "";

            // Without an ExamineeView nothing is checked at all, including the history checks, and
            // the method returns the empty string.
            if (ExamineeView != null)
            {
                //проверка возраста
                if (ExamineeView.BirthDate != null)
                {
                    // The examinee is too young until the day after the given birthday. For
                    // example, on the 16th birthday itself BirthDate+16y+1d is tomorrow, which is
                    // later than Today, so the warning fires; from the next day it does not. Only
                    // the date part of Today is compared.
                    if (ExamineeView.BirthDate.Value.AddYears(16).AddDays(1) > DateTime.Today)
                    {
                        // Category names are matched exactly, so a name with extra spaces or a
                        // different form never triggers the age rule.
                        if (category == "AI" || category == "AI(Пр)")
                            WarningMessage += "Экзаменуемый должен быть старше 16 лет для прохождения экзамена по категории " + category;
                    }
                    // The category lists in the five age blocks do not overlap, so at most one age
                    // message can be added. That is why no "\n\n" separator is needed between
                    // them.
                    if (ExamineeView.BirthDate.Value.AddYears(17).AddDays(1) > DateTime.Today)
                    {
                        if (category == "B (Безопасная эксплуатация)" || category == "B (Эксплуатация машин)" || category == "B(Пр)" ||
                            category == "C (Безопасная эксплуатация)" || category == "C (Эксплуатация машин)" || category == "C(Пр)" ||
                            category == "E (Безопасная эксплуатация)" || category == "E (Эксплуатация машин)" || category == "E(Пр)" ||
                            category == "F (Безопасная эксплуатация)" || category == "F (Эксплуатация машин)" || category == "F(Пр)" ||
                            category == "Эл.пр." || category == "Эл.пр.(Пр)" ||
                            category == "ТМ" || category == "ТМ(Пр)")
                            WarningMessage += "Экзаменуемый должен быть старше 17 лет для прохождения экзамена по категории " + category;
                    }
                    // 18-year threshold, applied only to the D theory and practice categories.
                    if (ExamineeView.BirthDate.Value.AddYears(18).AddDays(1) > DateTime.Today)
                    {
                        if (category == "D (Безопасная эксплуатация)" || category == "D (Эксплуатация машин)" || category == "D(Пр)")
                            WarningMessage += "Экзаменуемый должен быть старше 18 лет для прохождения экзамена по категории " + category;
                    }
                    // 19-year threshold for the AII and AIII categories.
                    if (ExamineeView.BirthDate.Value.AddYears(19).AddDays(1) > DateTime.Today)
                    {
                        if (category == "AII" || category == "AII(Пр)" ||
                            category == "AIII" || category == "AIII(Пр)")
                            WarningMessage += "Экзаменуемый должен быть старше 19 лет для прохождения экзамена по категории " + category;
                    }
                    // 22-year threshold for AIV, the highest age rule checked.
                    if (ExamineeView.BirthDate.Value.AddYears(22).AddDays(1) > DateTime.Today)
                    {
                        if (category == "AIV" || category == "AIV(Пр)")
                            WarningMessage += "Экзаменуемый должен быть старше 22 лет для прохождения экзамена по категории " + category;
                    }
                }
                //проверка на пересдачу до 7 дней с последнего экзамена
                List<Core.Data.ExamineeExam> examineeExams = GetDAO<ExamineeExamDAO>().GetByPasswordOfExaminee(Examinee.Password);
                // The history is loaded by the examinee's Password through Examinee, not
                // ExamineeView. This one list is reused by the retake check and by both practice
                // loops below.
                foreach (Core.Data.ExamineeExam examineeExam in examineeExams)
                {
                    // Records without a protocol date cannot be placed on the timeline, so they
                    // are skipped.
                    if (examineeExam.Exam.ProtocolDate == null)
                        continue;
                    // The earlier exam's date plus 7 days is cut down to a date with no time, so
                    // the window ends at the start of that day. For example, an exam on day 1
                    // gives a window end of day 8.
                    DateTime repeatWindowEnd = new DateTime(examineeExam.Exam.ProtocolDate.Value.AddDays(7).Year, examineeExam.Exam.ProtocolDate.Value.AddDays(7).Month, examineeExam.Exam.ProtocolDate.Value.AddDays(7).Day);
                    // `_currentExam.ProtocolDate` must have a value here. Reading `.Value` on an
                    // empty nullable throws InvalidOperationException as soon as any dated history
                    // record is found.
                    DateTime currentProtocolDate = new DateTime(_currentExam.ProtocolDate.Value.Year, _currentExam.ProtocolDate.Value.Month, _currentExam.ProtocolDate.Value.Day);
                    // A retake conflict needs three things: the same exact category name, an
                    // earlier protocol date (compared with its time of day), and the current date
                    // not after the window end. Continuing the example, a current exam on day 8 is
                    // flagged and one on day 9 is not.
                    if (examineeExam.Exam.ProtocolDate!=null)
                        if (examineeExam.TypeExam.Name == category && 
                            examineeExam.Exam.ProtocolDate.Value < _currentExam.ProtocolDate &&
                            repeatWindowEnd >= currentProtocolDate)
                        {
                            // Every later section adds a blank line before its text whenever
                            // something is already in the message. This keeps the separate
                            // warnings apart in the dialog.
                            if (!String.IsNullOrEmpty(WarningMessage))
                                WarningMessage += "\n\n";
                            WarningMessage += "Экзамен категории " + category + " уже был назначен экзаменуемому в протоколе №" + examineeExam.Exam.ProtocolNumber + " от " + String.Format("{0:dd.MM.yyyy}", examineeExam.Exam.ProtocolDate) + ". Повторная сдача возможна только через 7 дней";
                            // Only the first conflicting earlier exam found in the list is
                            // reported.
                            break;
                        }
                }

                // Если формируем практику
                if (category.IndexOf("(Пр)") != -1)
                {
                    // Counts failed practice attempts in a row, going back from the most recent
                    // earlier exam.
                    int failedPracticeCount = 0;
                    // Newest protocols come first. On the same date, group "3" sorts before "1"
                    // under the descending string order, so a practice record is seen before the
                    // theory record from the same protocol.
                    foreach (Core.Data.ExamineeExam examineeExam in examineeExams.OrderByDescending(x => x.Exam.ProtocolDate).ThenByDescending(x => x.TypeExam.Groupp))
                    {
                        // Both sides are reduced to the base category before comparing. For
                        // example, "B(Пр)" becomes "B", which matches "B (Безопасная
                        // эксплуатация)", "B (Эксплуатация машин)" and "B(Пр)". A null protocol
                        // date on either side makes the lifted `<` false, so such records are
                        // skipped.
                        if (examineeExam.Exam.ProtocolDate < _currentExam.ProtocolDate && category.Replace("(Пр)", "") == examineeExam.TypeExam.Name.Replace(" (Безопасная эксплуатация)", "").Replace(" (Эксплуатация машин)", "").Replace("(Пр)", ""))
                        {
                            // Only group "3" records add to the count. Other matched records leave
                            // the count unchanged and only pass the check below.
                            if (examineeExam.TypeExam.Groupp == "3")
                            {
                                // A manual result, when set, takes priority over the automatic
                                // one. The automatic Passed flag is used only when HandMadePassed
                                // is null.
                                if (examineeExam.HandMadePassed == true ||
                                    ((examineeExam.HandMadePassed == null) && examineeExam.Passed == true))
                                {
                                    // A passed practice ends the run, so failures before the most
                                    // recent pass never count.
                                    break;
                                }
                                else
                                {
                                    // This record failed on the manual flag, or on the automatic
                                    // flag when no manual one is set.
                                    failedPracticeCount++;
                                }
                            }
                            // Checked after each matched record, so the warning fires exactly when
                            // the third failure in a row is reached. For example, fail, fail, fail
                            // (newest first) warns, while fail, fail, pass does not.
                            if (failedPracticeCount == 3)
                            {
                                if (!String.IsNullOrEmpty(WarningMessage))
                                    WarningMessage += "\n\n";
                                // The message names the base category, with "(Пр)" removed from
                                // the category string.
                                WarningMessage += "Практика по категории " + category.Replace("(Пр)", "") + " была 3 раза подряд не сдана, необходима переподготовка";
                                // Stops after the first warning so that it is added only once.
                                break;
                            }
                        }
                    }
                }
                // Если формируем практику
                if (category.IndexOf("(Пр)") != -1)
                {
                    // A second, separate pass over the same history looks at the latest earlier
                    // theory result for the base category.
                    foreach (Core.Data.ExamineeExam examineeExam in examineeExams.OrderByDescending(x => x.Exam.ProtocolDate).ThenByDescending(x => x.TypeExam.Groupp))
                    {
                        // The first record found is the most recent earlier group "1" exam whose
                        // base category matches, using the same suffix removal as the practice
                        // loop.
                        if (examineeExam.Exam.ProtocolDate < _currentExam.ProtocolDate && category.Replace("(Пр)", "") == examineeExam.TypeExam.Name.Replace(" (Безопасная эксплуатация)", "").Replace(" (Эксплуатация машин)", "").Replace("(Пр)", "") && examineeExam.TypeExam.Groupp == "1")
                        {
                            // Uses the same pass rule as the practice loop. A theory that was not
                            // passed is reported with its protocol date.
                            if (!(examineeExam.HandMadePassed == true ||
                                ((examineeExam.HandMadePassed == null) && examineeExam.Passed == true)))
                            {
                                if (!String.IsNullOrEmpty(WarningMessage))
                                    WarningMessage += "\n\n";
                                WarningMessage += "Теория по категории " + category.Replace("(Пр)", "") + " была не сдана " + String.Format("{0:dd.MM.yyyy}", examineeExam.Exam.ProtocolDate);
                            }
                            else
                                if (examineeExam.Exam.ProtocolDate.Value.AddMonths(3) < _currentExam.ProtocolDate)
                                {
                                    if (!String.IsNullOrEmpty(WarningMessage))
                                        WarningMessage += "\n\n";
                                    // A passed theory is still flagged when its date plus three
                                    // calendar months is earlier than the current protocol date.
                                    // For example, a theory passed on the 10th allows practice
                                    // until the 10th three months later, and practice on the 11th
                                    // of that month is flagged.
                                    WarningMessage += "Теория по категории " + category.Replace("(Пр)", "") + " была сдана " + String.Format("{0:dd.MM.yyyy}", examineeExam.Exam.ProtocolDate) + ", что превышает 3 месяца давности";
                                }
                            // Whatever the result, only the most recent matching theory record is
                            // checked.
                            break;
                        }
                    }
                }
            }
            
            // Returns the empty string when no rule fired. Otherwise it returns one or more
            // warnings separated by blank lines, though the age and retake parts may be joined
            // without a separator.
            return WarningMessage;
        }

        /// <summary>
        /// Flag for the AI theory category. Like every flag in this file, its setter stores the
        /// value first and raises OnPropertyChanged at the end. View updates and dialogs happen
        /// only after initialization and only on a real change.
        /// </summary>
        public bool CategoryAI
        {
            get
            {
                return _categoryAI;
            }
            set
            {
                // The previous value is kept so that setting the same value again causes no
                // redraw, tooltip or dialog.
                bool old = _categoryAI;
                _categoryAI = value;
                // Before `_initialized` is set, values can be loaded without touching the view. A
                // repeated assignment still raises OnPropertyChanged below.
                if (_initialized && old != value)
                {
                    // All 28 flags are read back through their getters. The new value has to be
                    // stored first so that the table shows it.
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    // `_showWarningMessages` controls both the retake tooltip and the warning
                    // dialog. The table refresh above happens either way.
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEAI == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("AI - не сдан") != -1)
                        {
                            // The tooltip shows the part of ExamineeLastExamSostString before its
                            // first ", ". For example, "X, AI - не сдан" gives "Не сдан в X". The
                            // string must contain ", " here, or Substring receives -1 and throws.
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 1);
                        }
                        // Warnings appear only when the box is ticked on. Unticking never shows a
                        // dialog.
                        if (value)
                        {
                            // "AI" has no "(Пр)" in it, so only the age and 7-day retake checks
                            // can produce text. The 16-year rule applies.
                            string WarningMessage = GetWarningMessage("AI");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                // Raised on every assignment, even before initialization or when the value did not
                // change.
                OnPropertyChanged(() => CategoryAI);
            }
        }

        /// <summary>
        /// Flag for the AII category. Same pattern as CategoryAI, with its own retake field and
        /// status text, and the 19-year age rule in GetWarningMessage.
        /// </summary>
        public bool CategoryAII
        {
            get
            {
                return _categoryAII;
            }
            set
            {
                bool old = _categoryAII;
                _categoryAII = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEAII == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("AII - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 7);
                        }
                        if (value)
                        {
                            // Only the age and 7-day retake checks apply to "AII".
                            string WarningMessage = GetWarningMessage("AII");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryAII);
            }
        }

        /// <summary>
        /// Flag for the AIII category. Same setter pattern, also under the 19-year age rule.
        /// </summary>
        public bool CategoryAIII
        {
            get
            {
                return _categoryAIII;
            }
            set
            {
                bool old = _categoryAIII;
                _categoryAIII = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEAIII == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("AIII - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 8);
                        }
                        if (value)
                        {
                            // The category name must match GetWarningMessage's lists exactly for
                            // the age rule to apply.
                            string WarningMessage = GetWarningMessage("AIII");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryAIII);
            }
        }

        /// <summary>
        /// Flag for the AIV category. Same setter pattern, with the 22-year age rule.
        /// </summary>
        public bool CategoryAIV
        {
            get
            {
                return _categoryAIV;
            }
            set
            {
                bool old = _categoryAIV;
                _categoryAIV = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEAIV == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("AIV - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 9);
                        }
                        if (value)
                        {
                            // A retake within 7 days of an earlier "AIV" protocol is reported
                            // together with any age warning.
                            string WarningMessage = GetWarningMessage("AIV");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryAIV);
            }
        }

        /// <summary>
        /// Flag for the "Эл.пр." category. Same setter pattern, with the 17-year age rule.
        /// </summary>
        public bool CategoryEP
        {
            get
            {
                return _categoryEP;
            }
            set
            {
                bool old = _categoryEP;
                _categoryEP = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP, 
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEEP == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("Эл.пр. - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 25);
                        }
                        if (value)
                        {
                            // The string passed here must match GetWarningMessage's lists exactly,
                            // dots included, or the age check is skipped.
                            string WarningMessage = GetWarningMessage("Эл.пр.");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryEP);
            }
        }

        /// <summary>
        /// Flag for the "ТМ" category. Same setter pattern, with the 17-year age rule.
        /// </summary>
        public bool CategoryTM
        {
            get
            {
                return _categoryTM;
            }
            set
            {
                bool old = _categoryTM;
                _categoryTM = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEEP == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("Эл.пр. - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 25);
                        }
                        if (value)
                        {
                            // "ТМ" is passed as the category, so the age rule and the 7-day retake
                            // check look for that exact name.
                            string WarningMessage = GetWarningMessage("ТМ");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryTM);
            }
        }

        /// <summary>
        /// Flag for "B (Безопасная эксплуатация)". Same setter pattern; its retake status text is
        /// "B(БЭ) - не сдан".
        /// </summary>
        public bool CategoryB
        {
            get
            {
                return _categoryB;
            }
            set
            {
                bool old = _categoryB;
                _categoryB = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEB == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("B(БЭ) - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 2);
                        }
                        if (value)
                        {
                            // The full category name, spaces and parentheses included, must match
                            // both the age list and TypeExam.Name in the history for the checks to
                            // fire.
                            string WarningMessage = GetWarningMessage("B (Безопасная эксплуатация)");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryB);
            }
        }

        /// <summary>
        /// Flag for "B (Эксплуатация машин)". Same pattern as CategoryB, but it uses ResaleEMB and
        /// the "B(ЭМ) - не сдан" status text.
        /// </summary>
        public bool CategoryB2
        {
            get
            {
                return _categoryB2;
            }
            set
            {
                bool old = _categoryB2;
                _categoryB2 = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleEMB == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("B(ЭМ) - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 11);
                        }
                        if (value)
                        {
                            // The 17-year rule and the 7-day retake check apply. The retake check
                            // matches only exams with this exact name, not the other B variant.
                            string WarningMessage = GetWarningMessage("B (Эксплуатация машин)");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryB2);
            }
        }

        /// <summary>
        /// Flag for "C (Безопасная эксплуатация)". Same setter pattern, with the 17-year age rule.
        /// </summary>
        public bool CategoryC
        {
            get
            {
                return _categoryC;
            }
            set
            {
                bool old = _categoryC;
                _categoryC = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBEC == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("C(БЭ) - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 3);
                        }
                        if (value)
                        {
                            // A warning appears only if this exact name matches, so the "C
                            // (Эксплуатация машин)" history does not start a retake warning here.
                            string WarningMessage = GetWarningMessage("C (Безопасная эксплуатация)");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryC);
            }
        }

        /// <summary>
        /// Flag for "C (Эксплуатация машин)". Same pattern as CategoryC, but it uses ResaleEMC and
        /// the "C(ЭМ) - не сдан" status text.
        /// </summary>
        public bool CategoryC2
        {
            get
            {
                return _categoryC2;
            }
            set
            {
                bool old = _categoryC2;
                _categoryC2 = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleEMC == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("C(ЭМ) - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 12);
                        }
                        if (value)
                        {
                            // The 17-year rule and the 7-day retake check apply to this exact
                            // name.
                            string WarningMessage = GetWarningMessage("C (Эксплуатация машин)");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryC2);
            }
        }

        /// <summary>
        /// Flag for "D (Безопасная эксплуатация)". Same setter pattern, but under the stricter
        /// 18-year age rule.
        /// </summary>
        public bool CategoryD
        {
            get
            {
                return _categoryD;
            }
            set
            {
                bool old = _categoryD;
                _categoryD = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP, 
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleBED == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("D(БЭ) - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 4);
                        }
                        if (value)
                        {
                            // An examinee who is 17 gets the 18-year warning here, even though the
                            // 17-year categories would accept them.
                            string WarningMessage = GetWarningMessage("D (Безопасная эксплуатация)");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                OnPropertyChanged(() => CategoryD);
            }
        }

        /// <summary>
        /// Flag for "D (Эксплуатация машин)". Same pattern as CategoryD, but it uses ResaleEMD and
        /// the "D(ЭМ) - не сдан" status text.
        /// </summary>
        public bool CategoryD2
        {
            get
            {
                return _categoryD2;
            }
            set
            {
                bool old = _categoryD2;
                _categoryD2 = value;
                if (_initialized && old != value)
                {
                    _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP,
                        CategoryB, CategoryB2, CategoryC, CategoryC2, CategoryD, CategoryD2,
                        CategoryE, CategoryE2, CategoryF, CategoryF2,
                        CategoryTM, CategoryPDD, CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                        CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
                    if (_showWarningMessages)
                    {
                        //для повторной
                        if (ResaleEMD == "Повторно" && value && !string.IsNullOrEmpty(ExamineeLastExamSostString) && ExamineeLastExamSostString.IndexOf("D(ЭМ) - не сдан") != -1)
                        {
                            _view.ShowResaleToolTip("Не сдан в " + ExamineeLastExamSostString.Substring(0, ExamineeLastExamSostString.IndexOf(", ")), 13);
                        }
                        if (value)
                        {
                            // The 18-year rule and the 7-day retake check apply. With no "(Пр)" in
                            // the name, the practice and theory history loops are not reached.
                            string WarningMessage = GetWarningMessage("D (Эксплуатация машин)");
                            if (!string.IsNullOrEmpty(WarningMessage))
                                _view.ShowMessage(WarningMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                // Raised after any dialog has closed, because ShowMessage is called inside the
                // setter before this line.
                OnPropertyChanged(() => CategoryD2);
            }
        }
    }
}
