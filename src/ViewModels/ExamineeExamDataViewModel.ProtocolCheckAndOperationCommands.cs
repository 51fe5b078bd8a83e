/*
 * Checks whether each examinee of the current exam may be admitted, and starts certificate
 * paperwork for the selected record. CheckAllProtocol walks the exam's records, looks up the
 * examinee's certificates, person data and deprivation rows by normalized name and birth date, and
 * writes Allowed and AllowedNote back to each exam record. CreateEPGU creates an EPGU statement,
 * or opens the existing one, and stores its id on every record that shares the examinee's
 * password. The command properties build their MyParentCommand on first read and cache it in a
 * backing field. All of this works through the shared CurrentExam, SelectedItem, DataCollection
 * and _view.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.Core.Data;
using System.Windows;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.DAL.Common;
using System.Linq;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.UI.Stealing.WinForms;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.UI.EPGU.WinForms;
using IS.DaldeNia.UI.AdministrativeViolation.WinForms;
using IS.DaldeNia.UI.Certificate.WinForms;


namespace IS.DaldeNia.UI.Exam.ViewModels
{
  public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO, IExamineeExamDataView>
  {
    #region Commands
    /// <summary>
    /// Built once on first read, then served from _createEPGUCommand, so the same command instance
    /// is returned every time.
    /// </summary>
    private MyParentCommand CreateEPGUCommand
    {
      get
      {
        return _createEPGUCommand ??
               (_createEPGUCommand = new MyParentCommand(MyParentCommandType.Selected, CreateEPGU, true) { Caption = "Создать заявление ЕПГУ" });
      }
    }

    /// <summary>
    /// A list row counts as not admitted when any exam record sharing its password gets Allowed =
    /// false. Each record is saved in its own unit of work. After the loop the progress form is
    /// closed, the collection is reloaded and a summary is shown.
    /// </summary>
    private void CheckAllProtocol()
    {
      var list = new List<ExamineeExamView>();
      var examDataDao = GetDAO<ExamineeExamViewDAO>();
      var examineeExamDao = GetDAO<ExamineeExamDAO>();
      // The empty list created above is replaced by the rows for the current exam and institution.
      list = examDataDao.Get(CurrentExam.Id, CurrentExam.Institution_Id, CurrentExam.Institution_Guid);
      var form = new ProgressBarForm();
      form.Show();
      var i = 1;
      var notAllowedCount = 0;
      foreach (var e in list)
      {
        // One row can expand to several exam records, namely all those with the same password,
        // exam and institution; every one of them is checked and saved.
        var examineeExams = examineeExamDao.GetByPassword(e.ExamineePassword, e.InstitutionExam_Id, e.Institution_Guid);
        form.setFirstLabel("Запись " + i.ToString() + " из " + list.Count.ToString());
        // Integer percentage: with 4 rows, i = 1 gives 25 and i = 4 gives 100. list.Count is never
        // zero here, because the loop only runs on a non-empty list.
        form.setFirstProgressBar((i*100)/list.Count);
        // Reset for each row; any failing exam record under this row clears it.
        var allowed=true;
        foreach (var examineeExam in examineeExams)
        {
          Examinee examinee=null;
          // Institution-side ids are used only when both are present; otherwise the local
          // Examinee_Id is used.
          if (examineeExam.Institution_Guid!=null&&examineeExam.InstitutionExaminee_Id!=null)
            examinee = GetDAO<ExamineeDAO>().GetByInstitutionId(examineeExam.InstitutionExaminee_Id.Value, examineeExam.Institution_Guid.Value);
          else
            examinee = GetDAO<ExamineeDAO>().GetById(examineeExam.Examinee_Id.Value);

          var certificateCategories = "";
          var isDep = false;
          var uow = new UnitOfWork(false);
          // The full name is joined with spaces, then quotes, apostrophes, *, (, ), -, _, # and
          // spaces are stripped and the result is uppercased, matching the SQL REPLACE chain on
          // Fullname. Example: "Ivanov Ivan-Petr" becomes "IVANOVIVANPETR". The second parameter
          // is null, so ISNULL makes the inspectorate filter compare Inspectorate_Id with itself.
          var cert =
            uow.ExecuteQuery<FoundPersonCert>(
              "Select id, Categories, NameNew, BirthDate from (\r\n                            Select id, Categories,UPPER(\r\n                            REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(Fullname,' ',''),'#',''),'_',''),'-',''),')',''),'(',''),'*',''),'\"',''),'''','')) as NameNew,\r\n                            BirthDate\r\n                            from vwRegisterCertificate where Inspectorate_Id=ISNULL({1},Inspectorate_Id)) p\r\n                            where p.NameNew={0}",
                examinee.FirstName==null ? null : (examinee.FirstName + " " + examinee.Name + " " + examinee.LastName).Replace("\"", "").Replace("'", "").Replace("*", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace("_", "").Replace("#", "").Replace(" ", "").ToUpper(),
                null).ToList().Where(x =>
                {
                  // The name is compared again in memory and the birth date is added to it. Only a
                  // certificate whose normalized name and birth date both equal the examinee's
                  // counts toward certificateCategories.
                  if (x.NameNew ==
                      (examinee.FirstName==null ? null : (examinee.FirstName + " " + examinee.Name + " " + examinee.LastName).Replace("\"", "").Replace("'", "").Replace("*", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace("_", "").Replace("#", "").Replace(" ", "").ToUpper()))
                  {
                    return (x.BirthDate == examinee.BirthDate);
                    
                  }
                  return false;

                }).ToList();
          if (cert.Count > 0)
          {
            foreach (var foundPersonCert in cert)
            {
              // Each certificate's Categories value is followed by a comma so that the later check
              // for category+"," finds a category at the end of the list too. "B,C" becomes "B,C,"
              // and contains "C,".
              certificateCategories += foundPersonCert.Categories;
              certificateCategories += ",";
            }
          }
          // Same normalization, this time against Name in vwPersonCommon, to find a matching
          // person record.
          var res = uow.ExecuteQuery<FoundPerson>(
          "Select Id, NameNew, BirthDate from (\r\n                            Select\r\n                            id,UPPER(\r\n                            REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(Name,' ',''),'#',''),'_',''),'-',''),')',''),'(',''),'*',''),'\"',''),'''','')) as NameNew,\r\n                            BirthDate\r\n                            from vwPersonCommon where Inspectorate_Id=ISNULL({1},Inspectorate_Id)) p\r\n                            where p.NameNew={0}",
          examinee.FirstName==null ? null : (examinee.FirstName + " " + examinee.Name + " " + examinee.LastName).Replace("\"", "").Replace("'", "").Replace("*", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace("_", "").Replace("#", "").Replace(" ", "").ToUpper(),
          null);
          var pDao = GetDAO<PersonViewDAO>();
          // Takes the Id of the first person whose normalized name and birth date both match;
          // FirstOrDefault yields null when none does.
          var personId = res.ToList().Where(x =>
          {
            if (x.NameNew ==
                (examinee.FirstName==null ? null : (examinee.FirstName + " " + examinee.Name + " " + examinee.LastName).Replace("\"", "").Replace("'", "").Replace("*", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace("_", "").Replace("#", "").Replace(" ", "").ToUpper()))
            {
              return (x.BirthDate == examinee.BirthDate);
              
            }
            return false;

          }).Select(x => x.Id).FirstOrDefault();

          // IsDeprivation == true treats a null flag as not deprived.
          if (personId != null)
            isDep = pDao.GetById(personId.Value).IsDeprivation == true;
          // A second deprivation source: rows matching surname, first name and middle name
          // case-insensitively and the exact birth date. FirstName is compared to Surname, Name to
          // Firstname and LastName to Middlename. Any row found sets isDep.
          var deps = uow.ExecuteQuery<GibddDeprivation>("Select p.* from GibddDeprivationSet p\r\n                            where UPPER(p.Surname)=UPPER({0}) AND UPPER(p.Firstname)=UPPER({1}) AND UPPER(p.Middlename)=UPPER({2}) AND p.BirthDate={3}", examinee.FirstName, examinee.Name, examinee.LastName, examinee.BirthDate).ToList();
          if (deps != null&&deps.Count>0)
          {
            isDep = true;
          }
          using (var unitOfWork = new UnitOfWork(false))
          {
            var dao1 = new ExamineeExamDAO(unitOfWork);
            // A missing category is filled with the placeholder text "Отсутствуют".
            if (dao1.GetById(examineeExam.Id).Category == null)
              dao1.GetById(examineeExam.Id).Category = "Отсутствуют";
            // Resets the result before the checks, so an earlier run's refusal does not carry over
            // when no problem is found now.
            dao1.GetById(examineeExam.Id).Allowed = true;
            dao1.GetById(examineeExam.Id).AllowedNote = "";
            // The deprivation check runs first; if the certificate check below also fails, its
            // note replaces this one.
            if (isDep)
            {
              allowed = false;
              dao1.GetById(examineeExam.Id).Allowed = false;
              dao1.GetById(examineeExam.Id).AllowedNote = "Есть лишение удостоверения";
            }
            var category = "";
            // Maps TypeExam_Id to a licence category. Several ids share a letter, for example 2,
            // 11 and 20 all give "B". Ids not listed, such as 15, leave category empty.
            switch (examineeExam.TypeExam_Id)
            {

              case 1: category = "AI"; break;
              case 2: category = "B"; break;
              case 3: category = "C"; break;
              case 4: category = "D"; break;
              case 5: category = "E"; break;
              case 6: category = "ПДД"; break;
              case 7: category = "AII"; break;
              case 8: category = "AIII"; break;
              case 9: category = "AIV"; break;
              case 10: category = "F"; break;
              case 11: category = "B"; break;
              case 12: category = "C"; break;
              case 13: category = "D"; break;
              case 14: category = "E"; break;
              case 16: category = "AI"; break;
              case 17: category = "AII"; break;
              case 18: category = "AIII"; break;
              case 19: category = "AIV"; break;
              case 20: category = "B"; break;
              case 21: category = "C"; break;
              case 22: category = "D"; break;
              case 23: category = "E"; break;
              case 24: category = "F"; break;
              case 25: category = "Эл.пр."; break;
              case 26: category = "Эл.пр."; break;
              case 27: category = "ТМ"; break;
              case 28: category = "ТМ"; break;
            }
            // The fallback "*" makes the check below look for "*," in the certificate list.
            if (category == "")
              category = "*";
            // Example: certificates with "B" and "C" give "B,C,"; TypeExam_Id 3 maps to "C", "C,"
            // is found, and the record is refused with the category in the note.
            if (!string.IsNullOrEmpty(certificateCategories) && certificateCategories.Contains(category+","))
            {
              allowed = false;
              dao1.GetById(examineeExam.Id).Allowed = false;
              dao1.GetById(examineeExam.Id).AllowedNote = "Есть действующее удостоверение данной категории (" + category + ")";
            }
            unitOfWork.SaveChanges();

          }
        }
        // Counted once per list row, however many exam records the row expanded to.
        if (!allowed)
        {
          notAllowedCount++;
        }
        i++;
      }
      form.Close();
      // Reloads the rows for the current exam and keeps SelectedItem selected.
      CollectionHelper.Refresh(DataCollection, Client.Get(CurrentExam.Id, CurrentExam.Institution_Id, CurrentExam.Institution_Guid), SelectedItem);
      // Admitted is derived as checked minus refused: 10 checked with 3 refused reports 7
      // admitted.
      _view.ShowMessage(StartMessage + "Проверено " + list.Count.ToString()+ Environment.NewLine + "Допущено "+ (list.Count-notAllowedCount).ToString()+", не допущено "+ notAllowedCount +".", MessageBoxButton.OK, MessageBoxImage.Exclamation);
    }

    // <summary>
    // Создать заявление на выдачу удостоверения в ЕПГУ.
    // </summary>
    public void CreateEPGU()
    {
      // With nothing selected nothing happens. When EPGU_Id is already set, the else branch offers
      // to open that statement instead of creating a new one.
      if (SelectedItem != null)
        if (SelectedItem.EPGU_Id == null)
        {
          // Work stops with a message unless this region option's ValueData is "1".
          var option = GetDAO<RegionOptionDAO>().Get(49);
          if (option.ValueData != "1") {
            _view.ShowMessage("Для вашего региона невозможна работа с ЕПГУ.", MessageBoxButton.OK, MessageBoxImage.Information);
            return;
          }
          // When PassedString contains "Не сдан", the user must confirm; answering No cancels
          // before any form is built.
          if (SelectedItem.PassedString.IndexOf("Не сдан") != -1)
            if (
              _view.ShowMessage("Данный экзамен не был сдан, продолжить создание?", MessageBoxButton.YesNo,
                                MessageBoxImage.Question) == MessageBoxResult.No)
              return;
          // The statement form receives factories for three edit forms it can open from inside.
          var form = new EPGUCertificateIssueStatementEditWinForm(() => new AdministrativeViolationEditWinForm(),
                                                                () => new CommonCertificateIssueEditWinForm(),
                                                                () => new GibddDeprivationEditWinForm());
          List<EPGUServiceType> list = null;
          using (var unitOfWork = new UnitOfWork(false))
          {
            // The unit of work is disposed right after the list is read; list is only used in
            // memory afterwards.
            list = new EPGUServiceTypeDAO(unitOfWork).GetByGroupAndRegion(4, Platform.DAL.Common.Current.RegionCode);
          }
          // Id of the first service type with ServiceCode "CertificateIssueNew"; null when the
          // list has none, which leads to the error message below.
          long? statementType =
            
            (from x in list where x.ServiceCode == "CertificateIssueNew" select (long?)x.Id).FirstOrDefault();
          if (statementType != null)
          {
            var type = SelectedItem.TypeExamNamesString;
            Core.Data.Exam exam = null;
            Examinee examinee = null;
            // Institution-side ids are tried first; when they are absent, the null checks below
            // fall back to the local Exam_Id and Examinee_Id.
            if (SelectedItem.Institution_Guid!=null)
            {
              if (SelectedItem.InstitutionExam_Id!=null)
              {
                exam = GetDAO<ExamDAO>().GetByInstitutionId(SelectedItem.InstitutionExam_Id.Value, SelectedItem.Institution_Guid.Value);
                examinee = GetDAO<ExamineeDAO>().GetByInstitutionId(SelectedItem.InstitutionExaminee_Id.Value, SelectedItem.Institution_Guid.Value);
              }
            }
            if (exam == null)
              exam = GetDAO<ExamDAO>().GetById(SelectedItem.Exam_Id.Value);
            if (examinee == null)
              examinee = GetDAO<ExamineeDAO>().GetById(SelectedItem.Examinee_Id.Value);
            // Opens the form in insert mode, prefilled with the statement type, the exam type
            // names, the exam and the examinee.
            form.Execute(ExecuteType.SimpleIns, null, null, statementType, type, exam, examinee);
            // A nonzero created id means a statement was saved. It is written to every exam record
            // sharing the password, so sibling rows also show as having a statement.
            if (form.GetCreatedId()!=0)
            {
              using (var unitOfWork = new UnitOfWork(false))
              {
                var examineeExams = new ExamineeExamDAO(unitOfWork).GetByPassword(SelectedItem.ExamineePassword, SelectedItem.InstitutionExam_Id, SelectedItem.Institution_Guid);
                foreach (var ee in examineeExams)
                {
                  ee.EPGU_Id = form.GetCreatedId();
                }
                unitOfWork.SaveChanges();
              }
            }
            // Runs whether or not a statement was created.
            RefreshCollection();
          }
          else
          {
            _view.ShowMessage("В справочнике типов заявлений ЕПГУ отсутствует заявление выдачи удостоверения.",
                              MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }
        else
          if (_view.ShowMessage("Уже было создано заявление по данной записи. Хотите открыть его?", MessageBoxButton.YesNo, MessageBoxImage.Question)==MessageBoxResult.Yes)
          {
            // Opens the existing statement, loaded by the stored EPGU_Id, in Change mode.
            var form = new EPGUCertificateIssueStatementEditWinForm(() => new AdministrativeViolationEditWinForm(),
                                                                () => new CommonCertificateIssueEditWinForm(),
                                                                () => new GibddDeprivationEditWinForm());
            var dao = GetDAO<EPGUCertificateIssueStatementDAO>();
            form.Execute(ExecuteType.Change,dao.GetById(SelectedItem.EPGU_Id.Value));
          }
    }
    #endregion

    #region Commands
    /// <summary>
    /// Same cached pattern. It differs from CreateOperationTempCommand only in passing false
    /// instead of true to CreateOperation.
    /// </summary>
    private MyParentCommand CreateOperationCommand
    {
      get
      {
        return _createOperationCommand ??
               (_createOperationCommand = new MyParentCommand(MyParentCommandType.Selected,()=>CreateOperation(false), true) { Caption = "Создать операцию выдачи удостоверения" });
      }
    }
    #endregion

    #region Commands
    /// <summary>
    /// Cached in _createChargeCommand on first read and bound to CreateCharge.
    /// </summary>
    private MyParentCommand CreateChargeCommand
    {
      get
      {
        return _createChargeCommand ??
               (_createChargeCommand = new MyParentCommand(MyParentCommandType.Selected, CreateCharge, true) { Caption = "Создать начисление" });
      }
    }
    #endregion

    #region Commands
    /// <summary>
    /// Cached on first read; bound to UpdateInOperationAndPgu, whose caption concerns updating the
    /// protocol date and number in statements and operations.
    /// </summary>
    private MyParentCommand UpdateInOperationAndPguCommand
    {
      get
      {
        return _updateInOperationAndPguCommand ??
               (_updateInOperationAndPguCommand = new MyParentCommand(MyParentCommandType.Selected, UpdateInOperationAndPgu, true) { Caption = "Обновить дату и номер протокола в заявлениях и операциях" });
      }
    }
    #endregion

    #region Commands
    /// <summary>
    /// Cached on first read and bound to CreateGroupOperation.
    /// </summary>
    private MyParentCommand CreateGroupOperationCommand
    {
      get
      {
        return _createGroupOperationCommand ??
               (_createGroupOperationCommand = new MyParentCommand(MyParentCommandType.Selected, () => CreateGroupOperation(), true) { Caption = "Создать операцию выдачи удостоверения на группу лиц" });
      }
    }
    #endregion

    #region Commands
    private MyParentCommand CreateOperationTempCommand
    {
      get
      {
        // The true argument is the only difference from CreateOperationCommand; the caption names
        // a temporary certificate.
        return _createOperationTempCommand ??
               (_createOperationTempCommand = new MyParentCommand(MyParentCommandType.Selected, () => CreateOperation(true), true) { Caption = "Создать операцию выдачи временного удостоверения" });
      }
    }
    #endregion

    /// <summary>
    /// Opens the view's group certificate form in insert mode for CurrentExam. Its callback ignores
    /// the item and calls OnRefreshParent.
    /// </summary>
    public void CreateGroupOperation()
    {
      _view.CertificateOnGroupEditForm.Execute(ExecuteType.SimpleIns, null, item => OnRefreshParent(),
                                                    19L, CurrentExam);
    }
  }
}
