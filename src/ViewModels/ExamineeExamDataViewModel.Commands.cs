/*
 * Provides the print handlers for the examinee exam list, one per exam category string, plus
 * lazily built drop-down parent commands wired to some of those handlers. Each handler follows the
 * same path. It checks that a record is selected. It then asks CheckExamineeHasExam whether the
 * selected record's comma-separated TypeExamNames contains its category as a whole token, and only
 * then calls PrintExamSheet with that same string. Any failed check instead shows an exclamation
 * message box through _view. The handlers share only SelectedItem and _view, and each command
 * property owns its own backing field.
 */
using System;
using System.Windows;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamDataViewModel
    {
        /// <summary>
        /// Backing field for PrintExamineeExamEBE; it stays null until the property is first read,
        /// then holds the one instance the property keeps returning.
        /// </summary>
        private MyParentCommand _printExamineeExamEBE;

        /// <summary>
        /// Built lazily: the ?? returns the cached command, and only when the field is null does it
        /// construct a DropDown command with PrintEBE passed as a delegate and caption "E(БЭ)",
        /// storing it so later reads get the same object.
        /// </summary>
        private MyParentCommand PrintExamineeExamEBE
        {
            get
            {
                return _printExamineeExamEBE ?? (_printExamineeExamEBE =
                                                 new MyParentCommand(MyParentCommandType.DropDown, PrintEBE)
                                                     {
                                                         Caption = "E(БЭ)"
                                                     });
            }
        }

        /// <summary>
        /// Cache for PrintExamineeExamFEM, filled on its first read.
        /// </summary>
        private MyParentCommand _printExamineeExamFEM;

        /// <summary>
        /// Same lazy pattern, pairing the caption "F(ЭМ)" with PrintFEM; the caption and the
        /// category string checked inside PrintFEM are separate literals, so changing one leaves
        /// the other untouched.
        /// </summary>
        private MyParentCommand PrintExamineeExamFEM
        {
            get
            {
                return _printExamineeExamFEM ?? (_printExamineeExamFEM =
                                                 new MyParentCommand(MyParentCommandType.DropDown, PrintFEM)
                                                     {
                                                         Caption = "F(ЭМ)"
                                                     });
            }
        }

        /// <summary>
        /// Cache for PrintExamineeExamFBE, filled on its first read.
        /// </summary>
        private MyParentCommand _printExamineeExamFBE;

        /// <summary>
        /// Lazily creates the DropDown command captioned "F(БЭ)" that invokes PrintFBE.
        /// </summary>
        private MyParentCommand PrintExamineeExamFBE
        {
            get
            {
                return _printExamineeExamFBE ?? (_printExamineeExamFBE =
                                                 new MyParentCommand(MyParentCommandType.DropDown, PrintFBE)
                                                     {
                                                         Caption = "F(БЭ)"
                                                     });
            }
        }

        /// <summary>
        /// Cache for PrintExamineeExamTM, filled on its first read.
        /// </summary>
        private MyParentCommand _printExamineeExamTM;

        /// <summary>
        /// Lazily creates the DropDown command captioned "ТМ" that invokes PrintTM.
        /// </summary>
        private MyParentCommand PrintExamineeExamTM
        {
            get
            {
                return _printExamineeExamTM ?? (_printExamineeExamTM =
                                                new MyParentCommand(MyParentCommandType.DropDown, PrintTM)
                                                    {
                                                        Caption = "ТМ"
                                                    });
            }
        }

        /// <summary>
        /// Cache for PrintExamineeExamPDD, filled on its first read.
        /// </summary>
        private MyParentCommand _printExamineeExamPDD;

        /// <summary>
        /// Lazily creates the DropDown command captioned "ПДД" that invokes PrintPDD.
        /// </summary>
        private MyParentCommand PrintExamineeExamPDD
        {
            get
            {
                return _printExamineeExamPDD ?? (_printExamineeExamPDD =
                                                 new MyParentCommand(MyParentCommandType.DropDown, PrintPDD)
                                                     {
                                                         Caption = "ПДД"
                                                     });
            }
        }

        /// <summary>
        /// Prints the sheet for category "AI". SelectedItem is tested for null first because the
        /// check below reads SelectedItem.TypeExamNames, which would throw on a missing selection.
        /// With no selection the user is told no exam record is selected; with a selection lacking
        /// the category, that no exams were held in it.
        /// </summary>
        private void PrintAI()
        {
            if (SelectedItem != null)
            {
                // The category literal appears twice, once for the check and once for
                // PrintExamSheet, and both copies must stay identical or a record could pass the
                // check yet print a different category.
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "AI"))
                PrintExamSheet("AI");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "AII". Matching is on whole trimmed tokens, so a list "AI, AIII" does not
        /// satisfy "AII" even though both contain it as a substring.
        /// </summary>
        private void PrintAII()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "AII"))
                PrintExamSheet("AII");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "AIII"; a record listing "AIII" passes here but not in PrintAI or
        /// PrintAII.
        /// </summary>
        private void PrintAIII()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "AIII"))
                PrintExamSheet("AIII");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "AIV".
        /// </summary>
        private void PrintAIV()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "AIV"))
                PrintExamSheet("AIV");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "Эл.пр."; the periods are part of the token and must appear exactly so in
        /// TypeExamNames.
        /// </summary>
        private void PrintEP()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "Эл.пр."))
                    PrintExamSheet("Эл.пр.");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "B (Эксплуатация машин)". Trim strips only the ends of each token, so the
        /// inner spaces and parentheses must match character for character.
        /// </summary>
        private void PrintBEM()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "B (Эксплуатация машин)"))
                    PrintExamSheet("B (Эксплуатация машин)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "B (Безопасная эксплуатация)"; it differs from PrintBEM only in the
        /// category string.
        /// </summary>
        private void PrintBBE()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "B (Безопасная эксплуатация)"))
                    PrintExamSheet("B (Безопасная эксплуатация)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "C (Эксплуатация машин)".
        /// </summary>
        private void PrintCEM()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "C (Эксплуатация машин)"))
                    PrintExamSheet("C (Эксплуатация машин)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "C (Безопасная эксплуатация)".
        /// </summary>
        private void PrintCBE()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "C (Безопасная эксплуатация)"))
                    PrintExamSheet("C (Безопасная эксплуатация)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "D (Эксплуатация машин)".
        /// </summary>
        private void PrintDEM()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "D (Эксплуатация машин)"))
                    PrintExamSheet("D (Эксплуатация машин)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "D (Безопасная эксплуатация)".
        /// </summary>
        private void PrintDBE()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "D (Безопасная эксплуатация)"))
                    PrintExamSheet("D (Безопасная эксплуатация)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "E (Эксплуатация машин)".
        /// </summary>
        private void PrintEEM()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "E (Эксплуатация машин)"))
                    PrintExamSheet("E (Эксплуатация машин)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Same flow for "E (Безопасная эксплуатация)"; this is the handler invoked by the
        /// PrintExamineeExamEBE command.
        /// </summary>
        private void PrintEBE()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "E (Безопасная эксплуатация)"))
                    PrintExamSheet("E (Безопасная эксплуатация)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "F (Эксплуатация машин)"; invoked by the PrintExamineeExamFEM command.
        /// </summary>
        private void PrintFEM()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "F (Эксплуатация машин)"))
                    PrintExamSheet("F (Эксплуатация машин)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Same flow for "F (Безопасная эксплуатация)"; invoked by the PrintExamineeExamFBE
        /// command.
        /// </summary>
        private void PrintFBE()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "F (Безопасная эксплуатация)"))
                    PrintExamSheet("F (Безопасная эксплуатация)");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "ТМ"; invoked by the PrintExamineeExamTM command.
        /// </summary>
        private void PrintTM()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "ТМ"))
                    PrintExamSheet("ТМ");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// Same flow for "ПДД"; invoked by the PrintExamineeExamPDD command.
        /// </summary>
        private void PrintPDD()
        {
            if (SelectedItem != null)
            {
                if (CheckExamineeHasExam(SelectedItem.TypeExamNames, "ПДД"))
                    PrintExamSheet("ПДД");
                else _view.ShowMessage("По данной категории экзаменов не проводилось", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
            }
            else _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK,
                                          MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Returns true when category equals one comma-separated, trimmed entry of the selected
        /// record's exam list. Example: with "AI, ПДД" and category "ПДД", the split gives "AI" and
        /// " ПДД"; the second trims to "ПДД" and matches, so it returns true. A category containing
        /// a comma can never match, because no split piece contains one.
        /// </summary>
        private bool CheckExamineeHasExam(string names, string category)
        {
            // A null or empty list means the examinee has no exams, so it falls through to false
            // without splitting.
            if (!string.IsNullOrEmpty(names))
            {
                // The split reads SelectedItem.TypeExamNames, which every caller also passes as
                // names, so the emptiness test and the split see the same string. SelectedItem
                // must be non-null here; every caller checks this before calling.
                string[] splitNames = SelectedItem.TypeExamNames.Split(',');
                foreach (string name in splitNames)
                {
                    // Trim removes spaces around commas. The == comparison is ordinal and
                    // case-sensitive, so "ai" does not match "AI". Empty pieces from input like
                    // "AI,,ТМ" trim to "" and never match.
                    if (name.Trim() == category)
                    {
                        // Stops at the first match, so a category listed more than once still
                        // yields a single true.
                        return true;
                    }
                }
            }
            // Reached when the list is null or empty or when no token matches; callers then show
            // the no-exams warning instead of printing.
            return false;
        }
    }
}
