/*
 * Decides, for each category with a practical step, whether the examinee is admitted, and marks
 * the practical result of every category not admitted. CheckAdmitted reads the Category flags and
 * the Passed result strings and sets the IsAdmitted flags. PassedPractical then writes the literal
 * "не допущен" into the PassedPract string of every category whose IsAdmitted flag is false. The
 * Examinee property loads the examinee record on first read through FindExaminee.
 * CheckCertificates uses that record to ask for a Yes/No confirmation when PDD is chosen for an
 * examinee whose record has both a Certificate and a DriverLicense value.
 */
using System.Linq.Expressions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Certificate;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Operation;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using System.Windows;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView>
    {
        /// <summary>
        /// Loaded lazily: any read while _examinee is null calls FindExaminee first, so the getter
        /// can show a message as a side effect. Code that reads Examinee must allow for a null
        /// result.
        /// </summary>
        public Examinee Examinee
        {
            get
            {
                if (_examinee == null)
                {
                    FindExaminee();
                }
                return _examinee;
            }
            private set { _examinee = value; }
        }

        /// <summary>
        /// One rule serves every category. Admission needs each exam whose flag is set to read
        /// exactly "сдан": the category's BE exam when its Category flag is set, and PDD when
        /// CategoryPDD is set. For B, C, D, E and F the EM exam also counts when the matching
        /// Category...2 flag is set. With none of these flags set the category is admitted
        /// outright. The check uses ordinal string ==, so null, a different case or extra spaces
        /// count as not passed.
        /// </summary>
        public void CheckAdmitted()
        {
            // A block runs only when its CategoryPractice flag is set. When that flag is clear,
            // the matching IsAdmitted flag keeps its earlier value instead of being reset to
            // false.
            if (CategoryPracticeAI)
            {
                if (CategoryAI)
                {
                    if (CategoryPDD)
                    {
                        // Example: CategoryAI and CategoryPDD set, PassedBEAI "сдан", PassedPDD
                        // null. The second comparison fails, so IsAdmittedAI becomes false.
                        if ((PassedBEAI == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedAI = true;
                        }
                        else
                        {
                            IsAdmittedAI = false;
                        }
                    }
                    else
                    {
                        // With PDD not chosen only PassedBEAI is read, whatever PassedPDD holds.
                        if (PassedBEAI == "сдан")
                        {
                            IsAdmittedAI = true;

                        }
                        else
                        {
                            IsAdmittedAI = false;
                        }
                    }
                }
                else
                {
                    // No AI exam is chosen here, so only the PDD result can hold admission back.
                    if (CategoryPDD)
                    {
                        if (PassedPDD != "сдан")
                        {
                            IsAdmittedAI = false;
                        }
                        else
                        {
                            IsAdmittedAI = true;
                        }
                    }
                    else
                    {
                        // With neither the AI nor the PDD exam chosen, no result is read and the
                        // category is admitted.
                        IsAdmittedAI = true;
                    }
                }
            }

            // AII repeats the AI rule with CategoryAII and PassedBEAII. For example, CategoryAII
            // set, CategoryPDD clear and PassedBEAII "сдан" give IsAdmittedAII true.
            if (CategoryPracticeAII)
            {
                if (CategoryAII)
                {
                    if (CategoryPDD)
                    {
                        if ((PassedBEAII == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedAII = true;
                        }
                        else
                        {
                            IsAdmittedAII = false;
                        }
                    }
                    else
                    {
                        if (PassedBEAII == "сдан")
                        {
                            IsAdmittedAII = true;

                        }
                        else
                        {
                            IsAdmittedAII = false;
                        }
                    }
                }
                else
                {
                    if (CategoryPDD)
                    {
                        // Written with != but it means the same as the == branches: only an exact
                        // "сдан" in PassedPDD admits.
                        if (PassedPDD != "сдан")
                        {
                            IsAdmittedAII = false;
                        }
                        else
                        {
                            IsAdmittedAII = true;
                        }
                    }
                    else
                    {
                        IsAdmittedAII = true;
                    }
                }
            }

            // AIII follows the same single-exam pattern, keyed on CategoryAIII and PassedBEAIII.
            if (CategoryPracticeAIII)
            {
                if (CategoryAIII)
                {
                    if (CategoryPDD)
                    {
                        // Example: PassedBEAIII "сдан" and PassedPDD empty, with CategoryPDD set,
                        // give IsAdmittedAIII false.
                        if ((PassedBEAIII == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedAIII = true;
                        }
                        else
                        {
                            IsAdmittedAIII = false;
                        }
                    }
                    else
                    {
                        if (PassedBEAIII == "сдан")
                        {
                            IsAdmittedAIII = true;

                        }
                        else
                        {
                            IsAdmittedAIII = false;
                        }
                    }
                }
                else
                {
                    if (CategoryPDD)
                    {
                        if (PassedPDD != "сдан")
                        {
                            IsAdmittedAIII = false;
                        }
                        else
                        {
                            IsAdmittedAIII = true;
                        }
                    }
                    else
                    {
                        IsAdmittedAIII = true;
                    }
                }
            }

            // AIV follows the single-exam pattern too. With CategoryPracticeAIV set and both
            // CategoryAIV and CategoryPDD clear, IsAdmittedAIV becomes true without any result
            // being read.
            if (CategoryPracticeAIV)
            {
                if (CategoryAIV)
                {
                    if (CategoryPDD)
                    {
                        if ((PassedBEAIV == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedAIV = true;
                        }
                        else
                        {
                            IsAdmittedAIV = false;
                        }
                    }
                    else
                    {
                        if (PassedBEAIV == "сдан")
                        {
                            IsAdmittedAIV = true;

                        }
                        else
                        {
                            IsAdmittedAIV = false;
                        }
                    }
                }
                else
                {
                    if (CategoryPDD)
                    {
                        if (PassedPDD != "сдан")
                        {
                            IsAdmittedAIV = false;
                        }
                        else
                        {
                            IsAdmittedAIV = true;
                        }
                    }
                    else
                    {
                        IsAdmittedAIV = true;
                    }
                }
            }

            // EP is checked before B and uses the single-exam pattern with PassedBEEP. Block order
            // does not change the outcome, since each block sets only its own IsAdmitted flag.
            if (CategoryPracticeEP)
            {
                if (CategoryEP)
                {
                    if (CategoryPDD)
                    {
                        if ((PassedBEEP == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedEP = true;
                        }
                        else
                        {
                            IsAdmittedEP = false;
                        }
                    }
                    else
                    {
                        if (PassedBEEP == "сдан")
                        {
                            IsAdmittedEP = true;

                        }
                        else
                        {
                            IsAdmittedEP = false;
                        }
                    }
                }
                else
                {
                    if (CategoryPDD)
                    {
                        if (PassedPDD != "сдан")
                        {
                            IsAdmittedEP = false;
                        }
                        else
                        {
                            IsAdmittedEP = true;
                        }
                    }
                    else
                    {
                        IsAdmittedEP = true;
                    }
                }
            }

            // B, C, D, E and F can each carry two exams of their own. The BE result is required
            // when the plain flag (CategoryB) is set, and the EM result when the 2 flag
            // (CategoryB2) is set. PDD is added on top whenever CategoryPDD is set.
            if (CategoryPracticeB)
            {
                // Both B exams are chosen, so PassedBEB and PassedEMB must both read "сдан", plus
                // PassedPDD if PDD is chosen.
                if (CategoryB && CategoryB2)
                {
                    if (CategoryPDD)
                    {
                        // Example: PassedBEB and PassedEMB "сдан" but PassedPDD holding any other
                        // text, with CategoryPDD set, give IsAdmittedB false. With CategoryPDD
                        // clear, the branch below gives true.
                        if ((PassedBEB == "сдан") && (PassedEMB == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedB = true;
                        }
                        else
                        {
                            IsAdmittedB = false;
                        }
                    }
                    else
                    {
                        if ((PassedBEB == "сдан") && (PassedEMB == "сдан"))
                        {
                            IsAdmittedB = true;

                        }
                        else
                        {
                            IsAdmittedB = false;
                        }
                    }
                }
                else
                {
                    // Only the BE exam of B is chosen here, so PassedEMB is not read.
                    if (CategoryB)
                    {

                        if (CategoryPDD)
                        {
                            if ((PassedBEB == "сдан") && (PassedPDD == "сдан"))
                            {
                                IsAdmittedB = true;
                            }
                            else
                            {
                                IsAdmittedB = false;
                            }
                        }
                        else
                        {
                            if (PassedBEB == "сдан")
                            {
                                IsAdmittedB = true;

                            }
                            else
                            {
                                IsAdmittedB = false;
                            }
                        }
                    }
                    else
                    {
                        // Only the EM exam of B is chosen, so PassedBEB is ignored. For example,
                        // PassedBEB empty and PassedEMB "сдан" with CategoryPDD clear give true.
                        if (CategoryB2)
                        {
                            if (CategoryPDD)
                            {
                                if ((PassedEMB == "сдан") && (PassedPDD == "сдан"))
                                {
                                    IsAdmittedB = true;
                                }
                                else
                                {
                                    IsAdmittedB = false;
                                }
                            }
                            else
                            {
                                if (PassedEMB == "сдан")
                                {
                                    IsAdmittedB = true;
                                }
                                else
                                {
                                    IsAdmittedB = false;
                                }
                            }
                        }
                        else
                        {
                            // No B exam is chosen. As in the single-exam categories, PDD alone
                            // decides, and with PDD clear the result is true.
                            if (CategoryPDD)
                            {
                                if (PassedPDD != "сдан")
                                {
                                    IsAdmittedB = false;
                                }
                                else
                                {
                                    IsAdmittedB = true;
                                }
                            }
                            else
                            {
                                IsAdmittedB = true;
                            }
                        }
                    }
                }
            }

            // C applies the B rule with CategoryC/CategoryC2 and PassedBEC/PassedEMC.
            if (CategoryPracticeC)
            {
                if (CategoryC && CategoryC2)
                {
                    if (CategoryPDD)
                    {
                        // Example: CategoryC, CategoryC2 and CategoryPDD set, with PassedEMC null,
                        // give IsAdmittedC false even when the other two read "сдан".
                        if ((PassedBEC == "сдан") && (PassedEMC == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedC = true;
                        }
                        else
                        {
                            IsAdmittedC = false;
                        }
                    }
                    else
                    {
                        if ((PassedBEC == "сдан") && (PassedEMC == "сдан"))
                        {
                            IsAdmittedC = true;

                        }
                        else
                        {
                            IsAdmittedC = false;
                        }
                    }
                }
                else
                {
                    if (CategoryC)
                    {

                        if (CategoryPDD)
                        {
                            if ((PassedBEC == "сдан") && (PassedPDD == "сдан"))
                            {
                                IsAdmittedC = true;
                            }
                            else
                            {
                                IsAdmittedC = false;
                            }
                        }
                        else
                        {
                            if (PassedBEC == "сдан")
                            {
                                IsAdmittedC = true;

                            }
                            else
                            {
                                IsAdmittedC = false;
                            }
                        }
                    }
                    else
                    {
                        // Only C2 is chosen, so PassedEMC decides, joined by PassedPDD when
                        // CategoryPDD is set.
                        if (CategoryC2)
                        {
                            if (CategoryPDD)
                            {
                                if ((PassedEMC == "сдан") && (PassedPDD == "сдан"))
                                {
                                    IsAdmittedC = true;
                                }
                                else
                                {
                                    IsAdmittedC = false;
                                }
                            }
                            else
                            {
                                if (PassedEMC == "сдан")
                                {
                                    IsAdmittedC = true;
                                }
                                else
                                {
                                    IsAdmittedC = false;
                                }
                            }
                        }
                        else
                        {
                            if (CategoryPDD)
                            {
                                if (PassedPDD != "сдан")
                                {
                                    IsAdmittedC = false;
                                }
                                else
                                {
                                    IsAdmittedC = true;
                                }
                            }
                            else
                            {
                                IsAdmittedC = true;
                            }
                        }
                    }
                }
            }

            // D follows the same two-exam rule with CategoryD/CategoryD2 and PassedBED/PassedEMD.
            if (CategoryPracticeD)
            {
                if (CategoryD && CategoryD2)
                {
                    if (CategoryPDD)
                    {
                        // All three D results must match exactly. A value written with a capital
                        // first letter fails the ordinal comparison.
                        if ((PassedBED == "сдан") && (PassedEMD == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedD = true;
                        }
                        else
                        {
                            IsAdmittedD = false;
                        }
                    }
                    else
                    {
                        if ((PassedBED == "сдан") && (PassedEMD == "сдан"))
                        {
                            IsAdmittedD = true;

                        }
                        else
                        {
                            IsAdmittedD = false;
                        }
                    }
                }
                else
                {
                    if (CategoryD)
                    {

                        if (CategoryPDD)
                        {
                            if ((PassedBED == "сдан") && (PassedPDD == "сдан"))
                            {
                                IsAdmittedD = true;
                            }
                            else
                            {
                                IsAdmittedD = false;
                            }
                        }
                        else
                        {
                            if (PassedBED == "сдан")
                            {
                                IsAdmittedD = true;

                            }
                            else
                            {
                                IsAdmittedD = false;
                            }
                        }
                    }
                    else
                    {
                        // Only D2 is chosen, so PassedBED is not read here.
                        if (CategoryD2)
                        {
                            if (CategoryPDD)
                            {
                                if ((PassedEMD == "сдан") && (PassedPDD == "сдан"))
                                {
                                    IsAdmittedD = true;
                                }
                                else
                                {
                                    IsAdmittedD = false;
                                }
                            }
                            else
                            {
                                if (PassedEMD == "сдан")
                                {
                                    IsAdmittedD = true;
                                }
                                else
                                {
                                    IsAdmittedD = false;
                                }
                            }
                        }
                        else
                        {
                            if (CategoryPDD)
                            {
                                if (PassedPDD != "сдан")
                                {
                                    IsAdmittedD = false;
                                }
                                else
                                {
                                    IsAdmittedD = true;
                                }
                            }
                            else
                            {
                                IsAdmittedD = true;
                            }
                        }
                    }
                }
            }
            // E follows the two-exam rule with CategoryE/CategoryE2 and PassedBEE/PassedEME. It
            // runs independently of the D block above it.
            if (CategoryPracticeE)
            {
                if (CategoryE && CategoryE2)
                {
                    if (CategoryPDD)
                    {
                        if ((PassedBEE == "сдан") && (PassedEME == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedE = true;
                        }
                        else
                        {
                            IsAdmittedE = false;
                        }
                    }
                    else
                    {
                        if ((PassedBEE == "сдан") && (PassedEME == "сдан"))
                        {
                            IsAdmittedE = true;

                        }
                        else
                        {
                            IsAdmittedE = false;
                        }
                    }
                }
                else
                {
                    if (CategoryE)
                    {

                        if (CategoryPDD)
                        {
                            if ((PassedBEE == "сдан") && (PassedPDD == "сдан"))
                            {
                                IsAdmittedE = true;
                            }
                            else
                            {
                                IsAdmittedE = false;
                            }
                        }
                        else
                        {
                            if (PassedBEE == "сдан")
                            {
                                IsAdmittedE = true;

                            }
                            else
                            {
                                IsAdmittedE = false;
                            }
                        }
                    }
                    else
                    {
                        // With only CategoryE2 set, PassedBEE is never consulted.
                        if (CategoryE2)
                        {
                            if (CategoryPDD)
                            {
                                if ((PassedEME == "сдан") && (PassedPDD == "сдан"))
                                {
                                    IsAdmittedE = true;
                                }
                                else
                                {
                                    IsAdmittedE = false;
                                }
                            }
                            else
                            {
                                if (PassedEME == "сдан")
                                {
                                    IsAdmittedE = true;
                                }
                                else
                                {
                                    IsAdmittedE = false;
                                }
                            }
                        }
                        else
                        {
                            // With no E exam chosen and CategoryPDD clear, IsAdmittedE is set
                            // true.
                            if (CategoryPDD)
                            {
                                if (PassedPDD != "сдан")
                                {
                                    IsAdmittedE = false;
                                }
                                else
                                {
                                    IsAdmittedE = true;
                                }
                            }
                            else
                            {
                                IsAdmittedE = true;
                            }
                        }
                    }
                }
            }

            // F follows the two-exam rule with CategoryF/CategoryF2 and PassedBEF/PassedEMF.
            if (CategoryPracticeF)
            {
                if (CategoryF && CategoryF2)
                {
                    if (CategoryPDD)
                    {
                        if ((PassedBEF == "сдан") && (PassedEMF == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedF = true;
                        }
                        else
                        {
                            IsAdmittedF = false;
                        }
                    }
                    else
                    {
                        if ((PassedBEF == "сдан") && (PassedEMF == "сдан"))
                        {
                            IsAdmittedF = true;

                        }
                        else
                        {
                            IsAdmittedF = false;
                        }
                    }
                }
                else
                {
                    if (CategoryF)
                    {

                        if (CategoryPDD)
                        {
                            if ((PassedBEF == "сдан") && (PassedPDD == "сдан"))
                            {
                                IsAdmittedF = true;
                            }
                            else
                            {
                                IsAdmittedF = false;
                            }
                        }
                        else
                        {
                            if (PassedBEF == "сдан")
                            {
                                IsAdmittedF = true;

                            }
                            else
                            {
                                IsAdmittedF = false;
                            }
                        }
                    }
                    else
                    {
                        if (CategoryF2)
                        {
                            if (CategoryPDD)
                            {
                                // Example: CategoryF clear, CategoryF2 and CategoryPDD set, and
                                // PassedEMF and PassedPDD both "сдан" give IsAdmittedF true.
                                if ((PassedEMF == "сдан") && (PassedPDD == "сдан"))
                                {
                                    IsAdmittedF = true;
                                }
                                else
                                {
                                    IsAdmittedF = false;
                                }
                            }
                            else
                            {
                                if (PassedEMF == "сдан")
                                {
                                    IsAdmittedF = true;
                                }
                                else
                                {
                                    IsAdmittedF = false;
                                }
                            }
                        }
                        else
                        {
                            if (CategoryPDD)
                            {
                                if (PassedPDD != "сдан")
                                {
                                    IsAdmittedF = false;
                                }
                                else
                                {
                                    IsAdmittedF = true;
                                }
                            }
                            else
                            {
                                IsAdmittedF = true;
                            }
                        }
                    }
                }
            }

            // TM closes the method with the single-exam pattern on CategoryTM and PassedBETM.
            if (CategoryPracticeTM)
            {
                if (CategoryTM)
                {
                    if (CategoryPDD)
                    {
                        if ((PassedBETM == "сдан") && (PassedPDD == "сдан"))
                        {
                            IsAdmittedTM = true;
                        }
                        else
                        {
                            IsAdmittedTM = false;
                        }
                    }
                    else
                    {
                        if (PassedBETM == "сдан")
                        {
                            IsAdmittedTM = true;

                        }
                        else
                        {
                            IsAdmittedTM = false;
                        }
                    }
                }
                else
                {
                    if (CategoryPDD)
                    {
                        if (PassedPDD != "сдан")
                        {
                            IsAdmittedTM = false;
                        }
                        else
                        {
                            IsAdmittedTM = true;
                        }
                    }
                    else
                    {
                        IsAdmittedTM = true;
                    }
                }
            }
        }

        /// <summary>
        /// Every category whose IsAdmitted flag is false gets its PassedPract value overwritten
        /// with the literal "не допущен". Admitted categories keep whatever PassedPract value they
        /// had. The flags read here are the ones CheckAdmitted sets, so calling CheckAdmitted first
        /// makes the marks match the current results. CategoryPractice flags are not consulted.
        /// </summary>
        public void PassedPractical()
        {
            if (!IsAdmittedAI)
                PassedPractAI = "не допущен";

            if (!IsAdmittedAII)
                PassedPractAII = "не допущен";

            if (!IsAdmittedAIII)
                PassedPractAIII = "не допущен";

            if (!IsAdmittedAIV)
                PassedPractAIV = "не допущен";

            // Each line touches one IsAdmitted/PassedPract pair, so the order of these checks does
            // not affect the outcome.
            if (!IsAdmittedB)
                PassedPractB = "не допущен";

            if (!IsAdmittedC)
                PassedPractC = "не допущен";

            if (!IsAdmittedD)
                PassedPractD = "не допущен";

            if (!IsAdmittedE)
                PassedPractE = "не допущен";

            if (!IsAdmittedEP)
                PassedPractEP = "не допущен";

            if (!IsAdmittedF)
                PassedPractF = "не допущен";

            if (!IsAdmittedTM)
                PassedPractTM = "не допущен";


        }

        /// <summary>
        /// Looks up the record by ExamineeView.Id through ExamineeDAO and stores it via the private
        /// setter. Without an ExamineeView a message is shown and _examinee stays null. A null from
        /// GetById also leaves it null, so the next read of Examinee tries again.
        /// </summary>
        private void FindExaminee()
        {
            if (ExamineeView != null)
            {
                Examinee = GetDAO<ExamineeDAO>().GetById(ExamineeView.Id);
            }
            else
            {
                _view.ShowMessage("Не выбран экзаменуемый", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Returns whether the caller may go on. The user gets a Yes/No question only when
        /// CategoryPDD is set and the record has non-empty Certificate and DriverLicense values. In
        /// every other case the result is true with no prompt.
        /// </summary>
        bool CheckCertificates()
        {
            if (CategoryPDD)
            {
                // Reading Examinee here may run FindExaminee. If the record is still null, the ?.
                // yields null, IsNullOrEmpty returns true, and the method falls through to true.
                if (!string.IsNullOrEmpty(Examinee?.Certificate) )
                {
                    if (!string.IsNullOrEmpty(Examinee?.DriverLicense) )
                    {
                        var result = _view.ShowMessage(
                            string.Format("У Вас отмечен экзамен \"ПДД\". Продолжить?"),
                            "",
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question);

                        // Only a Yes answer lets the caller continue; No returns false.
                        return result == MessageBoxResult.Yes;
                    }
                }
            }
            // Reached when PDD is not chosen or either value is missing. For example, an empty
            // DriverLicense with a filled Certificate returns true.
            return true;
        }
    }
}
