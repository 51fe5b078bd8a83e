using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;

namespace IS.DaldeNia.BLL.Exam
{
    /// <summary>
    /// Takes EPGU statements into a protocol: the examinee card and its education documents from the
    /// statement, and what the exam rows take from it. Works in the caller's unit of work; the caller saves.
    /// </summary>
    public class ExamineeExamBLL
    {
        private readonly UnitOfWork _unitOfWork;
        private readonly byte _regionCode;

        /// <param name="userRights">The user's rights; taking statements in asks for none.</param>
        /// <param name="unitOfWork">The caller's unit of work.</param>
        /// <param name="regionCode">The region: in 50 and 71 an examinee card belongs to its exam client.</param>
        public ExamineeExamBLL(List<string> userRights, UnitOfWork unitOfWork, byte regionCode)
        {
            _unitOfWork = unitOfWork;
            _regionCode = regionCode;
            protocolEditModel = new ProtocolEditModel();
        }

        /// <summary>
        /// The exam types and the categories summary the statement gives an entry.
        /// </summary>
        public ProtocolEditModel protocolEditModel { get; private set; }

        /// <summary>
        /// True when the statement's education documents name no category an entry can take.
        /// </summary>
        public bool isNoOneCategory50(EPGUCertificateIssueStatement statement)
        {
            return protocolEditModel.GetCategoriesByStatement(statement).Count == 0;
        }

        /// <summary>
        /// The examinee with the full name and birth date of the statement's applicant.
        /// </summary>
        public Examinee UpdateExamineeByStatement(Examinee examinee, EPGUCertificateIssueStatement statement)
        {
            examinee.FirstName = statement.PhysicalSurname;
            examinee.Name = statement.PhysicalFirstname;
            examinee.LastName = statement.PhysicalMiddlename;
            examinee.BirthDate = statement.PhysicalBirthDate;
            return examinee;
        }

        /// <summary>
        /// A new examinee card of the exam client for the statement's applicant, numbered as the examinee
        /// editor numbers a new card: in regions 50 and 71 the next number of the exam client, with the
        /// login, the numeric password and the inspection's group of the exam client's test program;
        /// elsewhere the next number of the inspectorate.
        /// </summary>
        public Examinee GetExamineeByStatement(Examinee newExaminee, EPGUCertificateIssueStatement statement, long examClientId, long inspectorateId)
        {
            UpdateExamineeByStatement(newExaminee, statement);
            newExaminee.IsActive = true;
            newExaminee.Blocked = false;
            newExaminee.ExamClient_Id = examClientId;
            newExaminee.Inspectorate_Id = inspectorateId;
            var examineeDAO = new ExamineeDAO(_unitOfWork);
            if (_regionCode == 50 || _regionCode == 71)
            {
                newExaminee.Number = examineeDAO.GetMaxNumber(examClientId) + 1;
                newExaminee.Password = GenerateNumericPassword();
                // The login ends in the digits that end the exam client's name, or in the whole name.
                var clientName = new Exam_ExamClientDAO(_unitOfWork).GetById(examClientId).Name;
                var digits = new string(clientName.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
                newExaminee.Login = newExaminee.Number + "-" + (digits.Length > 0 ? digits : clientName);
                newExaminee.Group_Id = examineeDAO.GetGroupGOSTEHNADZOR(examClientId);
            }
            else
            {
                newExaminee.Number = examineeDAO.GetExamineeNumber();
            }
            return newExaminee;
        }

        /// <summary>
        /// Removes the examinee's active education documents in <paramref name="unitOfWork"/>.
        /// </summary>
        public void RemoveAllEducationDocumentsInExaminee(long examineeId, UnitOfWork unitOfWork)
        {
            foreach (var document in new ExamineeEducationDocumentDAO(unitOfWork).Get(examineeId).ToList())
            {
                unitOfWork.Remove(document);
            }
        }

        /// <summary>
        /// Adds to <paramref name="unitOfWork"/> a copy of each of the statement's education documents for
        /// the examinee (a new examinee too: its documents go in after it).
        /// </summary>
        public void AddEducationDocumentsToContext(Examinee examinee, EPGUCertificateIssueStatement statement, UnitOfWork unitOfWork)
        {
            foreach (var document in statement.EPGUEducationDocument)
            {
                unitOfWork.Add(new ExamineeEducationDocument
                {
                    Type = document.Type,
                    Serie = document.Serie,
                    Number = document.Number,
                    IssueDate = document.IssueDate,
                    Issued = document.Issued,
                    Qualification = document.Qualification,
                    Categories = document.Categories,
                    IsActive = true,
                    Examinee = examinee
                });
            }
        }

        /// <summary>
        /// "Повторно" when the applicant's latest exam of this exam type (by its name, as in
        /// <paramref name="planned"/>) was failed, otherwise "Первично". The applicant is every examinee
        /// card with the statement's full name and birth date.
        /// </summary>
        public string GetResaleByStatement(EPGUCertificateIssueStatement statement, long? typeExamId, List<ExamineeExam> planned)
        {
            var typeExam = planned.First(examineeExam => examineeExam.TypeExam_Id == typeExamId).TypeExam;
            var last = _unitOfWork.ExecuteQuery<ExamineeExam>(
                "select ee.* from ExamineeExamSet ee join TypeExamSet t on t.Id = ee.TypeExam_Id join ExamineeSet e on e.Id = ee.Examinee_Id"
                + " left join ExamSet x on x.Id = ee.Exam_Id"
                + " where ee.IsActive and t.Name = {0} and upper(e.FirstName) = upper({1}) and upper(e.Name) = upper({2})"
                + " and upper(coalesce(e.LastName, '')) = upper(coalesce({3}, '')) and e.BirthDate::date = {4}::date"
                + " order by x.ProtocolDate desc nulls last, ee.Id desc limit 1",
                typeExam.Name, statement.PhysicalSurname, statement.PhysicalFirstname, statement.PhysicalMiddlename ?? string.Empty, statement.PhysicalBirthDate).FirstOrDefault();
            return last != null && (last.HandMadePassed ?? last.Passed) == false ? "Повторно" : "Первично";
        }

        /// <summary>
        /// Eight random digits.
        /// </summary>
        private static string GenerateNumericPassword()
        {
            var bytes = new byte[1];
            var password = "";
            using (var random = new RNGCryptoServiceProvider())
            {
                while (password.Length < 8)
                {
                    random.GetBytes(bytes);
                    // 250 is 25 × 10: the bytes below it give every digit equally often.
                    if (bytes[0] < 250)
                    {
                        password += (char)('0' + bytes[0] % 10);
                    }
                }
            }
            return password;
        }
    }
}
