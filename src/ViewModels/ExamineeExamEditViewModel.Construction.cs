/*
 * Builds the starting state of the examinee-exam edit screen from the exam in properties[0], and
 * takes one of two paths depending on executeType. For a new record it draws an eight-character
 * password from a cryptographic random source and fills every per-category result and permission
 * property with defaults that depend on the current region code. For an existing record it loads
 * the active ExamineeExam rows named by the view's two id lists and resolves the examinee. It then
 * copies each row's Allowed values by TypeExam_Id, turns each row's pass data into status strings,
 * and derives the visible category columns from TypeExamNamesString. Both paths then store
 * _executeType, call ReloadAndFill, mark the model initialized and hand the column flags to the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using System.Text;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView>
    {
        /// <summary>
        /// Public field that starts as an empty string; nothing in the constructor below assigns
        /// it, so it still holds the empty string once construction ends.
        /// </summary>
        public string ExamineeLastExamSostString = "";

        /// <summary>
        /// Expects properties[0] to be a Core.Data.Exam in every case. When executeType is anything
        /// other than New, it also expects properties[1] to be an ExamineeExamView. A different
        /// type in either slot throws InvalidCastException, and an array that is too short throws
        /// IndexOutOfRangeException. The view has to be usable during construction, because
        /// SetExamClient and SetCategoryTable are called on it before the constructor returns.
        /// </summary>
        public ExamineeExamEditViewModel(ExecuteType executeType, ExamineeExamView item, IExamineeExamEditView view, object[] properties)
        {
            // Stored before anything else because both branches below may call
            // _view.SetExamClient, and the final SetCategoryTable call also goes through this
            // field.
            _view = view;

            //Показывать предупреждающее сообщение
            var regionOptionDAO = GetDAO<RegionOptionDAO>();
            // Both region options are read once, before the branch is chosen. The value fetched
            // here only matters in the edit branch, where it decides whether institution-sourced
            // records are fully editable.
            var permitPermissionRegionOption = regionOptionDAO.Get(210);//razresheni.
            // Warnings are switched on only when option 226 exists and its ValueData is exactly
            // the string "1". A missing option, "0", "true" or any other text leaves
            // _showWarningMessages untouched, so it keeps the value it had before this body ran.
            var showWarningMessageRegionOption = regionOptionDAO.Get(226);
            if (showWarningMessageRegionOption != null && showWarningMessageRegionOption.ValueData == "1")
                _showWarningMessages = true;

            // New path: nothing about an examinee is read from the database here. The password is
            // generated locally and the result and permission properties receive region-dependent
            // defaults.
            if (executeType == ExecuteType.New)
            {
                // The same properties[0] object supplies the exam id, the cached exam and its
                // client id. Each cast repeats the type check, so an object of the wrong type
                // fails at the first of them.
                _examId = ((Core.Data.Exam)properties[0]).Id;
                _currentExam = ((Core.Data.Exam)properties[0]);
                Exam_ExamClientId = ((Core.Data.Exam)properties[0]).ExamClient_Id;
                // SetExamClient runs only when ExamClient_Id has a value; with null, the view's
                // client is left as it was.
                if (Exam_ExamClientId.HasValue)
                    _view.SetExamClient(GetDAO<Exam_ExamClientDAO>().GetById(Exam_ExamClientId.Value));
                // The password has to start as an empty string rather than null, because the
                // generator loop below reads its Length and appends to it.
                _examineePassword = "";
                // Examinee identifiers and the institution guid are cleared, because a record
                // being created has no linked examinee or institution yet.
                _examineeId = null;
                _examineeIdForInsert = null;
                _institutionGuid = null;

                // The cryptographic provider is disposed by the using block as soon as the eighth
                // character has been appended.
                using (var rnd = new RNGCryptoServiceProvider())
                {
                    // One byte is drawn per attempt. Attempts rejected below add nothing to the
                    // password, so the loop can run more than eight times before it finishes.
                    var randomByte = new byte[1];
                    // Runs until exactly eight characters have been appended. Each pass appends at
                    // most one character, so the length stops at eight and never goes past it.
                    while (_examineePassword.Length < 8)
                    {
                        // Overwrites the one-element array in place with a fresh random byte on
                        // every pass.
                        rnd.GetBytes(randomByte);
                        // Rejection keeps the remainders evenly weighted. Bytes 0 to 251 are 252
                        // values, exactly six times 42, so each remainder 0 to 41 comes from six
                        // byte values. Accepting 252 to 255 as well would give remainders 0 to 3
                        // one extra source each and make those characters more likely.
                        if (randomByte[0] >= 252)
                        {
                            // A rejected byte starts the next pass without changing the password.
                            continue;
                        }

                        // Maps the byte to a code from 48 to 89. For example, byte 17 gives 48 +
                        // 17 = 65, the letter A in ASCII. Byte 59 gives 48 + 59 % 42 = 48 + 17 =
                        // 65 as well, which is one of the six bytes behind each remainder.
                        int charVal = 48 + randomByte[0] % 42;
                        // Codes 58 to 64 are the ASCII punctuation between the digit 9 and the
                        // letter A, which correspond to remainders 10 to 16. For example, byte 100
                        // gives 48 + 16 = 64, the @ sign, and is discarded.
                        if (charVal > 57 && charVal < 65)
                        {
                            // Skipped codes are thrown away like rejected bytes. That leaves 35
                            // equally likely symbols: the digits 0 to 9 and the upper-case letters
                            // A to Y.
                            continue;
                        }

                        // The cast turns the accepted code into its character, so the finished
                        // password is eight characters drawn from the digits and the letters A to
                        // Y.
                        _examineePassword += (char)charVal;
                    }
                }

                // Region codes 50 and 71 start a new record with every exam marked "не проходил"
                // and every Allowed flag null. All other regions start with "сдан" and Allowed
                // true. In both cases Resale is "Первично" and every AllowedNote is null.
                if (IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 50 || IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 71)
                {
                    // The theoretical and practical rows for the A subcategories come first, each
                    // as a Resale and Passed pair.
                    ResaleBEAI = "Первично";
                    PassedBEAI = "не проходил";
                    ResalePractAI = "Первично";
                    PassedPractAI = "не проходил";
                    ResaleBEAII = "Первично";
                    PassedBEAII = "не проходил";
                    ResalePractAII = "Первично";
                    PassedPractAII = "не проходил";
                    ResaleBEAIII = "Первично";
                    PassedBEAIII = "не проходил";
                    ResalePractAIII = "Первично";
                    PassedPractAIII = "не проходил";
                    ResaleBEAIV = "Первично";
                    PassedBEAIV = "не проходил";
                    ResalePractAIV = "Первично";
                    PassedPractAIV = "не проходил";
                    // The Эл.пр. group gets its BE and practical pairs in the same layout as the A
                    // subcategories.
                    ResaleBEEP = "Первично";
                    PassedBEEP = "не проходил";
                    ResalePractEP = "Первично";
                    PassedPractEP = "не проходил";

                    // Each letter category from B to F has a BE pair and an EM pair, and both
                    // share one practical pair. The practical properties are therefore assigned in
                    // both blocks, with the same value each time.
                    ResaleBEB = "Первично";
                    PassedBEB = "не проходил";
                    ResalePractB = "Первично";
                    PassedPractB = "не проходил";

                    ResaleEMB = "Первично";
                    PassedEMB = "не проходил";
                    ResalePractB = "Первично";
                    PassedPractB = "не проходил";

                    // C, D and E repeat the BE/EM layout of B, and each of their blocks writes the
                    // shared practical pair again with the same text.
                    ResaleBEC = "Первично";
                    PassedBEC = "не проходил";
                    ResalePractC = "Первично";
                    PassedPractC = "не проходил";

                    ResaleEMC = "Первично";
                    PassedEMC = "не проходил";
                    ResalePractC = "Первично";
                    PassedPractC = "не проходил";

                    ResaleBED = "Первично";
                    PassedBED = "не проходил";
                    ResalePractD = "Первично";
                    PassedPractD = "не проходил";

                    ResaleEMD = "Первично";
                    PassedEMD = "не проходил";
                    ResalePractD = "Первично";
                    PassedPractD = "не проходил";

                    ResaleBEE = "Первично";
                    PassedBEE = "не проходил";
                    ResalePractE = "Первично";
                    PassedPractE = "не проходил";

                    ResaleEME = "Первично";
                    PassedEME = "не проходил";
                    ResalePractE = "Первично";
                    PassedPractE = "не проходил";

                    // F follows the same layout, with the PDD pair placed between its BE and EM
                    // blocks.
                    ResaleBEF = "Первично";
                    PassedBEF = "не проходил";
                    ResalePractF = "Первично";
                    PassedPractF = "не проходил";

                    // PDD has a single Resale and Passed pair and no practical counterpart, unlike
                    // the letter categories.
                    ResalePDD = "Первично";
                    PassedPDD = "не проходил";

                    ResaleEMF = "Первично";
                    PassedEMF = "не проходил";
                    ResalePractF = "Первично";
                    PassedPractF = "не проходил";

                    // TM gets its own theory and practical pairs, matching the ТМ and ТМ(Пр)
                    // tokens that the edit branch checks.
                    ResaleBETM = "Первично";
                    PassedBETM = "не проходил";
                    ResalePractTM = "Первично";
                    PassedPractTM = "не проходил";

                    // Every permission is left undecided here. Together with the null notes, this
                    // means a fresh record in these two regions carries no permission and no note
                    // for any of the twelve categories.
                    AllowedAI = null;
                    AllowedNoteAI = null;
                    AllowedAII = null;
                    AllowedNoteAII = null;
                    AllowedAIII = null;
                    AllowedNoteAIII = null;
                    AllowedAIV = null;
                    AllowedNoteAIV = null;
                    AllowedEP = null;
                    AllowedNoteEP = null;
                    AllowedB = null;
                    AllowedNoteB = null;
                    AllowedC = null;
                    AllowedNoteC = null;
                    AllowedD = null;
                    AllowedNoteD = null;
                    AllowedE = null;
                    AllowedNoteE = null;
                    AllowedF = null;
                    AllowedNoteF = null;
                    AllowedPDD = null;
                    AllowedNotePDD = null;
                    AllowedTM = null;
                    AllowedNoteTM = null;
                }
                else
                {
                    // Every other region starts the new record as already passed. The property set
                    // and layout are the same as in the branch above; only the Passed text and the
                    // Allowed values differ.
                    ResaleBEAI = "Первично";
                    PassedBEAI = "сдан";
                    ResalePractAI = "Первично";
                    PassedPractAI = "сдан";
                    ResaleBEAII = "Первично";
                    PassedBEAII = "сдан";
                    ResalePractAII = "Первично";
                    PassedPractAII = "сдан";
                    ResaleBEAIII = "Первично";
                    PassedBEAIII = "сдан";
                    ResalePractAIII = "Первично";
                    PassedPractAIII = "сдан";
                    ResaleBEAIV = "Первично";
                    PassedBEAIV = "сдан";
                    ResalePractAIV = "Первично";
                    PassedPractAIV = "сдан";
                    ResaleBEEP = "Первично";
                    PassedBEEP = "сдан";
                    ResalePractEP = "Первично";
                    PassedPractEP = "сдан";

                    ResaleBEB = "Первично";
                    PassedBEB = "сдан";
                    ResalePractB = "Первично";
                    PassedPractB = "сдан";

                    ResaleEMB = "Первично";
                    PassedEMB = "сдан";
                    ResalePractB = "Первично";
                    PassedPractB = "сдан";

                    ResaleBEC = "Первично";
                    PassedBEC = "сдан";
                    ResalePractC = "Первично";
                    PassedPractC = "сдан";

                    ResaleEMC = "Первично";
                    PassedEMC = "сдан";
                    ResalePractC = "Первично";
                    PassedPractC = "сдан";

                    ResaleBED = "Первично";
                    PassedBED = "сдан";
                    ResalePractD = "Первично";
                    PassedPractD = "сдан";

                    ResaleEMD = "Первично";
                    PassedEMD = "сдан";
                    ResalePractD = "Первично";
                    PassedPractD = "сдан";

                    ResaleBEE = "Первично";
                    PassedBEE = "сдан";
                    ResalePractE = "Первично";
                    PassedPractE = "сдан";

                    ResaleEME = "Первично";
                    PassedEME = "сдан";
                    ResalePractE = "Первично";
                    PassedPractE = "сдан";

                    ResaleBEF = "Первично";
                    PassedBEF = "сдан";
                    ResalePractF = "Первично";
                    PassedPractF = "сдан";

                    ResalePDD = "Первично";
                    PassedPDD = "сдан";

                    // EMF shares ResalePractF and PassedPractF with BEF, so the F practical pair
                    // ends as "Первично" and "сдан" whichever block writes it last.
                    ResaleEMF = "Первично";
                    PassedEMF = "сдан";
                    ResalePractF = "Первично";
                    PassedPractF = "сдан";

                    ResaleBETM = "Первично";
                    PassedBETM = "сдан";
                    ResalePractTM = "Первично";
                    PassedPractTM = "сдан";

                    // Allowed starts true for all twelve categories here, while every AllowedNote
                    // stays null.
                    AllowedAI = true;
                    AllowedNoteAI = null;
                    AllowedAII = true;
                    AllowedNoteAII = null;
                    AllowedAIII = true;
                    AllowedNoteAIII = null;
                    AllowedAIV = true;
                    AllowedNoteAIV = null;
                    AllowedEP = true;
                    AllowedNoteEP = null;
                    AllowedB = true;
                    AllowedNoteB = null;
                    AllowedC = true;
                    AllowedNoteC = null;
                    AllowedD = true;
                    AllowedNoteD = null;
                    AllowedE = true;
                    AllowedNoteE = null;
                    AllowedF = true;
                    AllowedNoteF = null;
                    AllowedPDD = true;
                    AllowedNotePDD = null;
                    AllowedTM = true;
                    AllowedNoteTM = null;
                }
                // A record being created is fully editable in every region. In the edit branch,
                // this flag instead depends on the record's institution guid and on region option
                // 210.
                _AllowEditAllExamineeExams = true;
            }
            else
            {
                // Edit path: the exam data is taken from properties[0] exactly as in the New
                // branch, and the existing record comes from properties[1].
                _examId = ((Core.Data.Exam)properties[0]).Id;
                _currentExam = ((Core.Data.Exam)properties[0]);
                Exam_ExamClientId = ((Core.Data.Exam)properties[0]).ExamClient_Id;
                // As in the New branch, the view's client is set only when the exam carries an
                // ExamClient_Id.
                if (Exam_ExamClientId.HasValue)
                    _view.SetExamClient(GetDAO<Exam_ExamClientDAO>().GetById(Exam_ExamClientId.Value));

                // Whether the exam comes from an institution is read from the stored Exam row,
                // fetched again by id, rather than from the object passed in properties[0]. If
                // GetById returns null, reading Institution_Guid throws NullReferenceException.
                if (GetDAO<ExamDAO>().GetById(((Core.Data.Exam)properties[0]).Id).Institution_Guid != null)
                    IsFromInstitution = true;
                else
                    IsFromInstitution = false;

                // Any non-null Institution_Guid on the view marks the record as
                // institution-sourced. The same guid is kept in _institutionGuid below and filters
                // the institution rows.
                _examineeExamView = (ExamineeExamView)properties[1];
                if (_examineeExamView.Institution_Guid != null)
                    IsExamineeExamFromInstitution = true;
                else
                    IsExamineeExamFromInstitution = false;

                // Worked case: an institution record gets false when option 210 is missing or
                // holds "0", and true only when it holds exactly "1". A record with no guid gets
                // true whatever the option holds.
                if (_examineeExamView.Institution_Guid != null)//Если слушатель из ЦИР, см. настройку права НЦ делать любые изменения, иначе (слушатель не из ЦИР) прав меняет всегда.
                    _AllowEditAllExamineeExams = permitPermissionRegionOption != null && permitPermissionRegionOption.ValueData == "1";
                else//Слушатель не из ЦИР
                    _AllowEditAllExamineeExams = true;

                // The password is taken straight from the view, so an existing record keeps its
                // stored password and no new one is generated.
                _examineePassword = _examineeExamView.ExamineePassword;
                // This must be assigned before the institution id loop, because that loop's query
                // compares each row's Institution_Guid to this field.
                _institutionGuid = _examineeExamView.Institution_Guid;

                // Collects the active ExamineeExam rows for this record from both id lists. Local
                // ids are added first and institution ids after them, and that order decides which
                // row wins when several rows map to the same category below.
                var examineeExams = new List<ExamineeExam>();

                // ExamineeExamIds holds comma-separated local row ids, such as "15,16". A null or
                // empty string skips this lookup entirely.
                if (!string.IsNullOrEmpty(_examineeExamView.ExamineeExamIds))
                {
                    // Split(',') keeps empty pieces, so a trailing comma as in "15," produces an
                    // empty string, and Convert.ToInt64 rejects it.
                    foreach (string id in _examineeExamView.ExamineeExamIds.Split(','))
                    {
                        // Each piece becomes a local ExamineeExam id. Convert.ToInt64 throws
                        // FormatException for a piece that is not a whole number, and
                        // OverflowException for a value outside the long range.
                        long longID = Convert.ToInt64(id);
                        // Only active rows count, and each query runs through a fresh UnitOfWork.
                        // A missing or inactive row is skipped without error, but more than one
                        // active match makes SingleOrDefault throw InvalidOperationException. When
                        // the row exists, an identical second query loads it again to add it to
                        // the list.
                        if ((from x in new UnitOfWork().DbSet<ExamineeExam>() where x.Id == longID && x.IsActive select x).SingleOrDefault() != null)
                            examineeExams.Add((from x in new UnitOfWork().DbSet<ExamineeExam>() where x.Id == longID && x.IsActive select x).Single());
                    }
                }
                // InstitutionExamineeExamIds uses the institution's own numbering, so its ids are
                // matched against Institution_Id together with the record's guid rather than
                // against Id.
                if (!string.IsNullOrEmpty(_examineeExamView.InstitutionExamineeExamIds))
                {
                    // Pieces are parsed the same way as the local ids above, with the same
                    // exceptions.
                    foreach (string id in _examineeExamView.InstitutionExamineeExamIds.Split(','))
                    {
                        long longID = Convert.ToInt64(id);
                        // A row with a matching Institution_Id but a different Institution_Guid is
                        // excluded. The two-query pattern is the same as above: absent or inactive
                        // rows are skipped, and several active matches throw.
                        if ((from x in new UnitOfWork().DbSet<ExamineeExam>() where x.Institution_Id == longID && x.Institution_Guid == _institutionGuid && x.IsActive select x).SingleOrDefault() != null)
                            examineeExams.Add((from x in new UnitOfWork().DbSet<ExamineeExam>() where x.Institution_Id == longID && x.Institution_Guid == _institutionGuid && x.IsActive select x).Single());
                    }
                }

                // Both lists hold one entry per loaded row, in the order the rows were added; only
                // the first entry of each is used below.
                var examineeIds = examineeExams.Select(x => x.Examinee_Id).ToList();
                var institutionExamineeIds = examineeExams.Select(x => x.InstitutionExaminee_Id).ToList();

                // When no rows were loaded, both lists are empty, and _examineeId and
                // _institutionexamineeId keep the values they held before this point.
                if (examineeIds.Count > 0)
                    _examineeId = examineeIds.First();
                if (institutionExamineeIds.Count > 0)
                    _institutionexamineeId = institutionExamineeIds.First();


                // The examinee is looked up by local id first. Only when that gives no result and
                // an institution examinee id exists does the code fall back to GetByInstitutionId
                // with the record's guid.
                var examineeView = _examineeId != null ? GetDAO<ExamineeViewDAO>().GetById((long)_examineeId) : null;
                // The fallback depends only on a null result. A local id that finds an examinee
                // skips the institution lookup, even when an institution id is also known.
                if (examineeView == null && _institutionexamineeId != null)
                    examineeView = GetDAO<ExamineeViewDAO>().GetByInstitutionId(_institutionexamineeId.Value, _institutionGuid);
                // Stores the local Id of whichever examinee view was found, including one reached
                // through the institution lookup. examineeView must be non-null here, because its
                // Id is read without a check.
                _examineeIdForInsert = examineeView.Id;

                // Clears the listed permission pairs, so any of them with no loaded row of its own
                // ends the loop below with Allowed and AllowedNote null.
                AllowedAI = null;
                AllowedNoteAI = null;
                AllowedAII = null;
                AllowedNoteAII = null;
                AllowedAIII = null;
                AllowedNoteAIII = null;
                AllowedAIV = null;
                AllowedNoteAIV = null;
                AllowedB = null;
                AllowedNoteB = null;
                AllowedC = null;
                AllowedNoteC = null;
                AllowedD = null;
                AllowedNoteD = null;
                AllowedE = null;
                AllowedNoteE = null;
                AllowedF = null;
                AllowedNoteF = null;
                AllowedPDD = null;
                AllowedNotePDD = null;
                AllowedEP = null;
                AllowedNoteEP = null;

                // Maps each row's TypeExam_Id to one category's permission pair. Every test is a
                // separate if, several ids share a pair, and an id with no branch changes nothing.
                // Rows are visited in list order, so when two rows map to the same pair the later
                // row's values stay. For example, rows with ids 2 and then 20 both write AllowedB,
                // and the id 20 row decides it.
                foreach (var examineeExam in examineeExams)
                {
                    // Ids 1, 101 and 16 all feed the AI pair.
                    if (examineeExam.TypeExam_Id == 1)
                    {
                        AllowedAI = examineeExam.Allowed;
                        AllowedNoteAI = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 101)
                    {
                        AllowedAI = examineeExam.Allowed;
                        AllowedNoteAI = examineeExam.AllowedNote;
                    }
                    // Ids 7 and 17 feed AII; ids 8, 108 and 18 feed AIII; ids 9 and 19 feed AIV.
                    if (examineeExam.TypeExam_Id == 7)
                    {
                        AllowedAII = examineeExam.Allowed;
                        AllowedNoteAII = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 8)
                    {
                        AllowedAIII = examineeExam.Allowed;
                        AllowedNoteAIII = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 108)
                    {
                        AllowedAIII = examineeExam.Allowed;
                        AllowedNoteAIII = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 9)
                    {
                        AllowedAIV = examineeExam.Allowed;
                        AllowedNoteAIV = examineeExam.AllowedNote;
                    }
                    // Ids 2, 11 and 20 feed B; ids 3, 12 and 21 feed C; ids 4, 13 and 22 feed D;
                    // ids 5, 14 and 23 feed E.
                    if (examineeExam.TypeExam_Id == 2)
                    {
                        AllowedB = examineeExam.Allowed;
                        AllowedNoteB = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 3)
                    {
                        AllowedC = examineeExam.Allowed;
                        AllowedNoteC = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 4)
                    {
                        AllowedD = examineeExam.Allowed;
                        AllowedNoteD = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 5)
                    {
                        AllowedE = examineeExam.Allowed;
                        AllowedNoteE = examineeExam.AllowedNote;
                    }
                    // Id 6 is the only source for the PDD pair.
                    if (examineeExam.TypeExam_Id == 6)
                    {
                        AllowedPDD = examineeExam.Allowed;
                        AllowedNotePDD = examineeExam.AllowedNote;
                    }
                    // Ids 10, 15 and 24 feed F.
                    if (examineeExam.TypeExam_Id == 10)
                    {
                        AllowedF = examineeExam.Allowed;
                        AllowedNoteF = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 11)
                    {
                        AllowedB = examineeExam.Allowed;
                        AllowedNoteB = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 12)
                    {
                        AllowedC = examineeExam.Allowed;
                        AllowedNoteC = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 13)
                    {
                        AllowedD = examineeExam.Allowed;
                        AllowedNoteD = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 14)
                    {
                        AllowedE = examineeExam.Allowed;
                        AllowedNoteE = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 15)
                    {
                        AllowedF = examineeExam.Allowed;
                        AllowedNoteF = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 16)
                    {
                        AllowedAI = examineeExam.Allowed;
                        AllowedNoteAI = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 17)
                    {
                        AllowedAII = examineeExam.Allowed;
                        AllowedNoteAII = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 18)
                    {
                        AllowedAIII = examineeExam.Allowed;
                        AllowedNoteAIII = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 19)
                    {
                        AllowedAIV = examineeExam.Allowed;
                        AllowedNoteAIV = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 20)
                    {
                        AllowedB = examineeExam.Allowed;
                        AllowedNoteB = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 21)
                    {
                        AllowedC = examineeExam.Allowed;
                        AllowedNoteC = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 22)
                    {
                        AllowedD = examineeExam.Allowed;
                        AllowedNoteD = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 23)
                    {
                        AllowedE = examineeExam.Allowed;
                        AllowedNoteE = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 24)
                    {
                        AllowedF = examineeExam.Allowed;
                        AllowedNoteF = examineeExam.AllowedNote;
                    }
                    // Ids 25 and 26 feed EP, and ids 27 and 28 feed TM. These are the same ids the
                    // status blocks below read for Эл.пр., Эл.пр.(Пр), ТМ and ТМ(Пр).
                    if (examineeExam.TypeExam_Id == 25)
                    {
                        AllowedEP = examineeExam.Allowed;
                        AllowedNoteEP = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 26)
                    {
                        AllowedEP = examineeExam.Allowed;
                        AllowedNoteEP = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 27)
                    {
                        AllowedTM = examineeExam.Allowed;
                        AllowedNoteTM = examineeExam.AllowedNote;
                    }
                    if (examineeExam.TypeExam_Id == 28)
                    {
                        AllowedTM = examineeExam.Allowed;
                        AllowedNoteTM = examineeExam.AllowedNote;
                    }
                }

                // TypeExamNamesString is a comma-separated list of category tokens. Every check
                // below appends a comma and searches for the token followed by a comma, so the
                // last token matches like the others. For example, "AI,B(БЭ),ПДД" becomes
                // "AI,B(БЭ),ПДД,", which contains "ПДД,"; the text "AI(Пр)," does not contain
                // "AI,".
                var categoryText = _examineeExamView.TypeExamNamesString;
                // When the AI token is present, a row with TypeExam_Id 1 or 101 must be in
                // examineeExams, because First throws InvalidOperationException when nothing
                // matches. When the token is absent, the pair falls back to "Первично" and "не
                // проходил".
                if (categoryText != null && (categoryText + ",").IndexOf("AI,") != -1)
                {
                    ResaleBEAI = examineeExams.First(x => x.TypeExam_Id == 1 || x.TypeExam_Id == 101).Resale;
                    // Status is chosen in a fixed order. A set HandMadePassed wins, with true
                    // giving "сдан" and false giving "не сдан"; the computed result is used only
                    // when HandMadePassed is null. For example, HandMadePassed false with Passed
                    // true still gives "не сдан".
                    if (examineeExams.First(x => x.TypeExam_Id == 1 || x.TypeExam_Id == 101).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 1 || x.TypeExam_Id == 101).HandMadePassed)
                        PassedBEAI = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 1 || x.TypeExam_Id == 101).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 1 || x.TypeExam_Id == 101).HandMadePassed)
                        PassedBEAI = "не сдан";
                    else
                    {
                        // Without a manual value, Passed equal to true gives "сдан". Otherwise, a
                        // non-null IsNotEnded of any value gives "не сдан", and a null IsNotEnded
                        // gives "не проходил". Passed null and Passed false behave the same here.
                        if (examineeExams.First(x => x.TypeExam_Id == 1 || x.TypeExam_Id == 101).Passed == true)
                            PassedBEAI = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 1 || x.TypeExam_Id == 101).IsNotEnded != null)
                            PassedBEAI = "не сдан";
                        else
                            PassedBEAI = "не проходил";
                    }
                }
                else
                {
                    // A category that is not listed gets the same texts the New branch uses for
                    // regions 50 and 71.
                    ResaleBEAI = "Первично";
                    PassedBEAI = "не проходил";
                }

                // AII is read from id 7 alone; the order for resolving its status is the same as
                // in the AI block.
                if (categoryText != null && (categoryText + ",").IndexOf("AII,") != -1)
                {
                    // Resale is copied from the row as stored, so the text shown is whatever the
                    // row holds rather than a fixed default.
                    ResaleBEAII = examineeExams.First(x => x.TypeExam_Id == 7).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 7).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 7).HandMadePassed)
                        PassedBEAII = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 7).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 7).HandMadePassed)
                        PassedBEAII = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 7).Passed == true)
                            PassedBEAII = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 7).IsNotEnded != null)
                            PassedBEAII = "не сдан";
                        else
                            PassedBEAII = "не проходил";
                    }
                }
                else
                {
                    ResaleBEAII = "Первично";
                    PassedBEAII = "не проходил";
                }

                // AIII accepts either id 8 or id 108, and First takes whichever of the two appears
                // first in examineeExams.
                if (categoryText != null && (categoryText + ",").IndexOf("AIII,") != -1)
                {
                    ResaleBEAIII = examineeExams.First(x => x.TypeExam_Id == 8 || x.TypeExam_Id == 108).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 8 || x.TypeExam_Id == 108).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 8 || x.TypeExam_Id == 108).HandMadePassed)
                        PassedBEAIII = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 8 || x.TypeExam_Id == 108).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 8 || x.TypeExam_Id == 108).HandMadePassed)
                        PassedBEAIII = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 8 || x.TypeExam_Id == 108).Passed == true)
                            PassedBEAIII = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 8 || x.TypeExam_Id == 108).IsNotEnded != null)
                            PassedBEAIII = "не сдан";
                        else
                            PassedBEAIII = "не проходил";
                    }
                }
                else
                {
                    ResaleBEAIII = "Первично";
                    PassedBEAIII = "не проходил";
                }

                // AIV is read from id 9 alone.
                if (categoryText != null && (categoryText + ",").IndexOf("AIV,") != -1)
                {
                    ResaleBEAIV = examineeExams.First(x => x.TypeExam_Id == 9).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 9).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 9).HandMadePassed)
                        PassedBEAIV = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 9).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 9).HandMadePassed)
                        PassedBEAIV = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 9).Passed == true)
                            PassedBEAIV = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 9).IsNotEnded != null)
                            PassedBEAIV = "не сдан";
                        else
                            PassedBEAIV = "не проходил";
                    }
                }
                else
                {
                    ResaleBEAIV = "Первично";
                    PassedBEAIV = "не проходил";
                }

                #region "Экстерн"

                // The Эл.пр. token reads row 25 for the theoretical pair. Its practical token,
                // "Эл.пр.(Пр),", is read from row 26 further down.
                if (categoryText != null && (categoryText + ",").IndexOf("Эл.пр.,") != -1)
                {
                    ResaleBEEP = examineeExams.First(x => x.TypeExam_Id == 25).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 25).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 25).HandMadePassed)
                        PassedBEEP = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 25).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 25).HandMadePassed)
                        PassedBEEP = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 25).Passed == true)
                            PassedBEEP = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 25).IsNotEnded != null)
                            PassedBEEP = "не сдан";
                        else
                            PassedBEEP = "не проходил";
                    }
                }
                else
                {
                    ResaleBEEP = "Первично";
                    PassedBEEP = "не проходил";
                }

                // B(БЭ) maps to row 2 and fills ResaleBEB and PassedBEB. The ЭМ variant of B
                // follows, reading row 11 into separate properties.
                if (categoryText != null && (categoryText + ",").IndexOf("B(БЭ),") != -1)
                {
                    ResaleBEB = examineeExams.First(x => x.TypeExam_Id == 2).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 2).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 2).HandMadePassed)
                        PassedBEB = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 2).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 2).HandMadePassed)
                        PassedBEB = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 2).Passed == true)
                            PassedBEB = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 2).IsNotEnded != null)
                            PassedBEB = "не сдан";
                        else
                            PassedBEB = "не проходил";
                    }
                }
                else
                {
                    ResaleBEB = "Первично";
                    PassedBEB = "не проходил";
                }

                // B(ЭМ) fills the EM pair from row 11 and leaves the BE pair above untouched.
                if (categoryText != null && (categoryText + ",").IndexOf("B(ЭМ),") != -1)
                {
                    ResaleEMB = examineeExams.First(x => x.TypeExam_Id == 11).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 11).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 11).HandMadePassed)
                        PassedEMB = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 11).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 11).HandMadePassed)
                        PassedEMB = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 11).Passed == true)
                            PassedEMB = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 11).IsNotEnded != null)
                            PassedEMB = "не сдан";
                        else
                            PassedEMB = "не проходил";
                    }
                }
                else
                {
                    ResaleEMB = "Первично";
                    PassedEMB = "не проходил";
                }

                // C is split the same way: C(БЭ) reads row 3 and C(ЭМ) reads row 12.
                if (categoryText != null && (categoryText + ",").IndexOf("C(БЭ),") != -1)
                {
                    ResaleBEC = examineeExams.First(x => x.TypeExam_Id == 3).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 3).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 3).HandMadePassed)
                        PassedBEC = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 3).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 3).HandMadePassed)
                        PassedBEC = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 3).Passed == true)
                            PassedBEC = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 3).IsNotEnded != null)
                            PassedBEC = "не сдан";
                        else
                            PassedBEC = "не проходил";
                    }
                }
                else
                {
                    ResaleBEC = "Первично";
                    PassedBEC = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("C(ЭМ),") != -1)
                {
                    ResaleEMC = examineeExams.First(x => x.TypeExam_Id == 12).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 12).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 12).HandMadePassed)
                        PassedEMC = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 12).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 12).HandMadePassed)
                        PassedEMC = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 12).Passed == true)
                            PassedEMC = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 12).IsNotEnded != null)
                            PassedEMC = "не сдан";
                        else
                            PassedEMC = "не проходил";
                    }
                }
                else
                {
                    ResaleEMC = "Первично";
                    PassedEMC = "не проходил";
                }

                // D(БЭ) reads row 4 and D(ЭМ) reads row 13.
                if (categoryText != null && (categoryText + ",").IndexOf("D(БЭ),") != -1)
                {
                    ResaleBED = examineeExams.First(x => x.TypeExam_Id == 4).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 4).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 4).HandMadePassed)
                        PassedBED = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 4).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 4).HandMadePassed)
                        PassedBED = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 4).Passed == true)
                            PassedBED = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 4).IsNotEnded != null)
                            PassedBED = "не сдан";
                        else
                            PassedBED = "не проходил";
                    }
                }
                else
                {
                    ResaleBED = "Первично";
                    PassedBED = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("D(ЭМ),") != -1)
                {
                    ResaleEMD = examineeExams.First(x => x.TypeExam_Id == 13).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 13).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 13).HandMadePassed)
                        PassedEMD = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 13).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 13).HandMadePassed)
                        PassedEMD = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 13).Passed == true)
                            PassedEMD = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 13).IsNotEnded != null)
                            PassedEMD = "не сдан";
                        else
                            PassedEMD = "не проходил";
                    }
                }
                else
                {
                    ResaleEMD = "Первично";
                    PassedEMD = "не проходил";
                }

                // E(БЭ) reads row 5 and E(ЭМ) reads row 14.
                if (categoryText != null && (categoryText + ",").IndexOf("E(БЭ),") != -1)
                {
                    ResaleBEE = examineeExams.First(x => x.TypeExam_Id == 5).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 5).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 5).HandMadePassed)
                        PassedBEE = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 5).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 5).HandMadePassed)
                        PassedBEE = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 5).Passed == true)
                            PassedBEE = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 5).IsNotEnded != null)
                            PassedBEE = "не сдан";
                        else
                            PassedBEE = "не проходил";
                    }
                }
                else
                {
                    ResaleBEE = "Первично";
                    PassedBEE = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("E(ЭМ),") != -1)
                {
                    ResaleEME = examineeExams.First(x => x.TypeExam_Id == 14).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 14).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 14).HandMadePassed)
                        PassedEME = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 14).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 14).HandMadePassed)
                        PassedEME = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 14).Passed == true)
                            PassedEME = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 14).IsNotEnded != null)
                            PassedEME = "не сдан";
                        else
                            PassedEME = "не проходил";
                    }
                }
                else
                {
                    ResaleEME = "Первично";
                    PassedEME = "не проходил";
                }

                // F(БЭ) reads row 10, not row 6, and F(ЭМ) reads row 15; row 6 belongs to ПДД.
                if (categoryText != null && (categoryText + ",").IndexOf("F(БЭ),") != -1)
                {
                    ResaleBEF = examineeExams.First(x => x.TypeExam_Id == 10).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 10).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 10).HandMadePassed)
                        PassedBEF = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 10).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 10).HandMadePassed)
                        PassedBEF = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 10).Passed == true)
                            PassedBEF = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 10).IsNotEnded != null)
                            PassedBEF = "не сдан";
                        else
                            PassedBEF = "не проходил";
                    }
                }
                else
                {
                    ResaleBEF = "Первично";
                    PassedBEF = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("F(ЭМ),") != -1)
                {
                    ResaleEMF = examineeExams.First(x => x.TypeExam_Id == 15).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 15).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 15).HandMadePassed)
                        PassedEMF = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 15).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 15).HandMadePassed)
                        PassedEMF = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 15).Passed == true)
                            PassedEMF = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 15).IsNotEnded != null)
                            PassedEMF = "не сдан";
                        else
                            PassedEMF = "не проходил";
                    }
                }
                else
                {
                    ResaleEMF = "Первично";
                    PassedEMF = "не проходил";
                }

                // The search for "ТМ," does not match "ТМ(Пр),", because a bracket rather than a
                // comma follows ТМ there, so theory and practice for TM stay apart. Row 27
                // supplies the theory result.
                if (categoryText != null && (categoryText + ",").IndexOf("ТМ,") != -1)
                {
                    ResaleBETM = examineeExams.First(x => x.TypeExam_Id == 27).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 27).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 27).HandMadePassed)
                        PassedBETM = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 27).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 27).HandMadePassed)
                        PassedBETM = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 27).Passed == true)
                            PassedBETM = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 27).IsNotEnded != null)
                            PassedBETM = "не сдан";
                        else
                            PassedBETM = "не проходил";
                    }
                }
                else
                {
                    ResaleBETM = "Первично";
                    PassedBETM = "не проходил";
                }

                // ПДД reads row 6 and has no practical counterpart.
                if (categoryText != null && (categoryText + ",").IndexOf("ПДД,") != -1)
                {
                    ResalePDD = examineeExams.First(x => x.TypeExam_Id == 6).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 6).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 6).HandMadePassed)
                        PassedPDD = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 6).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 6).HandMadePassed)
                        PassedPDD = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 6).Passed == true)
                            PassedPDD = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 6).IsNotEnded != null)
                            PassedPDD = "не сдан";
                        else
                            PassedPDD = "не проходил";
                    }
                }
                else
                {
                    ResalePDD = "Первично";
                    PassedPDD = "не проходил";
                }

                // Practical results come from the "(Пр)" tokens and rows 16 to 24, 26 and 28, and
                // each fills a ResalePract and PassedPract pair. For example, "AI(Пр)" reads row
                // 16.
                if (categoryText != null && (categoryText + ",").IndexOf("AI(Пр),") != -1)
                {
                    ResalePractAI = examineeExams.First(x => x.TypeExam_Id == 16).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 16).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 16).HandMadePassed)
                        PassedPractAI = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 16).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 16).HandMadePassed)
                        PassedPractAI = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 16).Passed == true)
                            PassedPractAI = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 16).IsNotEnded != null)
                            PassedPractAI = "не сдан";
                        else
                            PassedPractAI = "не проходил";
                    }
                }
                else
                {
                    ResalePractAI = "Первично";
                    PassedPractAI = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("AII(Пр),") != -1)
                {
                    ResalePractAII = examineeExams.First(x => x.TypeExam_Id == 17).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 17).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 17).HandMadePassed)
                        PassedPractAII = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 17).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 17).HandMadePassed)
                        PassedPractAII = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 17).Passed == true)
                            PassedPractAII = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 17).IsNotEnded != null)
                            PassedPractAII = "не сдан";
                        else
                            PassedPractAII = "не проходил";
                    }
                }
                else
                {
                    ResalePractAII = "Первично";
                    PassedPractAII = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("AIII(Пр),") != -1)
                {
                    ResalePractAIII = examineeExams.First(x => x.TypeExam_Id == 18).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 18).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 18).HandMadePassed)
                        PassedPractAIII = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 18).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 18).HandMadePassed)
                        PassedPractAIII = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 18).Passed == true)
                            PassedPractAIII = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 18).IsNotEnded != null)
                            PassedPractAIII = "не сдан";
                        else
                            PassedPractAIII = "не проходил";
                    }
                }
                else
                {
                    ResalePractAIII = "Первично";
                    PassedPractAIII = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("AIV(Пр),") != -1)
                {
                    ResalePractAIV = examineeExams.First(x => x.TypeExam_Id == 19).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 19).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 19).HandMadePassed)
                        PassedPractAIV = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 19).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 19).HandMadePassed)
                        PassedPractAIV = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 19).Passed == true)
                            PassedPractAIV = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 19).IsNotEnded != null)
                            PassedPractAIV = "не сдан";
                        else
                            PassedPractAIV = "не проходил";
                    }
                }
                else
                {
                    ResalePractAIV = "Первично";
                    PassedPractAIV = "не проходил";
                }

                // Эл.пр.(Пр) reads row 26 into the EP practical pair.
                if (categoryText != null && (categoryText + ",").IndexOf("Эл.пр.(Пр),") != -1)
                {
                    ResalePractEP = examineeExams.First(x => x.TypeExam_Id == 26).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 26).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 26).HandMadePassed)
                        PassedPractEP = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 26).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 26).HandMadePassed)
                        PassedPractEP = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 26).Passed == true)
                            PassedPractEP = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 26).IsNotEnded != null)
                            PassedPractEP = "не сдан";
                        else
                            PassedPractEP = "не проходил";
                    }
                }
                else
                {
                    ResalePractEP = "Первично";
                    PassedPractEP = "не проходил";
                }

                // The practical B pair has row 20 as its only source. Unlike in the New branch, no
                // ЭМ block writes the practical pairs here.
                if (categoryText != null && (categoryText + ",").IndexOf("B(Пр),") != -1)
                {
                    ResalePractB = examineeExams.First(x => x.TypeExam_Id == 20).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 20).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 20).HandMadePassed)
                        PassedPractB = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 20).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 20).HandMadePassed)
                        PassedPractB = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 20).Passed == true)
                            PassedPractB = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 20).IsNotEnded != null)
                            PassedPractB = "не сдан";
                        else
                            PassedPractB = "не проходил";
                    }
                }
                else
                {
                    ResalePractB = "Первично";
                    PassedPractB = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("C(Пр),") != -1)
                {
                    ResalePractC = examineeExams.First(x => x.TypeExam_Id == 21).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 21).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 21).HandMadePassed)
                        PassedPractC = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 21).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 21).HandMadePassed)
                        PassedPractC = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 21).Passed == true)
                            PassedPractC = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 21).IsNotEnded != null)
                            PassedPractC = "не сдан";
                        else
                            PassedPractC = "не проходил";
                    }
                }
                else
                {
                    ResalePractC = "Первично";
                    PassedPractC = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("D(Пр),") != -1)
                {
                    ResalePractD = examineeExams.First(x => x.TypeExam_Id == 22).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 22).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 22).HandMadePassed)
                        PassedPractD = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 22).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 22).HandMadePassed)
                        PassedPractD = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 22).Passed == true)
                            PassedPractD = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 22).IsNotEnded != null)
                            PassedPractD = "не сдан";
                        else
                            PassedPractD = "не проходил";
                    }
                }
                else
                {
                    ResalePractD = "Первично";
                    PassedPractD = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("E(Пр),") != -1)
                {
                    ResalePractE = examineeExams.First(x => x.TypeExam_Id == 23).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 23).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 23).HandMadePassed)
                        PassedPractE = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 23).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 23).HandMadePassed)
                        PassedPractE = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 23).Passed == true)
                            PassedPractE = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 23).IsNotEnded != null)
                            PassedPractE = "не сдан";
                        else
                            PassedPractE = "не проходил";
                    }
                }
                else
                {
                    ResalePractE = "Первично";
                    PassedPractE = "не проходил";
                }

                if (categoryText != null && (categoryText + ",").IndexOf("F(Пр),") != -1)
                {
                    ResalePractF = examineeExams.First(x => x.TypeExam_Id == 24).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 24).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 24).HandMadePassed)
                        PassedPractF = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 24).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 24).HandMadePassed)
                        PassedPractF = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 24).Passed == true)
                            PassedPractF = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 24).IsNotEnded != null)
                            PassedPractF = "не сдан";
                        else
                            PassedPractF = "не проходил";
                    }
                }
                else
                {
                    ResalePractF = "Первично";
                    PassedPractF = "не проходил";
                }

                // Row 28 supplies the TM practical pair.
                if (categoryText != null && (categoryText + ",").IndexOf("ТМ(Пр),") != -1)
                {
                    ResalePractTM = examineeExams.First(x => x.TypeExam_Id == 28).Resale;
                    if (examineeExams.First(x => x.TypeExam_Id == 28).HandMadePassed.HasValue && (bool)examineeExams.First(x => x.TypeExam_Id == 28).HandMadePassed)
                        PassedPractTM = "сдан";
                    else if (examineeExams.First(x => x.TypeExam_Id == 28).HandMadePassed.HasValue && !(bool)examineeExams.First(x => x.TypeExam_Id == 28).HandMadePassed)
                        PassedPractTM = "не сдан";
                    else
                    {
                        if (examineeExams.First(x => x.TypeExam_Id == 28).Passed == true)
                            PassedPractTM = "сдан";
                        else if (examineeExams.First(x => x.TypeExam_Id == 28).IsNotEnded != null)
                            PassedPractTM = "не сдан";
                        else
                            PassedPractTM = "не проходил";
                    }
                }
                else
                {
                    ResalePractTM = "Первично";
                    PassedPractTM = "не проходил";
                }


                #endregion


                #region Отображение колонок

                // Column visibility uses the same token-plus-comma test as the status blocks. A
                // column is therefore shown exactly when its status above came from a loaded row
                // and not from the fallback.
                if (categoryText != null)
                {
                    // Each flag is true when its token occurs anywhere in the padded list; the
                    // ternary only turns the index test into a bool. For example, with
                    // "AII,C(ЭМ)", CategoryAII and CategoryC2 are true and every other flag is
                    // false.
                    CategoryAI = ((categoryText + ",").IndexOf("AI,") == -1) ? false : true;
                    CategoryAII = ((categoryText + ",").IndexOf("AII,") == -1) ? false : true;
                    CategoryAIII = ((categoryText + ",").IndexOf("AIII,") == -1) ? false : true;
                    CategoryAIV = ((categoryText + ",").IndexOf("AIV,") == -1) ? false : true;
                    CategoryEP = ((categoryText + ",").IndexOf("Эл.пр.,") == -1) ? false : true;
                    CategoryB = ((categoryText + ",").IndexOf("B(БЭ),") == -1) ? false : true;
                    CategoryC = ((categoryText + ",").IndexOf("C(БЭ),") == -1) ? false : true;
                    CategoryD = ((categoryText + ",").IndexOf("D(БЭ),") == -1) ? false : true;
                    CategoryE = ((categoryText + ",").IndexOf("E(БЭ),") == -1) ? false : true;
                    CategoryF = ((categoryText + ",").IndexOf("F(БЭ),") == -1) ? false : true;

                    // Flags with the suffix 2 follow the ЭМ tokens and are kept apart from the БЭ
                    // flags above.
                    CategoryB2 = ((categoryText + ",").IndexOf("B(ЭМ),") == -1) ? false : true;
                    CategoryC2 = ((categoryText + ",").IndexOf("C(ЭМ),") == -1) ? false : true;
                    CategoryD2 = ((categoryText + ",").IndexOf("D(ЭМ),") == -1) ? false : true;
                    CategoryE2 = ((categoryText + ",").IndexOf("E(ЭМ),") == -1) ? false : true;
                    CategoryF2 = ((categoryText + ",").IndexOf("F(ЭМ),") == -1) ? false : true;
                    CategoryTM = ((categoryText + ",").IndexOf("ТМ,") == -1) ? false : true;
                    CategoryPDD = ((categoryText + ",").IndexOf("ПДД,") == -1) ? false : true;
                    // The Practice flags follow the "(Пр)" tokens, one for each practical status
                    // pair filled above.
                    CategoryPracticeAI = ((categoryText + ",").IndexOf("AI(Пр),") == -1) ? false : true;
                    CategoryPracticeAII = ((categoryText + ",").IndexOf("AII(Пр),") == -1) ? false : true;
                    CategoryPracticeAIII = ((categoryText + ",").IndexOf("AIII(Пр),") == -1) ? false : true;
                    CategoryPracticeAIV = ((categoryText + ",").IndexOf("AIV(Пр),") == -1) ? false : true;
                    CategoryPracticeEP = ((categoryText + ",").IndexOf("Эл.пр.(Пр),") == -1) ? false : true;
                    CategoryPracticeB = ((categoryText + ",").IndexOf("B(Пр),") == -1) ? false : true;
                    CategoryPracticeC = ((categoryText + ",").IndexOf("C(Пр),") == -1) ? false : true;
                    CategoryPracticeD = ((categoryText + ",").IndexOf("D(Пр),") == -1) ? false : true;
                    CategoryPracticeE = ((categoryText + ",").IndexOf("E(Пр),") == -1) ? false : true;
                    CategoryPracticeF = ((categoryText + ",").IndexOf("F(Пр),") == -1) ? false : true;
                    CategoryPracticeTM = ((categoryText + ",").IndexOf("ТМ(Пр),") == -1) ? false : true;
                }
                else
                {
                    // A null category list hides every column.
                    CategoryAI = false;
                    CategoryAII = false;
                    CategoryAIII = false;
                    CategoryAIV = false;
                    CategoryEP = false;
                    CategoryB = false;
                    CategoryC = false;
                    CategoryD = false;
                    CategoryE = false;
                    CategoryF = false;

                    CategoryB2 = false;
                    CategoryC2 = false;
                    CategoryD2 = false;
                    CategoryE2 = false;
                    CategoryF2 = false;
                    CategoryTM = false;
                    CategoryPDD = false;
                    CategoryPracticeAI = false;
                    CategoryPracticeAII = false;
                    CategoryPracticeAIII = false;
                    CategoryPracticeAIV = false;
                    CategoryPracticeEP = false;
                    CategoryPracticeB = false;
                    CategoryPracticeC = false;
                    CategoryPracticeD = false;
                    CategoryPracticeE = false;
                    CategoryPracticeF = false;
                    CategoryPracticeTM = false;
                }

                #endregion
            }

            // Stored only after both branches have run; the branches read the executeType
            // parameter instead.
            _executeType = executeType;
            // ReloadAndFill runs after the identifiers, password, status and permission properties
            // have been set, and before _initialized becomes true, so that flag still reads false
            // during the call.
            ReloadAndFill(null);
            // Set only after the reload returns, marking the end of construction.
            _initialized = true;

            // The column flags go to the view last. In the New branch none of them is assigned in
            // this constructor, so the view receives whatever values they held on entry.
            _view.SetCategoryTable(CategoryAI, CategoryAII, CategoryAIII, CategoryAIV, CategoryEP, CategoryB, CategoryB2, CategoryC, CategoryC2,
                              CategoryD, CategoryD2, CategoryE, CategoryE2, CategoryF, CategoryF2, CategoryTM, CategoryPDD,
                              CategoryPracticeAI, CategoryPracticeAII, CategoryPracticeAIII, CategoryPracticeAIV, CategoryPracticeEP,
                              CategoryPracticeB, CategoryPracticeC, CategoryPracticeD, CategoryPracticeE, CategoryPracticeF, CategoryPracticeTM);
        }
    }
}
