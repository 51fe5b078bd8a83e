using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Exam protocols.
    /// </summary>
    public class ExamDAO : AbstractDAO<Core.Data.Exam>
    {
        /// <summary>
        /// A protocol number of the inspectorate is its prefix (region, inspectorate code, year)
        /// followed by five digits of the running number; the running number is the number % 100000.
        /// </summary>
        private const long RunningNumberBase = 100000;

        public ExamDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The protocol imported from an institution under its own Id there, or null.
        /// </summary>
        public Core.Data.Exam GetByInstitutionId(long institutionExamId, Guid institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<Core.Data.Exam>("select * from ExamSet where Institution_Id = {0} and Institution_Guid = {1} order by Id",
                institutionExamId, institutionGuid).FirstOrDefault();
        }

        /// <summary>
        /// The number of a new protocol of the inspectorate in the year: the prefix of region, inspectorate
        /// code and year, then the next running number after the highest of the inspectorate's protocols
        /// with that prefix (e.g. region 50, code 1, 2024, third protocol: "50001202400003").
        /// </summary>
        public string GetExamNumber(int year, long inspectorateId, int inspectorateCode, byte regionCode)
        {
            var prefix = ((long)regionCode * 1000 + inspectorateCode) * 10000 + year;
            var last = UnitOfWork.ExecuteQuery<long>(
                "select coalesce(max(case when ProtocolNumber ~ '^[0-9]{1,18}$' and ProtocolNumber::bigint / {2} = {1}"
                + " then ProtocolNumber::bigint % {2} end), 0) from ExamSet where Inspectorate_Id = {0} and Institution_Guid is null",
                inspectorateId, prefix, RunningNumberBase).Single();
            return (prefix * RunningNumberBase + last + 1).ToString();
        }

        /// <summary>
        /// The highest numeric protocol number of the exam client's own protocols, 0 when it has none.
        /// </summary>
        public long GetMaxProtocolNumber(long examClientId)
        {
            return UnitOfWork.ExecuteQuery<long>(
                "select coalesce(max(case when ProtocolNumber ~ '^[0-9]{1,18}$' then ProtocolNumber::bigint end), 0)"
                + " from ExamSet where ExamClient_Id = {0} and Institution_Guid is null",
                examClientId).Single();
        }

        /// <summary>
        /// True when an own protocol (not one from an institution) of this exam client, or without a
        /// client when <paramref name="examClientId"/> is null, already has this number.
        /// </summary>
        public bool Exists(string protocolNumber, long? examClientId)
        {
            return UnitOfWork.ExecuteQuery<long>(
                "select count(*) from ExamSet where ProtocolNumber = {0} and ExamClient_Id is not distinct from {1}::bigint and Institution_Guid is null",
                protocolNumber, examClientId).Single() > 0;
        }

        /// <summary>
        /// Marks the protocol inactive and saves.
        /// </summary>
        public void Deactivate(long id)
        {
            var exam = GetById(id);
            if (exam != null)
            {
                exam.IsActive = false;
                UnitOfWork.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes a protocol that came from an institution together with its examinees' exam rows, and saves.
        /// </summary>
        public void DeleteInstitutionProtocol(long id)
        {
            var exam = GetById(id);
            if (exam == null)
            {
                return;
            }
            var rows = UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select * from ExamineeExamSet where Exam_Id = {0} or (InstitutionExam_Id = {1}::bigint and Institution_Guid = {2}::uuid)",
                exam.Id, exam.Institution_Id, exam.Institution_Guid);
            foreach (var row in rows)
            {
                UnitOfWork.Remove(row);
            }
            UnitOfWork.Remove(exam);
            UnitOfWork.SaveChanges();
        }
    }
}
