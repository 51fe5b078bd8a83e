using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Examinee cards.
    /// </summary>
    public class ExamineeDAO : AbstractDAO<Examinee>
    {
        /// <summary>
        /// The group of the examinees an exam client registers through the inspection.
        /// </summary>
        private const string GroupGOSTEHNADZOR = "ГОСТЕХНАДЗОР";

        public ExamineeDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The examinee imported from an institution under its own Id there, or null.
        /// </summary>
        public Examinee GetByInstitutionId(long institutionExamineeId, Guid institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<Examinee>("select * from ExamineeSet where Institution_Id = {0} and Institution_Guid = {1}",
                institutionExamineeId, institutionGuid).FirstOrDefault();
        }

        /// <summary>
        /// The active examinee of the exam client with this full name and birth date, or null.
        /// </summary>
        public Examinee GetByFIOAndBDInExamClient(string surname, string firstName, string middleName, DateTime birthDate, long examClientId)
        {
            return UnitOfWork.ExecuteQuery<Examinee>(
                "select * from ExamineeSet where IsActive and ExamClient_Id = {4} and upper(FirstName) = upper({0}) and upper(Name) = upper({1})"
                + " and upper(coalesce(LastName, '')) = upper(coalesce({2}, '')) and cast(BirthDate as date) = cast({3} as date) order by Id",
                surname, firstName, middleName ?? string.Empty, birthDate, examClientId).FirstOrDefault();
        }

        /// <summary>
        /// True when the examinee has no active exam records.
        /// </summary>
        public bool CheckNoExamineeExam(long examineeId)
        {
            return UnitOfWork.ExecuteQuery<long>("select count(*) from ExamineeExamSet where Examinee_Id = {0} and IsActive", examineeId).Single() == 0;
        }

        /// <summary>
        /// Marks the examinee inactive and saves.
        /// </summary>
        public void Deactivate(long examineeId)
        {
            var examinee = GetById(examineeId);
            if (examinee != null)
            {
                examinee.IsActive = false;
                UnitOfWork.SaveChanges();
            }
        }

        /// <summary>
        /// The number of a new card: the next after the highest of the current inspectorate.
        /// </summary>
        public long GetExamineeNumber()
        {
            return UnitOfWork.ExecuteQuery<long>("select coalesce(max(Number), 0) + 1 from ExamineeSet where Inspectorate_Id = {0}", Current.Inspectorate_Id).Single();
        }

        /// <summary>
        /// The highest examinee number within the exam client, 0 when it has none.
        /// </summary>
        public long GetMaxNumber(long examClientId)
        {
            return UnitOfWork.ExecuteQuery<long>("select coalesce(max(Number), 0) from ExamineeSet where ExamClient_Id = {0}", examClientId).Single();
        }

        /// <summary>
        /// The Id of the exam client's "ГОСТЕХНАДЗОР" group; the group is made the first time it is asked for.
        /// </summary>
        public long? GetGroupGOSTEHNADZOR(long examClientId)
        {
            return UnitOfWork.ExecuteQuery<long?>("select Id from Exam_GroupSet where ExamClient_Id = {0} and Name = {1} order by Id", examClientId, GroupGOSTEHNADZOR).FirstOrDefault()
                ?? UnitOfWork.ExecuteQuery<long?>("insert into Exam_GroupSet (Name, ExamClient_Id) values ({1}, {0}) returning Id", examClientId, GroupGOSTEHNADZOR).Single();
        }
    }
}
