/*
 * Exposes a set of exam-category check boxes (the theory categories E, E2, F, F2 and PDD, and
 * eleven practice categories) as bindable booleans, plus twelve nullable "allowed" flags for the
 * same editor. Each boolean setter stores the new value first, then reacts only when the model is
 * initialized and the value really changed. It reacts by sending the complete 28-flag selection to
 * the view through SetCategoryTable. When warnings are enabled and the box was just checked, it
 * may also show a tooltip built from ExamineeLastExamSostString and a message box with text from
 * GetWarningMessage. Every setter in the file ends by raising property-changed notification
 * through the base class, whether or not anything else ran.
 */
namespace IS.DaldeNia.UI.Exam.ViewModels
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.DAL.Certificate;
    using IS.DaldeNia.DAL.Exam;
    using IS.DaldeNia.UI.Common.ViewModels;
    using IS.DaldeNia.UI.Exam.Views;
    using System;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;

    public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView>
    {
        /// <summary>
        /// Flag for theory category E, checked against the marker "E(БЭ)". The setter shows the
        /// pattern that every category setter below repeats: assign, compare with the previous
        /// value, refresh the view's category table, show an optional tooltip when ResaleBEE is
        /// set, show an optional warning message, then notify. Only the Resale property, the marker
        /// searched for, the tooltip number and the label passed to GetWarningMessage differ
        /// between the setters.
        /// </summary>
        public bool CategoryE
        {
            get
            {
                return this._categoryE;
            }
            set
            {
                // The old value is captured before the field is overwritten so the change test
                // below can compare against it.
                bool categoryE = this._categoryE;
                // The field is written before SetCategoryTable runs, because the table call reads
                // this.CategoryE back through the getter. Reversing these steps would send the
                // view the old state.
                this._categoryE = value;
                // Two guards apply here. While _initialized is false, for example during loading,
                // no view work or dialogs happen. Reassigning the same value skips the side
                // effects but still reaches the notification at the end.
                if (this._initialized && (categoryE != value))
                {
                    // Passes all 28 category flags in a fixed order: seventeen theory flags (AI
                    // through PDD), then eleven practice flags ending with TM. The view always
                    // receives the whole selection rather than just the flag that changed. Any new
                    // category would have to be added to this call in every setter.
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The conditions are joined with && so they short-circuit from left to right.
                    // A null or empty status string stops the check before IndexOf runs. ResaleBEE
                    // must equal "Повторно" exactly, and a null ResaleBEE simply compares false.
                    // The tooltip is considered only when the box is being checked, not cleared.
                    if ((this._showWarningMessages && ((this.ResaleBEE == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("E(БЭ) - не сдан") != -1))
                    {
                        // The tooltip text is "Не сдан в " followed by everything before the first
                        // ", " in the status string, whichever marker follows it. For example, the
                        // status "X, E(БЭ) - не сдан" gives "Не сдан в X". This relies on ", "
                        // being present. The numeric argument is specific to this property and is
                        // passed through unchanged.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 5L);
                    }
                    // This check does not depend on the tooltip branch above, so checking the box
                    // can produce both a tooltip and a message box. Unchecking never produces
                    // either.
                    if (this._showWarningMessages && value)
                    {
                        // The label passed to GetWarningMessage is a human-readable category name,
                        // not the marker used in the status search.
                        string warningMessage = this.GetWarningMessage("E (Безопасная эксплуатация)");
                        // A null or empty result means there is nothing to warn about, so no
                        // dialog is shown.
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Runs on every assignment, including unchanged values and assignments made before
                // initialization, so bindings are always told about the property.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryE));
            }
        }

        /// <summary>
        /// Theory category E2. It follows the same steps as CategoryE but reads ResaleEME and
        /// searches for the marker "E(ЭМ) - не сдан".
        /// </summary>
        public bool CategoryE2
        {
            get
            {
                return this._categoryE2;
            }
            set
            {
                // The previous value is kept only for the change test on the next line.
                bool categoryE2 = this._categoryE2;
                this._categoryE2 = value;
                // Both conditions must hold, because side effects are meant only for real
                // user-visible changes after initialization.
                if (this._initialized && (categoryE2 != value))
                {
                    // The same full 28-argument refresh, now carrying the updated CategoryE2.
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The marker differs from CategoryE's only in the bracketed part, so each of
                    // the two flags reacts only to its own failed entry in the status string.
                    if ((this._showWarningMessages && ((this.ResaleEME == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("E(ЭМ) - не сдан") != -1))
                    {
                        // Same prefix extraction as in CategoryE: the text before the first ", "
                        // follows "Не сдан в ". Only the tooltip number differs.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 14L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Requests the warning text for the label "E (Эксплуатация машин)"; an
                        // empty answer suppresses the dialog.
                        string warningMessage = this.GetWarningMessage("E (Эксплуатация машин)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Notification is raised unconditionally, matching the other setters.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryE2));
            }
        }

        /// <summary>
        /// Theory category F. It pairs ResaleBEF with the marker "F(БЭ) - не сдан" and otherwise
        /// repeats the CategoryE sequence.
        /// </summary>
        public bool CategoryF
        {
            get
            {
                return this._categoryF;
            }
            set
            {
                bool categoryF = this._categoryF;
                // The assignment happens before the refresh so the table call sees the new F
                // value.
                this._categoryF = value;
                // An unchanged assignment or one made before _initialized is set skips the table
                // refresh, the tooltip and the message box.
                if (this._initialized && (categoryF != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The tooltip needs five things: warnings enabled, ResaleBEF equal to
                    // "Повторно", the box being checked, a non-empty status string, and the F(БЭ)
                    // marker found in it.
                    if ((this._showWarningMessages && ((this.ResaleBEF == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("F(БЭ) - не сдан") != -1))
                    {
                        // Builds the tooltip from the status prefix before the first ", ", as in
                        // CategoryE.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 10L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // The warning label for this flag is "F (Безопасная эксплуатация)".
                        string warningMessage = this.GetWarningMessage("F (Безопасная эксплуатация)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Raised on every set, whatever the branches above did.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryF));
            }
        }

        /// <summary>
        /// Theory category F2. It uses ResaleEMF and the marker "F(ЭМ) - не сдан" in the shared
        /// setter pattern.
        /// </summary>
        public bool CategoryF2
        {
            get
            {
                return this._categoryF2;
            }
            set
            {
                // The local holds the previous _categoryF2 value.
                bool categoryF2 = this._categoryF2;
                // The stored value is already the new one when SetCategoryTable reads CategoryF2
                // back.
                this._categoryF2 = value;
                // Repeated assignments of the same value produce no table refresh and no dialogs.
                if (this._initialized && (categoryF2 != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // Fully short-circuited, so ExamineeLastExamSostString is searched only when
                    // it has content and every earlier condition is true.
                    if ((this._showWarningMessages && ((this.ResaleEMF == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("F(ЭМ) - не сдан") != -1))
                    {
                        // Shows "Не сдан в " plus the status text before the first ", ", with this
                        // property's own tooltip number.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 15L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Asks for the warning text for "F (Эксплуатация машин)" and shows a
                        // dialog only if something comes back.
                        string warningMessage = this.GetWarningMessage("F (Эксплуатация машин)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Bindings are notified even when nothing else happened in this setter.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryF2));
            }
        }

        /// <summary>
        /// The PDD flag is passed to the table as the seventeenth argument, the last of the theory
        /// flags. It uses ResalePDD and the marker "ПДД - не сдан".
        /// </summary>
        public bool CategoryPDD
        {
            get
            {
                return this._categoryPDD;
            }
            set
            {
                bool categoryPDD = this._categoryPDD;
                // Written first so that this.CategoryPDD in the refresh call returns the new
                // value.
                this._categoryPDD = value;
                // Guards the side effects exactly as in the other category setters.
                if (this._initialized && (categoryPDD != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // Unlike the other markers, this one has no bracketed suffix; it is the plain
                    // text "ПДД - не сдан".
                    if ((this._showWarningMessages && ((this.ResalePDD == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("ПДД - не сдан") != -1))
                    {
                        // Same prefix-before-", " extraction as the other setters, with a tooltip
                        // number of its own.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 6L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Here the warning label is the same short text, "ПДД", as the start of
                        // the status marker.
                        string warningMessage = this.GetWarningMessage("ПДД");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Notification always follows, as in the other setters.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPDD));
            }
        }

        /// <summary>
        /// Practice category AI, the first of the eleven practice flags in the table call. It
        /// combines ResalePractAI with the marker "AI(Пр) - не сдан".
        /// </summary>
        public bool CategoryPracticeAI
        {
            get
            {
                return this._categoryPracticeAI;
            }
            set
            {
                bool categoryPracticeAI = this._categoryPracticeAI;
                // The new value is stored before the refresh so the eighteenth argument reflects
                // it.
                this._categoryPracticeAI = value;
                // During initialization or on a repeated value, only the notification at the end
                // runs.
                if (this._initialized && (categoryPracticeAI != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The marker includes the "(Пр)" suffix, so a status entry for theory AI would
                    // not match this practice flag.
                    if ((this._showWarningMessages && ((this.ResalePractAI == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("AI(Пр) - не сдан") != -1))
                    {
                        // The tooltip text comes from the status prefix, as in the other setters.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 16L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // For practice flags, the warning label is exactly the marker prefix, here
                        // "AI(Пр)".
                        string warningMessage = this.GetWarningMessage("AI(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Raised unconditionally.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeAI));
            }
        }

        /// <summary>
        /// Practice category AII. It is checked against ResalePractAII and the marker "AII(Пр) - не
        /// сдан".
        /// </summary>
        public bool CategoryPracticeAII
        {
            get
            {
                return this._categoryPracticeAII;
            }
            set
            {
                bool categoryPracticeAII = this._categoryPracticeAII;
                // Store first, then refresh, so the view sees the change.
                this._categoryPracticeAII = value;
                // The change test prevents dialogs from repeating when the same value is assigned
                // again.
                if (this._initialized && (categoryPracticeAII != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The tooltip is considered only when the flag turns on and the status text
                    // contains the AII practice marker.
                    if ((this._showWarningMessages && ((this.ResalePractAII == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("AII(Пр) - не сдан") != -1))
                    {
                        // Shows the text before the first ", " of the status string after "Не сдан
                        // в ".
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 17L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Requests the warning for "AII(Пр)"; a null or empty result shows
                        // nothing.
                        string warningMessage = this.GetWarningMessage("AII(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Notification closes the setter as usual.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeAII));
            }
        }

        /// <summary>
        /// Practice category AIII. It uses ResalePractAIII and the marker "AIII(Пр) - не сдан".
        /// </summary>
        public bool CategoryPracticeAIII
        {
            get
            {
                return this._categoryPracticeAIII;
            }
            set
            {
                bool categoryPracticeAIII = this._categoryPracticeAIII;
                // The field is updated ahead of SetCategoryTable so the table call reads the new
                // value.
                this._categoryPracticeAIII = value;
                // Side effects run only after initialization and only when the value actually
                // flipped.
                if (this._initialized && (categoryPracticeAIII != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // All five conditions must be true for the tooltip to be considered.
                    if ((this._showWarningMessages && ((this.ResalePractAIII == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("AIII(Пр) - не сдан") != -1))
                    {
                        // Same prefix extraction and "Не сдан в " text as in the other setters.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 18L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // The warning label is "AIII(Пр)".
                        string warningMessage = this.GetWarningMessage("AIII(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Raised whether or not the value changed.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeAIII));
            }
        }

        /// <summary>
        /// Practice category AIV, which follows the same setter pattern with ResalePractAIV and the
        /// marker "AIV(Пр) - не сдан".
        /// </summary>
        public bool CategoryPracticeAIV
        {
            get
            {
                return this._categoryPracticeAIV;
            }
            set
            {
                bool categoryPracticeAIV = this._categoryPracticeAIV;
                // Assigned before the refresh call reads it back.
                this._categoryPracticeAIV = value;
                // No view calls are made before _initialized is true.
                if (this._initialized && (categoryPracticeAIV != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // Short-circuit order keeps IndexOf from running on an empty status string.
                    if ((this._showWarningMessages && ((this.ResalePractAIV == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("AIV(Пр) - не сдан") != -1))
                    {
                        // The tooltip uses the status prefix before the first ", ".
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 19L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Asks GetWarningMessage about "AIV(Пр)".
                        string warningMessage = this.GetWarningMessage("AIV(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Always notifies.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeAIV));
            }
        }

        /// <summary>
        /// Practice flag for the category labelled "Эл.пр.(Пр)", exposed under the name EP. It uses
        /// ResalePractEP and takes the fifth position among the practice arguments.
        /// </summary>
        public bool CategoryPracticeEP
        {
            get
            {
                return this._categoryPracticeEP;
            }
            set
            {
                bool categoryPracticeEP = this._categoryPracticeEP;
                // Updated before the table refresh so the view receives the current state.
                this._categoryPracticeEP = value;
                // Guards against side effects during initialization and on unchanged values.
                if (this._initialized && (categoryPracticeEP != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The searched marker is "Эл.пр.(Пр) - не сдан", which is a different spelling
                    // from the property name's EP.
                    if ((this._showWarningMessages && ((this.ResalePractEP == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("Эл.пр.(Пр) - не сдан") != -1))
                    {
                        // Builds the tooltip from the text before the first ", ", like the other
                        // setters.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 26L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // The label "Эл.пр.(Пр)" matches the marker prefix.
                        string warningMessage = this.GetWarningMessage("Эл.пр.(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Notification is unconditional.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeEP));
            }
        }
        
        /// <summary>
        /// Practice category TM, passed as the last of the 28 table arguments. It uses
        /// ResalePractTM and the marker "ТМ(Пр) - не сдан".
        /// </summary>
        public bool CategoryPracticeTM
        {
            get
            {
                return this._categoryPracticeTM;
            }
            set
            {
                bool categoryPracticeTM = this._categoryPracticeTM;
                // Stored before the refresh so the final argument reflects the change.
                this._categoryPracticeTM = value;
                // Unchanged or pre-initialization assignments skip the table refresh and the
                // dialogs.
                if (this._initialized && (categoryPracticeTM != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The marker begins with the Cyrillic letters "ТМ", so the search matches only
                    // a status string written with those same letters.
                    if ((this._showWarningMessages && ((this.ResalePractTM == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("ТМ(Пр) - не сдан") != -1))
                    {
                        // The tooltip text comes from the status prefix, with this setter's own
                        // number.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 28L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Asks for the warning text for "ТМ(Пр)".
                        string warningMessage = this.GetWarningMessage("ТМ(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Bindings are notified on every set.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeTM));
            }
        }

        /// <summary>
        /// Practice category B. It uses ResalePractB and the marker "B(Пр) - не сдан"; the table
        /// call has no practice counterpart for B2.
        /// </summary>
        public bool CategoryPracticeB
        {
            get
            {
                return this._categoryPracticeB;
            }
            set
            {
                bool categoryPracticeB = this._categoryPracticeB;
                // Written before SetCategoryTable reads it back.
                this._categoryPracticeB = value;
                // A real change after initialization is required for the refresh and dialogs.
                if (this._initialized && (categoryPracticeB != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The tooltip is checked only when the flag is switched on and a non-empty
                    // status string contains the B practice marker.
                    if ((this._showWarningMessages && ((this.ResalePractB == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("B(Пр) - не сдан") != -1))
                    {
                        // Prefix extraction as in the other setters.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 20L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // The warning label is "B(Пр)".
                        string warningMessage = this.GetWarningMessage("B(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Always raised.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeB));
            }
        }

        /// <summary>
        /// Practice category C. It follows the pattern with ResalePractC and the marker "C(Пр) - не
        /// сдан".
        /// </summary>
        public bool CategoryPracticeC
        {
            get
            {
                return this._categoryPracticeC;
            }
            set
            {
                bool categoryPracticeC = this._categoryPracticeC;
                // The assignment comes before the refresh.
                this._categoryPracticeC = value;
                // Skips the side effects when nothing changed or the model is not yet initialized.
                if (this._initialized && (categoryPracticeC != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // Each condition short-circuits the rest, so the status string is searched
                    // last.
                    if ((this._showWarningMessages && ((this.ResalePractC == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("C(Пр) - не сдан") != -1))
                    {
                        // Shows "Не сдан в " plus the status text before the first ", ".
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 21L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Requests the warning for "C(Пр)".
                        string warningMessage = this.GetWarningMessage("C(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Notifies regardless of the branches above.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeC));
            }
        }

        /// <summary>
        /// Practice category D. It uses ResalePractD and the marker "D(Пр) - не сдан".
        /// </summary>
        public bool CategoryPracticeD
        {
            get
            {
                return this._categoryPracticeD;
            }
            set
            {
                bool categoryPracticeD = this._categoryPracticeD;
                // Stored first so SetCategoryTable sees it.
                this._categoryPracticeD = value;
                // The same initialization and change guard as in the other setters.
                if (this._initialized && (categoryPracticeD != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The tooltip depends on ResalePractD being exactly "Повторно".
                    if ((this._showWarningMessages && ((this.ResalePractD == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("D(Пр) - не сдан") != -1))
                    {
                        // Uses the prefix of the status string before the first ", ".
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 22L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // The warning label is "D(Пр)".
                        string warningMessage = this.GetWarningMessage("D(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Raised on every assignment.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeD));
            }
        }

        /// <summary>
        /// Practice category E. It is separate from the theory flags CategoryE and CategoryE2 and
        /// has its own ResalePractE and marker "E(Пр) - не сдан".
        /// </summary>
        public bool CategoryPracticeE
        {
            get
            {
                return this._categoryPracticeE;
            }
            set
            {
                bool categoryPracticeE = this._categoryPracticeE;
                // Updated before the refresh so the view gets the new state.
                this._categoryPracticeE = value;
                // Side effects need both initialization and a real change.
                if (this._initialized && (categoryPracticeE != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The "(Пр)" suffix keeps this search apart from the E(БЭ) and E(ЭМ) markers
                    // used by the theory E flags.
                    if ((this._showWarningMessages && ((this.ResalePractE == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("E(Пр) - не сдан") != -1))
                    {
                        // Builds the tooltip from the status prefix.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 23L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // Asks for the warning text for "E(Пр)".
                        string warningMessage = this.GetWarningMessage("E(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Notification always follows.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeE));
            }
        }

        /// <summary>
        /// Practice category F. It pairs ResalePractF with the marker "F(Пр) - не сдан", separate
        /// from the theory F and F2 flags.
        /// </summary>
        public bool CategoryPracticeF
        {
            get
            {
                return this._categoryPracticeF;
            }
            set
            {
                bool categoryPracticeF = this._categoryPracticeF;
                // Assigned before SetCategoryTable reads the flags back.
                this._categoryPracticeF = value;
                // No refresh or dialogs for unchanged values or before initialization.
                if (this._initialized && (categoryPracticeF != value))
                {
                    this._view.SetCategoryTable(this.CategoryAI, this.CategoryAII, this.CategoryAIII, this.CategoryAIV, this.CategoryEP, this.CategoryB, this.CategoryB2, this.CategoryC, this.CategoryC2, this.CategoryD, this.CategoryD2, this.CategoryE, this.CategoryE2, this.CategoryF, this.CategoryF2, this.CategoryTM, this.CategoryPDD, this.CategoryPracticeAI, this.CategoryPracticeAII, this.CategoryPracticeAIII, this.CategoryPracticeAIV, this.CategoryPracticeEP, this.CategoryPracticeB, this.CategoryPracticeC, this.CategoryPracticeD, this.CategoryPracticeE, this.CategoryPracticeF, this.CategoryPracticeTM);
                    // The tooltip requires the F practice marker and a "Повторно" value in
                    // ResalePractF.
                    if ((this._showWarningMessages && ((this.ResalePractF == "Повторно") && (value && !string.IsNullOrEmpty(this.ExamineeLastExamSostString)))) && (this.ExamineeLastExamSostString.IndexOf("F(Пр) - не сдан") != -1))
                    {
                        // Same prefix extraction as the other setters.
                        this._view.ShowResaleToolTip("Не сдан в " + this.ExamineeLastExamSostString.Substring(0, this.ExamineeLastExamSostString.IndexOf(", ")), 24L);
                    }
                    if (this._showWarningMessages && value)
                    {
                        // The warning label is "F(Пр)".
                        string warningMessage = this.GetWarningMessage("F(Пр)");
                        if (!string.IsNullOrEmpty(warningMessage))
                        {
                            ((IView) this._view).ShowMessage(warningMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Raised unconditionally.
                base.OnPropertyChanged<bool>((Expression<Func<bool>>) (() => this.CategoryPracticeF));
            }
        }

        /// <summary>
        /// The Allowed properties are nullable, so null is a third state alongside true and false.
        /// Their setters do no change check, make no view call and show no dialog: they store the
        /// value and notify every time, even when it is unchanged.
        /// </summary>
        public bool? AllowedPDD
        {
            get
            {
                return this._allowedPDD;
            }
            set
            {
                // No comparison with the old value is made, so assigning the same value still
                // raises notification.
                this._allowedPDD = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedPDD));
            }
        }

        /// <summary>
        /// Nullable allowed flag for AI. It stores the value and notifies, the same as AllowedPDD.
        /// </summary>
        public bool? AllowedAI
        {
            get
            {
                return this._allowedAI;
            }
            set
            {
                this._allowedAI = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedAI));
            }
        }

        /// <summary>
        /// Nullable allowed flag for AII. Setting it does not change CategoryAII or refresh the
        /// category table.
        /// </summary>
        public bool? AllowedAII
        {
            get
            {
                return this._allowedAII;
            }
            set
            {
                this._allowedAII = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedAII));
            }
        }

        /// <summary>
        /// Nullable allowed flag for AIII, with plain store-and-notify behaviour.
        /// </summary>
        public bool? AllowedAIII
        {
            get
            {
                return this._allowedAIII;
            }
            set
            {
                this._allowedAIII = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedAIII));
            }
        }

        /// <summary>
        /// Nullable allowed flag for AIV. Null is stored as given.
        /// </summary>
        public bool? AllowedAIV
        {
            get
            {
                return this._allowedAIV;
            }
            set
            {
                this._allowedAIV = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedAIV));
            }
        }

        /// <summary>
        /// Nullable allowed flag for EP. It has no link to CategoryPracticeEP or its warning logic.
        /// </summary>
        public bool? AllowedEP
        {
            get
            {
                return this._allowedEP;
            }
            set
            {
                this._allowedEP = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedEP));
            }
        }

        /// <summary>
        /// Nullable allowed flag for TM, using the same store-and-notify setter.
        /// </summary>
        public bool? AllowedTM
        {
            get
            {
                return this._allowedTM;
            }
            set
            {
                this._allowedTM = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedTM));
            }
        }

        /// <summary>
        /// Nullable allowed flag for B. No B2 counterpart is declared among these flags.
        /// </summary>
        public bool? AllowedB
        {
            get
            {
                return this._allowedB;
            }
            set
            {
                this._allowedB = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedB));
            }
        }

        /// <summary>
        /// Nullable allowed flag for C, with no view update on change.
        /// </summary>
        public bool? AllowedC
        {
            get
            {
                return this._allowedC;
            }
            set
            {
                this._allowedC = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedC));
            }
        }

        /// <summary>
        /// Nullable allowed flag for D, with plain store-and-notify behaviour.
        /// </summary>
        public bool? AllowedD
        {
            get
            {
                return this._allowedD;
            }
            set
            {
                this._allowedD = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedD));
            }
        }

        /// <summary>
        /// Nullable allowed flag for E. It is a single flag, while the category side has separate
        /// E, E2 and practice E properties.
        /// </summary>
        public bool? AllowedE
        {
            get
            {
                return this._allowedE;
            }
            set
            {
                this._allowedE = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedE));
            }
        }

        /// <summary>
        /// Nullable allowed flag for F. It is a single flag, while the category side has separate
        /// F, F2 and practice F properties.
        /// </summary>
        public bool? AllowedF
        {
            get
            {
                return this._allowedF;
            }
            set
            {
                this._allowedF = value;
                base.OnPropertyChanged<bool?>((Expression<Func<bool?>>) (() => this.AllowedF));
            }
        }
    }
}
