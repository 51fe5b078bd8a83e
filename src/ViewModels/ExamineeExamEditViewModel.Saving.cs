/*
 * Saves the exam-entry form for one examinee and returns whether the save succeeded. After
 * validation, each ticked exam checkbox becomes one type id, and the examinee password is settled.
 * Inside one UnitOfWork the stored ExamineeExam rows are then matched to the selection. In edit
 * mode the rows listed in _examineeExamView.ExamineeExamIds are loaded: a row whose type is still
 * ticked is updated in place, each newly ticked type gets a new row, and each row whose type is no
 * longer ticked is set inactive. Per-type form values are copied onto the matching row, and
 * everything is written by SaveChanges, with a second save for two region codes that fills
 * Inspection_Id from each new row's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Operation.ViewModels;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView>
    {
        /// <summary>
        /// exit only decides whether RaiseExecutionFinishedEvent fires after a successful save. The
        /// return value tells the caller whether anything was written. The steps run in a fixed
        /// order: validate, build type ids, settle the password, check for a duplicate, sort rows
        /// into reuse, create and deactivate, apply the values, then save. Each step reads the
        /// lists that the one before it filled, so they cannot be reordered freely.
        /// </summary>
        protected override bool Save(bool exit)
        {
            // When CheckCertificates returns false, Save returns false here, before the unit of
            // work is created, so nothing is loaded or written.
            if (!CheckCertificates())
                return false;
            // Every load and change below goes through this one uow, so field updates, new rows
            // and deactivations are written together by the SaveChanges at the end. The using
            // block disposes uow on every way out, including the early returns and any exception
            // that the catch below does not handle.
            using (UnitOfWork uow = new UnitOfWork(false))
            {
                // Collects every validation message, so a missing examinee and missing exam types
                // are reported together in one message box. An empty string means the input
                // passed.
                string error = string.Empty;
                // Either id is enough to continue. New rows later take Examinee_Id from
                // _examineeId and fall back to _examineeIdForInsert when only
                // _institutionexamineeId was given.
                if (!_examineeId.HasValue && !_institutionexamineeId.HasValue)
                {
                    error += "Не выбран экзаменуемый" + Environment.NewLine;
                }
                // Saving is blocked when no checkbox at all is ticked. This check, together with
                // the candidate check, guarantees that typeExamIds below is non-empty.
                if (CategoryAI.Equals(false) && CategoryAII.Equals(false) && CategoryAIII.Equals(false) && CategoryAIV.Equals(false) && CategoryEP.Equals(false) 
                    && CategoryB.Equals(false) && CategoryC.Equals(false) && CategoryD.Equals(false) && CategoryE.Equals(false) 
                    && CategoryF.Equals(false) && CategoryPDD.Equals(false) && CategoryB2.Equals(false) && CategoryC2.Equals(false) 
                    && CategoryD2.Equals(false) && CategoryE2.Equals(false) && CategoryF2.Equals(false) && CategoryTM.Equals(false)
                    && CategoryPracticeAI.Equals(false) && CategoryPracticeAII.Equals(false) && CategoryPracticeAIII.Equals(false) && CategoryPracticeAIV.Equals(false) && CategoryPracticeEP.Equals(false)
                    && CategoryPracticeB.Equals(false) && CategoryPracticeC.Equals(false) && CategoryPracticeD.Equals(false) && CategoryPracticeE.Equals(false)
                    && CategoryPracticeF.Equals(false) && CategoryPracticeTM.Equals(false))
                {
                    error += "Не выбраны типы экзаменов." + Environment.NewLine;
                }
                // A non-empty error stops the save before any password or database work, so a
                // rejected form leaves no trace.
                if (!string.IsNullOrEmpty(error))
                {
                    _view.ShowMessage(error, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                // Each ticked flag adds exactly one id, so the list never has duplicates. Its
                // order follows the if statements below, not the id values. For example, ticking
                // CategoryB, CategoryC and CategoryPracticeB gives [2, 3, 20]. Every id here must
                // have a TypeExam row, because the templates further down load it with Single.
                List<long> typeExamIds = new List<long>();
                // Theory letters come first. The ids are assigned per flag and are not
                // consecutive: AI adds 1, AII adds 7 and AIII adds 8, while B adds 2.
                if (CategoryAI.Equals(true))
                    typeExamIds.Add(1);
                if (CategoryAII.Equals(true))
                    typeExamIds.Add(7);
                if (CategoryAIII.Equals(true))
                    typeExamIds.Add(8);
                if (CategoryAIV.Equals(true))
                    typeExamIds.Add(9);
                // EP adds 25 directly after AIV's 9, which is another reason the list is not
                // sorted by id.
                if (CategoryEP.Equals(true))
                    typeExamIds.Add(25);
                if (CategoryB.Equals(true))
                    typeExamIds.Add(2);
                if (CategoryC.Equals(true))
                    typeExamIds.Add(3);
                if (CategoryD.Equals(true))
                    typeExamIds.Add(4);
                if (CategoryE.Equals(true))
                    typeExamIds.Add(5);
                if (CategoryF.Equals(true))
                    typeExamIds.Add(10);
                // The second variants B2 to F2 add 11 to 15. They later share the Allowed and
                // AllowedNote values of their base letter.
                if (CategoryB2.Equals(true))
                    typeExamIds.Add(11);
                if (CategoryC2.Equals(true))
                    typeExamIds.Add(12);
                if (CategoryD2.Equals(true))
                    typeExamIds.Add(13);
                if (CategoryE2.Equals(true))
                    typeExamIds.Add(14);
                if (CategoryF2.Equals(true))
                    typeExamIds.Add(15);
                // CategoryTM adds 27 here, and its practice partner adds 28 at the end of the
                // list.
                if (CategoryTM.Equals(true))
                    typeExamIds.Add(27);
                // CategoryPDD adds 6. It has no practice partner, and further down it adds nothing
                // to the Category text.
                if (CategoryPDD.Equals(true))
                    typeExamIds.Add(6);
                // The practice flags add 16 to 24, 26 and 28. The same eleven ids decide later
                // which new rows get an EndDate, so a new practice type has to be added in both
                // places.
                if (CategoryPracticeAI.Equals(true))
                    typeExamIds.Add(16);
                if (CategoryPracticeAII.Equals(true))
                    typeExamIds.Add(17);
                if (CategoryPracticeAIII.Equals(true))
                    typeExamIds.Add(18);
                if (CategoryPracticeAIV.Equals(true))
                    typeExamIds.Add(19);
                if (CategoryPracticeEP.Equals(true))
                    typeExamIds.Add(26);
                if (CategoryPracticeB.Equals(true))
                    typeExamIds.Add(20);
                if (CategoryPracticeC.Equals(true))
                    typeExamIds.Add(21);
                if (CategoryPracticeD.Equals(true))
                    typeExamIds.Add(22);
                if (CategoryPracticeE.Equals(true))
                    typeExamIds.Add(23);
                if (CategoryPracticeF.Equals(true))
                    typeExamIds.Add(24);
                if (CategoryPracticeTM.Equals(true))
                    typeExamIds.Add(28);
                //Проверка на разность паролей
                string password = _examineePassword;
                // The password starts as _examineePassword. Only a New entry is checked against
                // the active passwords. When editing, the password is kept as it is.
                if (this._executeType == ExecuteType.New)
                {
                    //Получаем все активные пароли
                    List<string> passwords = GetDAO<ExamineeExamDAO>().GetAllActivePasswords();
                    // создаем новый объект Random(генератор случайных чисел).
                    Random rnd = new Random();
                    // Each pass scans the whole list. On a hit it generates a new password and
                    // breaks out to start a fresh full scan, because the new value could also be
                    // taken. The loop ends only after a scan finds no match. Example: active
                    // {"a","b"} with a start of "a" gives a regenerate; if that yields "b", it
                    // regenerates again; if that yields "c", the next scan is clean and the loop
                    // exits. An empty list keeps the starting password.
                    do
                    {
                        bool samePassword = false;
                        foreach (string activePassword in passwords)
                        {
                            if (activePassword.Equals(password))
                            {
                                samePassword = true;
                                // The same rnd instance is passed on every retry, so the generator
                                // keeps advancing across attempts instead of being recreated for
                                // each one.
                                password = ExamineeEditViewModel.GeneratePassword(rnd, false);
                                break; 
                            } 
                        } 
                        // Reached only after a full scan without a hit, so the password finally
                        // used differs from every loaded active password.
                        if(!samePassword) break;
                    }    
                    while (true);
                }
                
                // This runs after the password is final, so it checks the regenerated value. It
                // runs only when _examineeId is set. If the DAO returns any row for this exam,
                // password and examinee, the save stops with the message and returns false.
                // Nothing has been changed yet at this point.
                if(_examineeId.HasValue && GetDAO<ExamineeExamDAO>().GetExamineeExamWithOtherExamineePassword(_examId, password, _examineeId.Value).Count > 0)
                {
                    _view.ShowMessage("Невозможно сохранить запись! Данный экзаменуемый уже присутствует в протоколе. Воспользуйтесь редактированием.", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                //istruction:сначала варианты будут создаваться по шаблону(создаем варианты когда их нет в бд,иначе выбираем из бд), потом используем 
                //созданные варианты для редактирования
                List<ExamineeExam> reusedExamineeExams=new List<ExamineeExam>();//список существующих вариантов в бд
                // These placeholders carry only TypeExam_Id and TypeExam. They are never saved
                // themselves. The creation loop below turns each one into a real row.
                List<ExamineeExam> examineeExamTemplates = new List<ExamineeExam>();//временный список существующих вариантов в бд
                // Holds every row named in ExamineeExamIds. Each one was loaded with an IsActive
                // filter, so all of them are active.
                List<ExamineeExam> listForEdit=new List<ExamineeExam>();//список вариантов на редактирование
                // Holds the listed rows whose exam type is no longer ticked. They are set inactive
                // just before saving, not deleted.
                List<ExamineeExam> listForMarkNotActive=new List<ExamineeExam>();//список вариантов на пометки не активных
                // A non-null view with a non-empty id string means edit mode. A null view or an
                // empty string falls through to create mode, where every ticked type becomes a new
                // row and nothing is deactivated.
                if(_examineeExamView != null && !string.IsNullOrEmpty(_examineeExamView.ExamineeExamIds))//если редактирование-то загружаем варианты из бд
                                                 //(инфа передеется во view)
                {
                    String[] parts = new String[0];
                    // ExamineeExamIds must be numeric ids separated by commas. Convert.ToInt64
                    // accepts spaces around an id but throws FormatException on an empty part,
                    // such as the one after a trailing comma. That exception is not caught by this
                    // method.
                    parts = _examineeExamView.ExamineeExamIds.Split(',');
                    foreach (var id in parts)
                    {
                        //заполняем список существующих вариантов объектами из бд
                        long longID = Convert.ToInt64(id);
                        // Single with the IsActive filter throws InvalidOperationException when a
                        // listed id has no active row. So every listed row must still be active
                        // when the user saves.
                        listForEdit.Add(uow.DbSet<ExamineeExam>().Where(x => x.Id == longID && x.IsActive == true).Single());
                    }
                    //проходим по всем выбранным экзаменам: если шаблон создан ранее,то его берем из бд,иначе-создаем с нуля
                    foreach (var typeExamId in typeExamIds)
                    {

                        // For each selected type, an existing active row of that type is reused.
                        // Only types with no such row get a template in examineeExamTemplates, and that template is
                        // turned into a real row further down. Reusing the rows keeps their ids,
                        // Passed values and links intact.
                        if (listForEdit.FirstOrDefault(x => x.TypeExam_Id == typeExamId && x.IsActive == true) != null)
                        {
                            // If listForEdit held two active rows of one type, only the first is
                            // reused. The other one is not in reusedExamineeExams, so the next
                            // loop marks it inactive.
                            reusedExamineeExams.Add(listForEdit.First(x => x.TypeExam_Id == typeExamId && x.IsActive == true));

                        }
                        else
                        {
                            // The template carries only the type id and its loaded TypeExam.
                            // Single throws if the TypeExam row for a type id in typeExamIds is
                            // missing. The real entity is created later through
                            // ExamineeExamDAO.Create.
                            examineeExamTemplates.Add(new ExamineeExam
                            {
                                TypeExam_Id = typeExamId,
                                TypeExam = uow.DbSet<TypeExam>().Where(x => x.Id == typeExamId).Single()
                            });
                            
                        }
                    }
                    //проходим по всем отмеченным вариантам
                    foreach (var id in parts)
                    {
                        // Example: ids "101,102" load rows of types 2 and 20, and the user now
                        // ticks B and C, giving [2, 3]. Row 101 is reused for type 2 and type 3
                        // gets a template. Here, 101 is skipped and 102 goes to
                        // listForMarkNotActive.
                        long longID = Convert.ToInt64(id);
                        //можно дальше использовать варинат в которой были отмечены категории
                        //иначе помечаем вариант как неактивный
                        if (reusedExamineeExams.FirstOrDefault(x => x.Id == Convert.ToInt64(id)) != null)
                        {
                            continue;
                        }
                        else
                        {
                            // First has no IsActive filter here. The row is still active, because
                            // the load above already required it.
                            listForMarkNotActive.Add(uow.DbSet<ExamineeExam>().Where(x => x.Id == longID).First());
                            
                        }
                    }
                }
                else//если создаем
                {
                    // With nothing to reuse, every ticked type gets a template. Its TypeExam is
                    // loaded with Single, which throws if the row for that id is missing.
                    foreach (var typeExamId in typeExamIds)
                    {
                        examineeExamTemplates.Add(new ExamineeExam
                        {
                            TypeExam_Id = typeExamId,
                            TypeExam = uow.DbSet<TypeExam>().Where(x => x.Id == typeExamId).Single()
                        });

                    }
                }
                //edit
                /*istruction:сначала присваиваем данные типа Allowed и прочих, затем назначаем оценку, далее-сохраняем, сохранять надо в конце,т.к.
                создаются новые объекты. Затем удаляем те объекты, которые помечены на неактивность*/
                foreach (ExamineeExam examineeExam in reusedExamineeExams)
                {
                    // The Category text is built from all ticked flags, not from this row's own
                    // type, so every reused row gets the same text. The letters follow a fixed
                    // order, each followed by one space. Theory, second-variant and practice flags
                    // of one letter add that letter only once. Example: B2, PracticeB and C give
                    // "B C ". CategoryPDD adds nothing, so a PDD-only selection stores an empty
                    // Category.
                    string categoryForEdit = "";
                    if (CategoryAI || CategoryPracticeAI)
                    {
                        categoryForEdit += "AI ";
                    }
                    if (CategoryAII || CategoryPracticeAII)
                    {
                        categoryForEdit += "AII ";
                    }
                    if (CategoryAIII || CategoryPracticeAIII)
                    {
                        categoryForEdit += "AIII ";
                    }
                    if (CategoryAIV || CategoryPracticeAIV)
                    {
                        categoryForEdit += "AIV ";
                    }
                    // EP and PracticeEP both add the text "Эл.пр. " as it stands, in the same
                    // position as the letters.
                    if (CategoryEP || CategoryPracticeEP)
                    {
                        categoryForEdit += "Эл.пр. ";
                    }
                    // Three flags feed the B entry: theory, the second variant and practice. This
                    // matches the three B type ids 2, 11 and 20.
                    if (CategoryB || CategoryB2 || CategoryPracticeB)
                    {
                        categoryForEdit += "B ";
                    }
                    if (CategoryC || CategoryC2 || CategoryPracticeC)
                    {
                        categoryForEdit += "C ";
                    }
                    if (CategoryD || CategoryD2 || CategoryPracticeD)
                    {
                        categoryForEdit += "D ";
                    }
                    if (CategoryE || CategoryE2 || CategoryPracticeE)
                    {
                        categoryForEdit += "E ";
                    }
                    if (CategoryF || CategoryF2 || CategoryPracticeF)
                    {
                        categoryForEdit += "F ";
                    }
                    if (CategoryTM || CategoryPracticeTM)
                    {
                        categoryForEdit += "ТМ ";
                    }
                    // The row is fetched from uow by Id, so the change lands on the entity that
                    // uow saves below. Any earlier Category value is overwritten in full.
                    uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Category = categoryForEdit;

                    // The type-id test makes sure that only the row for this exam type receives
                    // this category's fields. Every ticked category has its own branch, so each
                    // row of reusedExamineeExams matches exactly one branch.
                    if (CategoryAI == true && examineeExam.TypeExam_Id == 1)
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAI;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAI;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEAI) ? ResaleBEAI : null;
                        // Only the exact text "сдан" maps to true and only "не сдан" maps to
                        // false. Anything else, including null or an empty selection, maps to
                        // null.
                        bool? handMadePassed = PassedBEAI == "сдан" ? (bool?)true : PassedBEAI == "не сдан" ? (bool?)false : null;
                        // HandMadePassed keeps a manual result only when it differs from the row's
                        // Passed, otherwise null. Example: Passed true with "сдан" stores null;
                        // Passed null with "не сдан" stores false; Passed false with an
                        // unrecognised text maps to null and stores null either way.
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // AII follows the same pattern as AI with its own AllowedAII, ResaleBEAII and
                    // PassedBEAII. No other type shares its fields except practice AII.
                    if (CategoryAII == true && examineeExam.TypeExam_Id == 7)//idType=7 для AII
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEAII) ? ResaleBEAII : null;
                        bool? handMadePassed = PassedBEAII == "сдан" ? (bool?)true : PassedBEAII == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryAIII == true && examineeExam.TypeExam_Id == 8)//idType=8 для AIII
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAIII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAIII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEAIII) ? ResaleBEAIII : null;
                        bool? handMadePassed = PassedBEAIII == "сдан" ? (bool?)true : PassedBEAIII == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryAIV == true && examineeExam.TypeExam_Id == 9)//idType=9 для AIV
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAIV;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAIV;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEAIV) ? ResaleBEAIV : null;
                        bool? handMadePassed = PassedBEAIV == "сдан" ? (bool?)true : PassedBEAIV == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    
                    // EP has its own Allowed, Resale and Passed values, which it shares only with
                    // practice EP (type 26) for the Allowed part.
                    if (CategoryEP == true && examineeExam.TypeExam_Id == 25)//idType=25 для электроустановок
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedEP;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteEP;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEEP) ? ResaleBEEP : null;
                        bool? handMadePassed = PassedBEEP == "сдан" ? (bool?)true : PassedBEEP == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // Theory B reads ResaleBEB and PassedBEB. Its AllowedB and AllowedNoteB are
                    // also used by B2 and practice B.
                    if (CategoryB == true && examineeExam.TypeExam_Id == 2)//idType=2 для B
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedB;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteB;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEB) ? ResaleBEB : null;
                        bool? handMadePassed = PassedBEB == "сдан" ? (bool?)true : PassedBEB == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // B2 writes the same AllowedB and AllowedNoteB as theory B, but its own
                    // ResaleEMB and PassedEMB. So one Allowed value on the form applies to every B
                    // row saved here.
                    if (CategoryB2 == true && examineeExam.TypeExam_Id == 11)//idType=11 для espo-B
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedB;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteB;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleEMB) ? ResaleEMB : null;
                        bool? handMadePassed = PassedEMB == "сдан" ? (bool?)true : PassedEMB == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }

                    if (CategoryC == true && examineeExam.TypeExam_Id == 3)//idType=3 для C
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedC;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteC;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEC) ? ResaleBEC : null;
                        bool? handMadePassed = PassedBEC == "сдан" ? (bool?)true : PassedBEC == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // C2 mirrors the B2 rule: the shared AllowedC and AllowedNoteC, plus its own
                    // ResaleEMC and PassedEMC.
                    if (CategoryC2 == true && examineeExam.TypeExam_Id == 12)//idType=12 для espo-C
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedC;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteC;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleEMC) ? ResaleEMC : null;
                        bool? handMadePassed = PassedEMC == "сдан" ? (bool?)true : PassedEMC == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryD == true && examineeExam.TypeExam_Id == 4)//idType=4 для D
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBED) ? ResaleBED : null;
                        bool? handMadePassed = PassedBED == "сдан" ? (bool?)true : PassedBED == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // D2 likewise takes AllowedD and AllowedNoteD from theory D, with its own
                    // ResaleEMD and PassedEMD.
                    if (CategoryD2 == true && examineeExam.TypeExam_Id == 13)//idType=13 для espo-D
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleEMD) ? ResaleEMD : null;
                        bool? handMadePassed = PassedEMD == "сдан" ? (bool?)true : PassedEMD == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryE == true && examineeExam.TypeExam_Id == 5)//idType=5 для E
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedE;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteE;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEE) ? ResaleBEE : null;
                        bool? handMadePassed = PassedBEE == "сдан" ? (bool?)true : PassedBEE == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // E2 shares AllowedE and AllowedNoteE, and reads ResaleEME and PassedEME.
                    if (CategoryE2 == true && examineeExam.TypeExam_Id == 14)//idType=14 для espo-E
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedE;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteE;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleEME) ? ResaleEME : null;
                        bool? handMadePassed = PassedEME == "сдан" ? (bool?)true : PassedEME == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryF == true && examineeExam.TypeExam_Id == 10)//idType=10 для F
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedF;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteF;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBEF) ? ResaleBEF : null;
                        bool? handMadePassed = PassedBEF == "сдан" ? (bool?)true : PassedBEF == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // F2 shares AllowedF and AllowedNoteF with theory F and practice F, and reads
                    // ResaleEMF and PassedEMF.
                    if (CategoryF2 == true && examineeExam.TypeExam_Id == 15)//idType=15 для espo-F
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedF;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteF;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleEMF) ? ResaleEMF : null;
                        bool? handMadePassed = PassedEMF == "сдан" ? (bool?)true : PassedEMF == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // TM is matched by type id 27. Its AllowedTM and AllowedNoteTM are also
                    // written to the practice TM row.
                    if (CategoryTM == true && examineeExam.TypeExam_Id == 27)//idType=27 для ТМ
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedTM;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteTM;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResaleBETM) ? ResaleBETM : null;
                        bool? handMadePassed = PassedBETM == "сдан" ? (bool?)true : PassedBETM == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // PDD uses its own Allowed, AllowedNote, Resale and Passed properties. No
                    // other branch reads them.
                    if (CategoryPDD == true && examineeExam.TypeExam_Id == 6)//idType=6 для PDD
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedPDD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNotePDD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePDD) ? ResalePDD : null;
                        bool? handMadePassed = PassedPDD == "сдан" ? (bool?)true : PassedPDD == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // Practice AI reuses AllowedAI and AllowedNoteAI from the theory AI row, but
                    // has its own ResalePractAI and PassedPractAI.
                    if (CategoryPracticeAI == true && examineeExam.TypeExam_Id == 16)//idType=16 для практического AI
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAI;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAI;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractAI) ? ResalePractAI : null;
                        bool? handMadePassed = PassedPractAI == "сдан" ? (bool?)true : PassedPractAI == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryPracticeAII == true && examineeExam.TypeExam_Id == 17)//idType=17 для практического AII
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractAII) ? ResalePractAII : null;
                        bool? handMadePassed = PassedPractAII == "сдан" ? (bool?)true : PassedPractAII == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryPracticeAIII == true && examineeExam.TypeExam_Id == 18)//idType=18 для практического AIII
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAIII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAIII;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractAIII) ? ResalePractAIII : null;
                        bool? handMadePassed = PassedPractAIII == "сдан" ? (bool?)true : PassedPractAIII == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryPracticeAIV == true && examineeExam.TypeExam_Id == 19)//idType=19 для практического AIV
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedAIV;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteAIV;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractAIV) ? ResalePractAIV : null;
                        bool? handMadePassed = PassedPractAIV == "сдан" ? (bool?)true : PassedPractAIV == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // Practice EP is matched by type 26 and shares AllowedEP and AllowedNoteEP
                    // with theory EP.
                    if (CategoryPracticeEP == true && examineeExam.TypeExam_Id == 26)//idType=26 для практического электроустановок
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedEP;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteEP;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractEP) ? ResalePractEP : null;
                        bool? handMadePassed = PassedPractEP == "сдан" ? (bool?)true : PassedPractEP == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // Practice B is the third user of AllowedB and AllowedNoteB, next to theory B
                    // and B2.
                    if (CategoryPracticeB == true && examineeExam.TypeExam_Id == 20)//idType=20 для практического В
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedB;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteB;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractB) ? ResalePractB : null;
                        bool? handMadePassed = PassedPractB == "сдан" ? (bool?)true : PassedPractB == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryPracticeC == true && examineeExam.TypeExam_Id == 21)//idType=21 для практического С
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedC;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteC;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractC) ? ResalePractC : null;
                        bool? handMadePassed = PassedPractC == "сдан" ? (bool?)true : PassedPractC == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryPracticeD == true && examineeExam.TypeExam_Id == 22)//idType=22 для практического D
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteD;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractD) ? ResalePractD : null;
                        bool? handMadePassed = PassedPractD == "сдан" ? (bool?)true : PassedPractD == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryPracticeE == true && examineeExam.TypeExam_Id == 23)//idType=23 для практического Е
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedE;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteE;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractE) ? ResalePractE : null;
                        bool? handMadePassed = PassedPractE == "сдан" ? (bool?)true : PassedPractE == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    if (CategoryPracticeF == true && examineeExam.TypeExam_Id == 24)//idType=24 для практического F
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedF;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteF;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractF) ? ResalePractF : null;
                        bool? handMadePassed = PassedPractF == "сдан" ? (bool?)true : PassedPractF == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                    // Last branch. A reused row whose type no longer matches any ticked flag would
                    // not be here, because the reuse step only picks rows of ticked types.
                    if (CategoryPracticeTM == true && examineeExam.TypeExam_Id == 28)//idType=28 для практического TM
                    {
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Allowed = AllowedTM;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().AllowedNote = AllowedNoteTM;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Resale = !string.IsNullOrEmpty(ResalePractTM) ? ResalePractTM : null;
                        bool? handMadePassed = PassedPractTM == "сдан" ? (bool?)true : PassedPractTM == "не сдан" ? (bool?)false : null;
                        uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().HandMadePassed = uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id).First().Passed != handMadePassed ? handMadePassed : null;
                    }
                }
                // Collects the rows created below so their Ids can be read after the first
                // SaveChanges when Inspection_Id is filled in.
                List<ExamineeExam> createdList = new List<ExamineeExam>();//список созданных вариантов
                foreach (ExamineeExam examineeExam in examineeExamTemplates)
                {
                    // The DAO is built on uow, the unit of work that SaveChanges writes below. So
                    // each new row is saved in the same batch as the updates and deactivations.
                    ExamineeExamDAO examineeExamDAO = new ExamineeExamDAO(uow);
                    ExamineeExam newExamineeExam = examineeExamDAO.Create();
                    // Only the type id is copied from the template. The template object itself is
                    // discarded.
                    newExamineeExam.TypeExam_Id = examineeExam.TypeExam_Id;
                    newExamineeExam.IsActive = true;//назначаем активным
                    // New rows start without a result. That is why the branches below assign
                    // HandMadePassed directly: comparing with a null Passed would give the same
                    // value.
                    newExamineeExam.Passed = null;
                    // Every row created in one save gets the same password. For a New entry this
                    // is the value made unique by the loop above.
                    newExamineeExam.ExamineePassword = password;
                    // An Exam_Id already set by Create is kept. Otherwise _examId is used.
                    if (!newExamineeExam.Exam_Id.HasValue)
                    {
                        newExamineeExam.Exam_Id = _examId; 
                    }
                    // This uses the same fallback as the validation above. _examineeIdForInsert is
                    // used whenever _examineeId is empty.
                    if (_examineeId.HasValue)
                    {
                        newExamineeExam.Examinee_Id = _examineeId.Value;
                    }
                    else
                    {
                        newExamineeExam.Examinee_Id = _examineeIdForInsert;
                    }
                    // This text must be built exactly like categoryForEdit, so reused and created
                    // rows from one save carry identical Category values.
                    string categoryForInsert = "";
                    if (CategoryAI || CategoryPracticeAI)
                    {
                        categoryForInsert += "AI ";
                    }
                    if (CategoryAII || CategoryPracticeAII)
                    {
                        categoryForInsert += "AII ";
                    }
                    if (CategoryAIII || CategoryPracticeAIII)
                    {
                        categoryForInsert += "AIII ";
                    }
                    if (CategoryAIV || CategoryPracticeAIV)
                    {
                        categoryForInsert += "AIV ";
                    }
                    if (CategoryEP || CategoryPracticeEP)
                    {
                        categoryForInsert += "Эл.пр. ";
                    }
                    if (CategoryB || CategoryB2 || CategoryPracticeB)
                    {
                        categoryForInsert += "B ";
                    }
                    if (CategoryC || CategoryC2 || CategoryPracticeC)
                    {
                        categoryForInsert += "C ";
                    }
                    if (CategoryD || CategoryD2 || CategoryPracticeD)
                    {
                        categoryForInsert += "D ";
                    }
                    if (CategoryE || CategoryE2 || CategoryPracticeE)
                    {
                        categoryForInsert += "E ";
                    }
                    if (CategoryF || CategoryF2 || CategoryPracticeF)
                    {
                        categoryForInsert += "F ";
                    }
                    if (CategoryTM || CategoryPracticeTM)
                    {
                        categoryForInsert += "ТМ ";
                    }
                    newExamineeExam.Category = categoryForInsert;
                    // Only for these two RegionCode values do new rows get inspection fields. The
                    // block copies Exam_Id and Examinee_Id, so it must stay after the lines that
                    // set them.
                    if(IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 50 || IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 71)
                    {
                        newExamineeExam.InspectionExam_Id = newExamineeExam.Exam_Id;
                        newExamineeExam.InspectionExaminee_Id = newExamineeExam.Examinee_Id;
                        // These defaults stay in place unless a stored row with the same password
                        // is found below.
                        newExamineeExam.MarkedForSpending = false;
                        newExamineeExam.HasStarted = false;
                        // The first row returned for the password supplies the values. A null or
                        // empty result keeps the defaults. Example: if a stored row with this
                        // password has MarkedForSpending true, the new row also gets true and
                        // copies that row's PasswordForExam, OperationExam_Id and Operation_Id.
                        var inspectionList = GetDAO<ExamineeExamDAO>().GetByPassword(password, null, null);
                        var inspectionData = inspectionList != null ? inspectionList.FirstOrDefault() : null;
                        if(inspectionData!=null)
                        {
                            newExamineeExam.MarkedForSpending = inspectionData.MarkedForSpending;
                            newExamineeExam.PasswordForExam = inspectionData.PasswordForExam;
                            newExamineeExam.OperationExam_Id = inspectionData.OperationExam_Id;
                            newExamineeExam.Operation_Id = inspectionData.Operation_Id;
                        }
                    }
                    // The per-type values match the edit loop above. The only difference is that
                    // HandMadePassed is written without comparing against Passed.
                    if (CategoryAI == true && examineeExam.TypeExam_Id == 1)
                    {
                        newExamineeExam.Allowed = AllowedAI;
                        newExamineeExam.AllowedNote = AllowedNoteAI;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEAI) ? ResaleBEAI : null;
                        newExamineeExam.HandMadePassed = PassedBEAI == "сдан" ? (bool?)true : PassedBEAI == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryAII == true && examineeExam.TypeExam_Id == 7)//idType=7 для AII
                    {
                        newExamineeExam.Allowed = AllowedAII;
                        newExamineeExam.AllowedNote = AllowedNoteAII;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEAII) ? ResaleBEAII : null;
                        newExamineeExam.HandMadePassed = PassedBEAII == "сдан" ? (bool?)true : PassedBEAII == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryAIII == true && examineeExam.TypeExam_Id == 8)//idType=8 для AIII
                    {
                        newExamineeExam.Allowed = AllowedAIII;
                        newExamineeExam.AllowedNote = AllowedNoteAIII;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEAIII) ? ResaleBEAIII : null;
                        newExamineeExam.HandMadePassed = PassedBEAIII == "сдан" ? (bool?)true : PassedBEAIII == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryAIV == true && examineeExam.TypeExam_Id == 9)//idType=9 для AIV
                    {
                        newExamineeExam.Allowed = AllowedAIV;
                        newExamineeExam.AllowedNote = AllowedNoteAIV;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEAIV) ? ResaleBEAIV : null;
                        newExamineeExam.HandMadePassed = PassedBEAIV == "сдан" ? (bool?)true : PassedBEAIV == "не сдан" ? (bool?)false : null;
                    }
                    
                    if (CategoryEP == true && examineeExam.TypeExam_Id == 25)//idType=25 для электроустановок
                    {
                        newExamineeExam.Allowed = AllowedEP;
                        newExamineeExam.AllowedNote = AllowedNoteEP;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEEP) ? ResaleBEEP : null;
                        newExamineeExam.HandMadePassed = PassedBEEP == "сдан" ? (bool?)true : PassedBEEP == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryB == true && examineeExam.TypeExam_Id == 2)//idType=2 для B
                    {
                        newExamineeExam.Allowed = AllowedB;
                        newExamineeExam.AllowedNote = AllowedNoteB;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEB) ? ResaleBEB : null;
                        newExamineeExam.HandMadePassed = PassedBEB == "сдан" ? (bool?)true : PassedBEB == "не сдан" ? (bool?)false : null;
                    }
                    // As in the edit loop, B2 writes the shared B allowed values but its own EMB
                    // resale and passed values.
                    if (CategoryB2 == true && examineeExam.TypeExam_Id == 11)//idType=11 для espo-B
                    {
                        newExamineeExam.Allowed = AllowedB;
                        newExamineeExam.AllowedNote = AllowedNoteB;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleEMB) ? ResaleEMB : null;
                        newExamineeExam.HandMadePassed = PassedEMB == "сдан" ? (bool?)true : PassedEMB == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryC == true && examineeExam.TypeExam_Id == 3)//idType=3 для C
                    {
                        newExamineeExam.Allowed = AllowedC;
                        newExamineeExam.AllowedNote = AllowedNoteC;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEC) ? ResaleBEC : null;
                        newExamineeExam.HandMadePassed = PassedBEC == "сдан" ? (bool?)true : PassedBEC == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryC2 == true && examineeExam.TypeExam_Id == 12)//idType=12 для espo-C
                    {
                        newExamineeExam.Allowed = AllowedC;
                        newExamineeExam.AllowedNote = AllowedNoteC;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleEMC) ? ResaleEMC : null;
                        newExamineeExam.HandMadePassed = PassedEMC == "сдан" ? (bool?)true : PassedEMC == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryD == true && examineeExam.TypeExam_Id == 4)//idType=4 для D
                    {
                        newExamineeExam.Allowed = AllowedD;
                        newExamineeExam.AllowedNote = AllowedNoteD;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBED) ? ResaleBED : null;
                        newExamineeExam.HandMadePassed = PassedBED == "сдан" ? (bool?)true : PassedBED == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryD2 == true && examineeExam.TypeExam_Id == 13)//idType=13 для espo-D
                    {
                        newExamineeExam.Allowed = AllowedD;
                        newExamineeExam.AllowedNote = AllowedNoteD;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleEMD) ? ResaleEMD : null;
                        newExamineeExam.HandMadePassed = PassedEMD == "сдан" ? (bool?)true : PassedEMD == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryE == true && examineeExam.TypeExam_Id == 5)//idType=5 для E
                    {
                        newExamineeExam.Allowed = AllowedE;
                        newExamineeExam.AllowedNote = AllowedNoteE;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEE) ? ResaleBEE : null;
                        newExamineeExam.HandMadePassed = PassedBEE == "сдан" ? (bool?)true : PassedBEE == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryE2 == true && examineeExam.TypeExam_Id == 14)//idType=14 для espo-E
                    {
                        newExamineeExam.Allowed = AllowedE;
                        newExamineeExam.AllowedNote = AllowedNoteE;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleEME) ? ResaleEME : null;
                        newExamineeExam.HandMadePassed = PassedEME == "сдан" ? (bool?)true : PassedEME == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryF == true && examineeExam.TypeExam_Id == 10)//idType=10 для F
                    {
                        newExamineeExam.Allowed = AllowedF;
                        newExamineeExam.AllowedNote = AllowedNoteF;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBEF) ? ResaleBEF : null;
                        newExamineeExam.HandMadePassed = PassedBEF == "сдан" ? (bool?)true : PassedBEF == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryF2 == true && examineeExam.TypeExam_Id == 15)//idType=15 для espo-F
                    {
                        newExamineeExam.Allowed = AllowedF;
                        newExamineeExam.AllowedNote = AllowedNoteF;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleEMF) ? ResaleEMF : null;
                        newExamineeExam.HandMadePassed = PassedEMF == "сдан" ? (bool?)true : PassedEMF == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryTM == true && examineeExam.TypeExam_Id == 27)//idType=27 для ТМ
                    {
                        newExamineeExam.Allowed = AllowedTM;
                        newExamineeExam.AllowedNote = AllowedNoteTM;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResaleBETM) ? ResaleBETM : null;
                        newExamineeExam.HandMadePassed = PassedBETM == "сдан" ? (bool?)true : PassedBETM == "не сдан" ? (bool?)false : null;
                    }
                    // PDD again reads only its own properties, the same as in the edit loop.
                    if (CategoryPDD == true && examineeExam.TypeExam_Id == 6)//idType=6 для PDD
                    {
                        newExamineeExam.Allowed = AllowedPDD;
                        newExamineeExam.AllowedNote = AllowedNotePDD;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePDD) ? ResalePDD : null;
                        newExamineeExam.HandMadePassed = PassedPDD == "сдан" ? (bool?)true : PassedPDD == "не сдан" ? (bool?)false : null;
                    }
                    // The practice branches pair the base letter's Allowed values with their own
                    // Pract resale and passed values, the same as when editing.
                    if (CategoryPracticeAI == true && examineeExam.TypeExam_Id == 16)//idType=16 для практического AI
                    {
                        newExamineeExam.Allowed = AllowedAI;
                        newExamineeExam.AllowedNote = AllowedNoteAI;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractAI) ? ResalePractAI : null;
                        newExamineeExam.HandMadePassed = PassedPractAI == "сдан" ? (bool?)true : PassedPractAI == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeAII == true && examineeExam.TypeExam_Id == 17)//idType=17 для практического AII
                    {
                        newExamineeExam.Allowed = AllowedAII;
                        newExamineeExam.AllowedNote = AllowedNoteAII;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractAII) ? ResalePractAII : null;
                        newExamineeExam.HandMadePassed = PassedPractAII == "сдан" ? (bool?)true : PassedPractAII == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeAIII == true && examineeExam.TypeExam_Id == 18)//idType=18 для практического AIII
                    {
                        newExamineeExam.Allowed = AllowedAIII;
                        newExamineeExam.AllowedNote = AllowedNoteAIII;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractAIII) ? ResalePractAIII : null;
                        newExamineeExam.HandMadePassed = PassedPractAIII == "сдан" ? (bool?)true : PassedPractAIII == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeAIV == true && examineeExam.TypeExam_Id == 19)//idType=19 для практического AIV
                    {
                        newExamineeExam.Allowed = AllowedAIV;
                        newExamineeExam.AllowedNote = AllowedNoteAIV;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractAIV) ? ResalePractAIV : null;
                        newExamineeExam.HandMadePassed = PassedPractAIV == "сдан" ? (bool?)true : PassedPractAIV == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeEP == true && examineeExam.TypeExam_Id == 26)//idType=26 для практического электроустановок
                    {
                        newExamineeExam.Allowed = AllowedEP;
                        newExamineeExam.AllowedNote = AllowedNoteEP;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractEP) ? ResalePractEP : null;
                        newExamineeExam.HandMadePassed = PassedPractEP == "сдан" ? (bool?)true : PassedPractEP == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeB == true && examineeExam.TypeExam_Id == 20)//idType=20 для практического В
                    {
                        newExamineeExam.Allowed = AllowedB;
                        newExamineeExam.AllowedNote = AllowedNoteB;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractB) ? ResalePractB : null;
                        newExamineeExam.HandMadePassed = PassedPractB == "сдан" ? (bool?)true : PassedPractB == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeC == true && examineeExam.TypeExam_Id == 21)//idType=21 для практического С
                    {
                        newExamineeExam.Allowed = AllowedC;
                        newExamineeExam.AllowedNote = AllowedNoteC;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractC) ? ResalePractC : null;
                        newExamineeExam.HandMadePassed = PassedPractC == "сдан" ? (bool?)true : PassedPractC == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeD == true && examineeExam.TypeExam_Id == 22)//idType=22 для практического D
                    {
                        newExamineeExam.Allowed = AllowedD;
                        newExamineeExam.AllowedNote = AllowedNoteD;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractD) ? ResalePractD : null;
                        newExamineeExam.HandMadePassed = PassedPractD == "сдан" ? (bool?)true : PassedPractD == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeE == true && examineeExam.TypeExam_Id == 23)//idType=23 для практического Е
                    {
                        newExamineeExam.Allowed = AllowedE;
                        newExamineeExam.AllowedNote = AllowedNoteE;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractE) ? ResalePractE : null;
                        newExamineeExam.HandMadePassed = PassedPractE == "сдан" ? (bool?)true : PassedPractE == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeF == true && examineeExam.TypeExam_Id == 24)//idType=24 для практического F
                    {
                        newExamineeExam.Allowed = AllowedF;
                        newExamineeExam.AllowedNote = AllowedNoteF;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractF) ? ResalePractF : null;
                        newExamineeExam.HandMadePassed = PassedPractF == "сдан" ? (bool?)true : PassedPractF == "не сдан" ? (bool?)false : null;
                    }
                    if (CategoryPracticeTM == true && examineeExam.TypeExam_Id == 28)//idType=28 для практического TM
                    {
                        newExamineeExam.Allowed = AllowedTM;
                        newExamineeExam.AllowedNote = AllowedNoteTM;
                        newExamineeExam.Resale = !string.IsNullOrEmpty(ResalePractTM) ? ResalePractTM : null;
                        newExamineeExam.HandMadePassed = PassedPractTM == "сдан" ? (bool?)true : PassedPractTM == "не сдан" ? (bool?)false : null;
                    }
                    // These eleven ids are exactly the ones the practice flags add. Only those new
                    // rows get EndDate set to the exam's ProtocolDate. Theory rows keep whatever
                    // EndDate Create gave them.
                    if(newExamineeExam.TypeExam_Id == 16 || newExamineeExam.TypeExam_Id == 17 || newExamineeExam.TypeExam_Id == 18 || newExamineeExam.TypeExam_Id == 19 
                        || newExamineeExam.TypeExam_Id == 20 || newExamineeExam.TypeExam_Id == 21 || newExamineeExam.TypeExam_Id == 22 
                        || newExamineeExam.TypeExam_Id == 23 || newExamineeExam.TypeExam_Id == 24 || newExamineeExam.TypeExam_Id == 26 || newExamineeExam.TypeExam_Id == 28)
                    {
                        // First throws if no Exam row has this Exam_Id, so _examId must point to
                        // an existing exam for practice types.
                        newExamineeExam.EndDate = uow.DbSet<Core.Data.Exam>().Where(x => x.Id == newExamineeExam.Exam_Id).First().ProtocolDate;
                    }
                    // The row is kept so the region step after saving can read its generated Id.
                    createdList.Add(newExamineeExam);
                }
                // Deactivation runs after all new rows are prepared, and all changes are saved
                // together by the SaveChanges below.
                foreach (var examineeExam in listForMarkNotActive)
                {
                    // The row is kept and only IsActive is cleared. First with the IsActive filter
                    // finds it, because these rows were confirmed active when they were loaded.
                    uow.DbSet<ExamineeExam>().Where(x => x.Id == examineeExam.Id && x.IsActive == true).First().IsActive = false;
                }
                try
                {
                    // One SaveChanges writes the updated reused rows, the created rows and the
                    // deactivations together.
                    uow.SaveChanges();
                    // For these two regions each created row's Id is read after the first save, so
                    // Inspection_Id ends up equal to the row's own Id. The second SaveChanges
                    // stores that. Other regions save only once.
                    if (IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 50 || IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 71)
                    {
                        foreach (ExamineeExam examineeExam in createdList)
                        {
                            examineeExam.Inspection_Id = examineeExam.Id;
                        }
                        uow.SaveChanges();
                    }
                    // The event fires only after the saves succeeded, with a new empty
                    // ExamineeExamView rather than the saved data. With exit false the method
                    // still returns true.
                    if (exit == true)
                        RaiseExecutionFinishedEvent(new ExamineeExamView());
                    return true;
                }
                catch (System.ApplicationException ex)
                {
                    // Only ApplicationException from the saving part is caught. It is shown with
                    // ExceptionHelper.GetFullMessage and the method returns false. Other exception
                    // types, and any exception raised before the try, leave the method.
                    _view.ShowMessage("Невозможно сохранить запись: " + ExceptionHelper.GetFullMessage(ex), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            // Reached only after a caught ApplicationException. Every validation failure has
            // already returned false above.
            return false;
        }

        
    }
}
