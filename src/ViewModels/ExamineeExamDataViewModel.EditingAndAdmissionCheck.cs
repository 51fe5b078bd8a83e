/*
 * Part of the examinee exam view model that prints a blank practice form into an Excel template,
 * runs add, edit and delete against the selected record, and checks whether an examinee may be
 * admitted to each exam. The printing and checking methods read SelectedItem and CurrentExam,
 * which must already be set. The admission check loads every exam record that shares the selected
 * item's password, institution exam id and institution guid. For each record it searches
 * certificate, person and deprivation data, writes Allowed and AllowedNote in its own unit of
 * work, and saves. It then reloads DataCollection and shows one summary message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Certificate;
using IS.DaldeNia.Platform.Core.Data.Enum;
using System.Windows;
using IS.DaldeNia.Core.Data.Consts;

using Microsoft.Office.Interop.Excel;
using IS.DaldeNia.Platform.Core.Data;

using System.Windows.Forms;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.UI.Common;
using System.Windows.Threading;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Модель представления для работы с прохождением экзамена
    /// </summary>
    public partial class ExamineeExamDataViewModel 
        : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO, IExamineeExamDataView>
    {
        #region Печать протокола (Tamplet)
        /// <summary>
        /// Печать бланка практического обучения для выбранной записи
        /// </summary>
        private void PrintEmptyPracticeTemplateReport()
        {
            // With no selected record, only a warning is shown and Excel is never opened.
            if (SelectedItem != null)
            {
                Microsoft.Office.Interop.Excel.Application excelApp = null; //создаем временный Excel
                Workbook workbook = null; //создаем временный Excel
                Worksheet worksheet = null; //создаем временный лист Excel для печати
                string fileName = null;
                string title = null;

                // The workbook is opened with ref excelApp, so GetXlc can hand back a different
                // application instance through that variable.
                excelApp = ExcelHelper.OpenWorkbook();
                if (excelApp != null)
                {
                    
                    XlReferenceStyle refStyle = excelApp.ReferenceStyle;
                }
                workbook = ExcelHelper.GetXlc(PrintTypeConsts.PrintEmptyPracticeTemplate, ref excelApp);
                // Only the UFA template type stops early when no workbook is found; the other
                // types go on to GetSheet with whatever workbook was returned.
                if (ClientOptionManager.TemplatesType == Core.Data.Consts.TamplateType.TemplateType.UFA)
                {
                    if (workbook == null)
                    {                        
                        return;
                    }
                }
                // All four values are written to the first sheet of the template.
                worksheet = ExcelHelper.GetSheet(workbook, 1);
                // Each missing part becomes an empty string, so the spaces between parts stay; for
                // example, a record with no Name gives "Kim  Roe" with two spaces.
                string examineeFullName = String.Format("{0} {1} {2}", !string.IsNullOrEmpty(SelectedItem.ExamineeFirstName) ? SelectedItem.ExamineeFirstName : "",
                        !string.IsNullOrEmpty(SelectedItem.ExamineeName) ? SelectedItem.ExamineeName : "",
                        !string.IsNullOrEmpty(SelectedItem.ExamineeLastName) ? SelectedItem.ExamineeLastName : "");
           
                // Surname in full plus initials of Name and LastName; for example, FirstName
                // "Kim", Name "Lee", LastName "Roe" gives "Kim L.R.". A missing part is dropped
                // together with its space or dot.
                string examineeShortFio = string.Format("{0}{1}{2}",
                        !string.IsNullOrEmpty(SelectedItem.ExamineeFirstName) ? SelectedItem.ExamineeFirstName+" " : "",
                        !string.IsNullOrEmpty(SelectedItem.ExamineeName) ? SelectedItem.ExamineeName[0]+"." : "",
                        !string.IsNullOrEmpty(SelectedItem.ExamineeLastName) ? SelectedItem.ExamineeLastName[0] + "." : ""
                    );
                string inspector = "";
                string typeExam = "";

                if (CurrentExam != null && !string.IsNullOrEmpty(CurrentExam.InspectorFIO))
                {
                    // Empty entries are removed, so repeated spaces do not change the part count.
                    string[] fioarr = CurrentExam.InspectorFIO.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Only a three-part name is shortened, for example "Kim Lee Roe" gives "Kim L.
                    // R."; any other count is printed unchanged.
                    if (fioarr.Length == 3)
                    {
                        inspector = string.Format("{0} {1}. {2}.", fioarr[0], fioarr[1][0], fioarr[2][0]);
                    }
                    else
                    {
                        inspector = CurrentExam.InspectorFIO;
                    }
                }
                if (!string.IsNullOrEmpty(SelectedItem.TypeExamNames))
                {
                    // The two long exam-type suffixes are shortened to the abbreviations used in
                    // the category labels of the admission check, (БЭ) and (ЭМ).
                    typeExam = SelectedItem.TypeExamNames.Replace("(Безопасная эксплуатация)", "(БЭ)").Replace("(Эксплуатация машин)", "(ЭМ)");
                }
                // The full name and exam type go to column 8, and the short names of the examinee
                // and inspector go to column 25, on rows 8 and 10.
                ExcelHelper.SetCell(worksheet, 8, 8, examineeFullName);
                ExcelHelper.SetCell(worksheet, 10, 8, typeExam);
                ExcelHelper.SetCell(worksheet, 8, 25, examineeShortFio);
                ExcelHelper.SetCell(worksheet, 10, 25, inspector);
                // fileName and title are still null here, so ReleaseExcel gets no file name or
                // title from this method.
                ExcelHelper.ReleaseExcel(excelApp, workbook, fileName, title);
            }
            else
            {
                _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        #endregion
        /// <summary>
        /// Печать экзаменационной записи
        /// </summary>
        private MyParentCommand PrintExamineeExamCommand
        {
            get
            {
                // The command is built on first access and cached in _printExamineeExamCommand, so
                // later reads return the same instance and its caption.
                return _printExamineeExamCommand ??
                       (_printExamineeExamCommand =  new MyParentCommand(MyParentCommandType.Standard,
                                                              delegate { this.PrintExamineeExam(); }, true)
                                                          {Caption = "Печать экзаменационной записи"});
            }
        }

        /// <summary>
        /// Deactivates every record under the selected item's password and then reloads the list;
        /// SelectedItem must not be null.
        /// </summary>
        protected override void Delete()
        {
            // Records with an institution guid came from an educational institution and cannot be
            // deleted, unless the region code is 50.
            if (SelectedItem.Institution_Guid.HasValue && Current.RegionCode!=50)
                {
                _view.ShowMessage("Нельзя удалять записи, пришедшие из учебного заведения!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return; 
                }

            GetDAO<ExamineeExamDAO>().Deactivate(SelectedItem.ExamineePassword);
            RefreshCollection();
        }

        /// <summary>
        /// Blocks editing only when the region code is 71 and some record with the same password is
        /// still in progress; every other case returns true.
        /// </summary>
        protected override bool CheckCanEdit( Platform.Core.Data.DomainObject operation)
        {

            if (Current.RegionCode == 71)
            {
                // The operation is cast to ExamineeExamView, so callers must pass that type.
                List<ExamineeExam> oldItemList = this.GetDAO<ExamineeExamDAO>().GetByPassword(((ExamineeExamView)operation).ExamineePassword);
                foreach (ExamineeExam oldItem in oldItemList)
                {
                    // All four conditions must hold, so any recorded result or a set EndDate makes
                    // the record editable again.
                    if (oldItem.MarkedForSpending == true && oldItem.Passed == null && oldItem.HandMadePassed == null && oldItem.EndDate == null)        //EndDate не проставлен значит еще в процессе экзамена
                    {
                        _view.ShowMessage("Запрещено редактирование студентов, проходящих экзамен!", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                }
              
            }

            return true;
        }

        protected override void Add()
        {
            // Opens the edit form in New mode; after saving, the form calls RefreshCollectionById
            // to reload the list and select the new item.
            _view.ExamineeExamEditForm.Execute(ExecuteType.New, null, RefreshCollectionById, EditFormProperties);
        }

        protected override void Edit()
        {
          
            // Loads a fresh view object by password, institution exam id and institution guid
            // instead of editing the grid row directly; the current item must not be null.
            var oldItem = this.GetDAO<ExamineeExamViewDAO>().GetByPassword(((ExamineeExamView)DataCollection.CurrentItem).ExamineePassword, ((ExamineeExamView)DataCollection.CurrentItem).InstitutionExam_Id, ((ExamineeExamView)DataCollection.CurrentItem).Institution_Guid);
           
           _view.ExamineeExamEditForm.Execute(ExecuteType.Modify, oldItem, RefreshCollectionById, EditFormProperties);
        }

        protected override void RefreshCollection(ExamineeExamView item)
        {
            if (CurrentExam != null)
            {
                // Reloads the rows of the current exam and then positions on the given item;
                // nothing is reloaded while no exam is chosen.
                CollectionHelper.Refresh(DataCollection, Client.Get(CurrentExam.Id, CurrentExam.Institution_Id, CurrentExam.Institution_Guid), item);
              
            }
        }

        protected override void RefreshCollectionById(DomainObject item)
        {
            // Same reload as RefreshCollection, but it reads CurrentExam without a null check, so
            // an exam must be chosen before the edit form calls back.
            CollectionHelper.Refresh(DataCollection, Client.Get(CurrentExam.Id, CurrentExam.Institution_Id, CurrentExam.Institution_Guid), item);
        }

        /// <summary>
        /// Вызов функции проверки на возможность допуска к экзамену
        /// </summary>
        private void CheckProtocol()
        {
            // The check only runs when the grid has a current item; otherwise the user is told no
            // protocol is selected.
            if (DataCollection.CurrentItem != null)
            {
                // One examinee can have several exam records (one per exam type) under the same
                // password and institution keys, and each is checked separately.
                List<ExamineeExam> examineeExams = this.GetDAO<ExamineeExamDAO>().GetByPassword(SelectedItem.ExamineePassword, SelectedItem.InstitutionExam_Id, SelectedItem.Institution_Guid);
                string allowedItem = "";
                string notAllowedItem = "";
                #region Progress
                
                // The progress form shows a fixed "1 of 1" label at 50 percent and is closed once
                // the loop ends.
                var examCount = 1;
                var cur = 1;
                ProgressBarForm ExamProgress = new ProgressBarForm();
                ExamProgress.Show();
                ExamProgress.setFirstLabel("Запись " + cur.ToString() + " из " + examCount.ToString());
                ExamProgress.setFirstProgressBar(50);
                #endregion
               
                // Each iteration uses its own unit of work for saving, so one record's Allowed and
                // AllowedNote are saved before the next record is handled.
                foreach (ExamineeExam exam in examineeExams)
                {

                    Examinee examinee = null;
                    // Institution-imported examinees are found by institution examinee id and
                    // guid; otherwise by Examinee_Id, which must then have a value.
                    if (exam.Institution_Guid != null && exam.InstitutionExaminee_Id != null)
                    {
                        examinee = this.GetDAO<ExamineeDAO>().GetByInstitutionId(exam.InstitutionExaminee_Id.Value, exam.Institution_Guid.Value);
                    }
                    else
                    {
                        examinee = this.GetDAO<ExamineeDAO>().GetById(exam.Examinee_Id.Value);
                    }
                   
                    var certificateCategories = "";
                    bool isDeprivated = false; 

                      // Builds a comparison key from FirstName, Name and LastName with quotes,
                      // apostrophes, *, (, ), -, _, # and spaces removed, in upper case; for
                      // example, "Kim-Lee O'Roe" becomes "KIMLEEOROE". The key is null when
                      // FirstName is null.
                      string newName = examinee.FirstName == null ? null : (examinee.FirstName + " " + examinee.Name + " " + examinee.LastName).Replace("\"", "").Replace("'", "").Replace("*", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace("_", "").Replace("#", "").Replace(" ", "").ToUpper();

                       UnitOfWork uow = new UnitOfWork(false);
                        // The SQL applies the same REPLACE and UPPER chain to Fullname so that it
                        // matches newName. The null second argument makes ISNULL fall back to the
                        // column itself. Results are then filtered again in memory by key and
                        // exact birth date.
                        var foundCertificates = uow.ExecuteQuery<FoundPersonCert>(@"Select id, Categories, NameNew, BirthDate from (
                                Select id, Categories,UPPER(
                                REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(Fullname,' ',''),'#',''),'_',''),'-',''),')',''),'(',''),'*',''),'""',''),'''','')) as NameNew,
                                BirthDate
                            from vwRegisterCertificate where Inspectorate_Id=ISNULL({1},Inspectorate_Id)) p
                            where p.NameNew={0}", newName, (long?)null).ToList().Where(x => x.NameNew == newName && x.BirthDate == examinee.BirthDate).ToList();

                        // Nothing is appended when no certificate matches, so
                        // certificateCategories stays empty and the category check is skipped.
                        if (foundCertificates.Count > 0)
                        {
                            foreach (var p in foundCertificates)
                            {
                                // Categories of every matching certificate are joined with a
                                // trailing comma, e.g. "B,C" and "D" give "B,C,D,". This lets the
                                // check below look for "category," as a whole entry.
                                certificateCategories += p.Categories;
                                certificateCategories += ",";
                            }
                        }

                    

                        // The same normalisation is used on person names; only the first matching
                        // Id is taken, and it is null when nothing matches.
                        var foundPersonId = uow.ExecuteQuery<FoundPerson>(@"Select Id, NameNew, BirthDate from (
                            Select
                            id,UPPER(
                            REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(Name,' ',''),'#',''),'_',''),'-',''),')',''),'(',''),'*',''),'""',''),'''','')) as NameNew,
                            BirthDate
                            from vwPersonCommon where Inspectorate_Id=ISNULL({1},Inspectorate_Id)) p
                            where p.NameNew={0}", newName, (long?)null).Where(x => x.NameNew == newName && x.BirthDate == examinee.BirthDate).Select(x => x.Id).ToList().FirstOrDefault();
                    // A matching person marks the examinee as deprived only when that person's
                    // IsDeprivation is exactly true.
                    if (foundPersonId!=null)
                        {
                            var r = GetDAO<PersonViewDAO>().GetById(foundPersonId.Value).IsDeprivation;
                            if (r == true)
                            {
                                isDeprivated =true;
                            }
                        }

                        // Matched field by field, not by the normalised key: FirstName against
                        // Surname, Name against Firstname, LastName against Middlename, plus exact
                        // birth date. Any returned row marks the examinee as deprived.
                        var depreviationsPromo = uow.ExecuteQuery<GibddDeprivation>(@"Select p.* from GibddDeprivationSet p
                        where UPPER(p.Surname)=UPPER({0}) AND UPPER(p.Firstname)=UPPER({1}) AND UPPER(p.Middlename)=UPPER({2}) AND p.BirthDate={3}", examinee.FirstName, examinee.Name, examinee.LastName, examinee.BirthDate).ToList();

                        if (depreviationsPromo != null && depreviationsPromo.Count > 0)
                        {
                            isDeprivated = true;
                        }

                      bool allow = true;
                      // Every record is first reset to allowed with an empty note, so a rejection
                      // left by an earlier check is cleared when the reasons no longer apply.
                      using (UnitOfWork _uow = new UnitOfWork(false))
                      {
                      ExamineeExamDAO _dao = new ExamineeExamDAO(_uow);
                      _dao.GetById(exam.Id).Allowed = true;
                      _dao.GetById(exam.Id).AllowedNote = "";
                        // If both a deprivation and a matching certificate are found, the
                        // certificate note set after the first switch replaces this one, while
                        // Allowed stays false.
                        if (isDeprivated)
                        {
                            allow = false;
                            _dao.GetById(exam.Id).Allowed = false;
                            _dao.GetById(exam.Id).AllowedNote = "Есть лишение удостоверения";
                        }
                   

                    #region switch
                   
                            string category = "";

                  
                        // Maps the exam type id to the bare category letter used in certificate
                        // categories; for example, ids 3, 12 and 21 all give "C". Ids outside 1–28
                        // give "*".
                        switch (exam.TypeExam_Id)
                        {
                            case 1: //"AI":
                                category = "AI";
                                break;
                            case 2: //"B":
                                category = "B";
                                break;
                            case 3: //"C":
                                category = "C";
                                break;
                            case 4: //"D":
                                category = "D";
                                break;
                            case 5: //"E":
                                category = "E";
                                break;
                            case 6: //"ПДД":
                                category = "ПДД";
                                break;
                            case 7: //"AII":
                                category = "AII";
                                break;
                            case 8: //"AIII":
                                category = "AIII";
                                break;
                            case 9: //"AIV":
                                category = "AIV";
                                break;
                            case 10: //"F":
                                category = "F";
                                break;
                            case 11: //"B":
                                category = "B";
                                break;
                            case 12: //"C":
                                category = "C";
                                break;
                            case 13: //"D":
                                category = "D";
                                break;
                            case 14: //"E":
                                category = "E";
                                break;
                            case 15: //"F":
                                category = "F";
                                break;

                            //Кандидат в инструкторы
                            case 16: //"AI":
                                category = "AI";
                                break;
                            case 17: //"AII":
                                category = "AII";
                                break;
                            case 18: //"AIII":
                                category = "AIII";
                                break;
                            case 19: //"AIV":
                                category = "AIV";
                                break;
                            case 20: //"B":
                                category = "B";
                                break;
                            case 21: //"C":
                                category = "C";
                                break;
                            case 22: //"D":
                                category = "D";
                                break;
                            case 23: //"E":
                                category = "E";
                                break;
                            case 24: //"F":
                                category = "F";
                                break;
                            case 25: //"Предрейсовый (Теоретический экзамен)":
                                category = "Эл.пр.";
                                break;
                            case 26:
                                category = "Эл.пр.";
                                break;
                            case 27:
                                category = "ТМ";
                                break;
                            case 28:
                                category = "ТМ";
                                break;
                            default:
                                category = "*";
                                break;
                        }

                    // This only works while category still holds the bare category from the first
                    // switch, e.g. "C" for ids 3, 12 and 21. The second switch below overwrites
                    // category, so this check must stay between the two switches.
                    if (!string.IsNullOrEmpty(certificateCategories) && certificateCategories.Contains(category + ","))
                    {
                        allow = false;
                        _dao.GetById(exam.Id).Allowed = false;
                        _dao.GetById(exam.Id).AllowedNote = "Есть действующее удостоверение данной категории (" + category + ")";
                    }

                    // Maps the same id to the label shown in the summary: (БЭ) for ids 2–5 and 10,
                    // (ЭМ) for 11–15, and (Пр) for 16–24, 26 and 28; for example, id 12 becomes
                    // "C(ЭМ)".
                    switch (exam.TypeExam_Id)
                        {
                            case 1: //"AI":
                                category = "AI";
                                break;
                            case 2: //"B":
                                category = "B(БЭ)";
                                break;
                            case 3: //"C":
                                category = "C(БЭ)";
                                break;
                            case 4: //"D":
                                category = "D(БЭ)";
                                break;
                            case 5: //"E":
                                category = "E(БЭ)";
                                break;
                            case 6: //"ПДД":
                                category = "ПДД";
                                break;
                            case 7: //"AII":
                                category = "AII";
                                break;
                            case 8: //"AIII":
                                category = "AIII";
                                break;
                            case 9: //"AIV":
                                category = "AIV";
                                break;
                            case 10: //"F":
                                category = "F(БЭ)";
                                break;
                            case 11: //"B":
                                category = "B(ЭМ)";
                                break;
                            case 12: //"C":
                                category = "C(ЭМ)";
                                break;
                            case 13: //"D":
                                category = "D(ЭМ)";
                                break;
                            case 14: //"E":
                                category = "E(ЭМ)";
                                break;
                            case 15: //"F":
                                category = "F(ЭМ)";
                                break;

                            //Кандидат в инструкторы
                            case 16: //"AI":
                                category = "AI(Пр)";
                                break;
                            case 17: //"AII":
                                category = "AII(Пр)";
                                break;
                            case 18: //"AIII":
                                category = "AIII(Пр)";
                                break;
                            case 19: //"AIV":
                                category = "AIV(Пр)";
                                break;
                            case 20: //"B":
                                category = "B(Пр)";
                                break;
                            case 21: //"C":
                                category = "C(Пр)";
                                break;
                            case 22: //"D":
                                category = "D(Пр)";
                                break;
                            case 23: //"E":
                                category = "E(Пр)";
                                break;
                            case 24: //"F":
                                category = "F(Пр)";
                                break;
                            case 25: //"Предрейсовый (Теоретический экзамен)":
                                category = "Эл.пр.";
                                break;
                            case 26:
                                category = "Эл.пр.(Пр)";
                                break;
                            case 27:
                                category = "ТМ";
                                break;
                            case 28:
                                category = "ТМ(Пр)";
                                break;
                            default:
                                category = "*";
                                break;
                        }
                    #endregion

                    // Saves the Allowed and AllowedNote values written through _dao for this
                    // record only.
                    _uow.SaveChanges();
                    // category now holds the display label, so the lists name the exam variant, not the
                    // bare letter.
                    if (allow)
                    {
                        allowedItem = allowedItem + category + ",";
                    }
                    else
                    {
                        notAllowedItem = notAllowedItem + category + ",";
                    }
                      }

                }

                // After the loop the list is reloaded so the grid shows the saved Allowed values,
                // keeping the selected item.
                ExamProgress.Close();
                if (CurrentExam != null)
                {
                    CollectionHelper.Refresh(DataCollection, Client.Get(CurrentExam.Id, CurrentExam.Institution_Id, CurrentExam.Institution_Guid), SelectedItem);
                }
                // The allowed list is shown only when no record was rejected; in both branches the
                // last character, the trailing comma, is cut off.
                if (notAllowedItem.Length == 0)
                {
                    _view.ShowMessage(StartMessage + "Экзаменуемый по категориям: " + allowedItem.Substring(0, allowedItem.Length - 1) + " допущен.", MessageBoxButton.OK, MessageBoxImage.Warning);

                }
                else
                {
                    // When any record is rejected, only the rejected categories are listed, and
                    // the allowed ones are left out of the message.
                    _view.ShowMessage(StartMessage + "Экзаменуемый по категориям: " + notAllowedItem.Substring(0, notAllowedItem.Length - 1) + " не допущен.", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            }
            else
            {
                _view.ShowMessage("Не выбран протокол для проверки.", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
