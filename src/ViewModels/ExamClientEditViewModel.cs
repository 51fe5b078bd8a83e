/*
 * An editor for a single exam client record. When a new record is created, the constructor fills
 * in defaults: a generated password, today's date as the start date, zero users and active status.
 * For region code 71 it also proposes a login of the form "Inspection" plus the next free number.
 * Saving first checks the full name and the login, then stores the record. After an insert it
 * creates the default roles for the new record.
 */
using Enums=IS.DaldeNia.Platform.Core.Data.Enum;
using System;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using System.Windows;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class ExamClientEditViewModel :
        AbstractEditViewModel<Exam_ExamClient, Exam_ExamClientDAO, IEditView>
    {
        public ExamClientEditViewModel(Enums.ExecuteType executeType, Exam_ExamClient item, IEditView view)
            : base(executeType, item, view)
        {
            if (executeType == Enums.ExecuteType.Insert)
            {
                // The password comes from the examinee editor's generator, using a Random seeded
                // by that class's CreateRandomSeed.
                var password = ExamineeEditViewModel.GeneratePassword(new Random(ExamineeEditViewModel.CreateRandomSeed()), true);

                Model.BeginDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                Model.UsersCount = 0;
                Model.IsActive = true;
                Model.Password = password;

                // The login is proposed by taking the largest number at the end of any existing
                // client name and adding one. For example, the names "Inspection7", "12" and
                // "Admin" give the endings 7, 12 and none, so the new login is "Inspection13". If
                // no name ends in digits, the login is "Inspection1".
                if (Current.RegionCode == 71)
                {
                    var examClients = GetDAO<Exam_ExamClientDAO>().GetAll();
                    var maxLoginNumber = 0;
                    foreach (var examClient in examClients)
                    {
                        var ending = "";
                        var name = examClient.Name;
                        int wholeNameNumber;

                        // A name that is wholly a number is used as is. Otherwise digits are
                        // stripped from the end one at a time, and the stripped digits are
                        // collected in order in ending.
                        if (!int.TryParse(name, out wholeNameNumber))
                        {
                            int temp;
                            while (name.Length > 0 && int.TryParse(name.Substring(name.Length - 1, 1), out temp))
                            {
                                ending = name.Substring(name.Length - 1, 1) + ending;
                                name = name.Substring(0, name.Length - 1);
                            }
                        }
                        else
                        {
                            ending = wholeNameNumber.ToString();
                        }

                        int num;
                        // The ending is ignored if it is empty, if it is too long to fit in an
                        // int, or if it is not above the current maximum. A negative whole-name
                        // number is therefore ignored too.
                        if (ending != "" && int.TryParse(ending, out num) && num > maxLoginNumber)
                        {
                            maxLoginNumber = num;
                        }
                    }

                    maxLoginNumber++;
                    Model.Name = "Inspection" + maxLoginNumber.ToString();
                }
            }
        }

        protected override bool IsValidate()
        {
            // The full name is checked first, so at most one warning is shown per attempt.
            if (string.IsNullOrEmpty(Model.FullName))
            {
                MdiManager.ShowMessage(
                    string.Format("Не заполнено название"),
                    "Внимание!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // The current Id is passed along with the login, so the record being edited can be
            // told apart from other records that use the same login.
            if (!GetDAO<Exam_ExamClientDAO>().IsNameAllowed(Model.Id, Model.Name))
            {
                MdiManager.ShowMessage(
                    string.Format("Логин {0} уже используется или использовался в системе. Введите другой логин.", Model.Name),
                    "Внимание!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return base.IsValidate();
        }

        protected override void SaveChanges()
        {
            // The base save runs first, so the record is stored before default roles are created
            // for its Id and start date. Roles are created only on insert, never on edit.
            base.SaveChanges();

            if (ExecuteType == Enums.ExecuteType.Insert)
            {
                GetDAO<Exam_ExamClientDAO>().CreateDefaultRoles(Model.Id, Model.BeginDate);
            }
        }
    }
}
