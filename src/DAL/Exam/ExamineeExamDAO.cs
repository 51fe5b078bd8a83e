using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Exam rows: one per examinee and exam type in a protocol. The rows of one examinee in a protocol
    /// share one examinee password; rows taken in from an institution are found by its protocol id
    /// (InstitutionExam_Id) and its Institution_Guid.
    /// </summary>
    public class ExamineeExamDAO : AbstractDAO<ExamineeExam>
    {
        public ExamineeExamDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Deactivates every exam row stored under the examinee password, and saves.
        /// </summary>
        public void Deactivate(string examineePassword)
        {
            foreach (var examineeExam in GetByPassword(examineePassword))
            {
                examineeExam.IsActive = false;
            }
            UnitOfWork.SaveChanges();
        }

        /// <summary>
        /// The passwords of the active exam rows, each once; a new password must be none of them.
        /// </summary>
        public List<string> GetAllActivePasswords()
        {
            return UnitOfWork.ExecuteQuery<string>(
                "select distinct ExamineePassword from ExamineeExamSet where IsActive and ExamineePassword is not null").ToList();
        }

        /// <summary>
        /// The active exam rows with this examinee password, in any protocol.
        /// </summary>
        public List<ExamineeExam> GetByPassword(string password)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select * from ExamineeExamSet where IsActive and ExamineePassword = {0} order by Id", password).ToList();
        }

        /// <summary>
        /// The active exam rows with this examinee password in the institution's protocol
        /// <paramref name="institutionExamId"/>; with no institution (null, null), the local rows.
        /// </summary>
        public List<ExamineeExam> GetByPassword(string password, long? institutionExamId, Guid? institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select * from ExamineeExamSet where IsActive and ExamineePassword = {0}"
                + " and InstitutionExam_Id is not distinct from {1}::bigint and Institution_Guid is not distinct from {2}::uuid order by Id",
                password, institutionExamId, institutionGuid).ToList();
        }

        /// <summary>
        /// The examinee's exams in every local protocol, found by the password of the examinee card;
        /// the latest protocol first.
        /// </summary>
        public List<ExamineeExam> GetByPasswordOfExaminee(string examineePassword)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select ee.* from ExamineeExamSet ee join ExamineeSet e on e.Id = ee.Examinee_Id join ExamSet x on x.Id = ee.Exam_Id"
                + " where ee.IsActive and e.Password = {0} order by x.ProtocolDate desc nulls last, ee.Id desc", examineePassword).ToList();
        }

        /// <summary>
        /// The active exam rows of the local protocol.
        /// </summary>
        public List<ExamineeExam> GetExamineeExamByExamId(long examId)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select * from ExamineeExamSet where IsActive and Exam_Id = {0} order by Id", examId).ToList();
        }

        /// <summary>
        /// The active exam rows of an institution's protocol; none when the protocol is not an institution's.
        /// </summary>
        public List<ExamineeExam> GetExamineeExamByInstitutionId(long? institutionId, Guid? institutionGuid)
        {
            if (!institutionId.HasValue)
            {
                return new List<ExamineeExam>();
            }
            return UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select * from ExamineeExamSet where IsActive and InstitutionExam_Id = {0} and Institution_Guid is not distinct from {1}::uuid order by Id",
                institutionId.Value, institutionGuid).ToList();
        }

        /// <summary>
        /// The active theory rows of the protocol: every exam type but the practical ones (group "3").
        /// </summary>
        public IEnumerable<ExamineeExam> GetExamineeExamByExamIdOnlyTheory(long examId)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select ee.* from ExamineeExamSet ee join TypeExamSet t on t.Id = ee.TypeExam_Id"
                + " where ee.IsActive and ee.Exam_Id = {0} and t.Groupp is distinct from '3' order by ee.Id", examId);
        }

        /// <summary>
        /// The active rows of the examinee in the protocol under a password other than <paramref name="password"/>:
        /// the examinee is in the protocol already.
        /// </summary>
        public List<ExamineeExam> GetExamineeExamWithOtherExamineePassword(long examId, string password, long examineeId)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExam>(
                "select * from ExamineeExamSet where IsActive and Exam_Id = {0} and Examinee_Id = {2}"
                + " and ExamineePassword is distinct from {1} order by Id", examId, password, examineeId).ToList();
        }

        /// <summary>
        /// The EPGU statement id (PguId) of the examinee's latest exam row that has one: the examinee's
        /// own rows, or those an institution sent for it; null when there is none.
        /// </summary>
        public string GetPguId(long? examineeId, long? institutionExamineeId, Guid? institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<string>(
                "select PguId from ExamineeExamSet where IsActive and coalesce(PguId, '') <> ''"
                + " and (Examinee_Id = {0}::bigint or (InstitutionExaminee_Id = {1}::bigint and Institution_Guid = {2}::uuid)) order by Id desc limit 1",
                examineeId, institutionExamineeId, institutionGuid).FirstOrDefault();
        }

        /// <summary>
        /// Writes the protocol date and number into the certificate issue operation and the EPGU statement
        /// of the examinee's rows (either id may be null); saved at once.
        /// </summary>
        public void UpdateOperationAndPguByIds(long? operationId, long? epguId, DateTime protocolDate, string protocolNumber)
        {
            if (operationId.HasValue)
            {
                UnitOfWork.ExecuteQuery<long>("update OperationSet set ExamProtocolDate = {0}, ExamProtocolNumber = {1} where Id = {2} returning Id",
                    protocolDate, protocolNumber, operationId.Value).ToList();
            }
            if (epguId.HasValue)
            {
                UnitOfWork.ExecuteQuery<long>("update EPGUCertificateIssueStatementSet set ExamProtocolDate = {0}, ExamProtocolNumber = {1} where Id = {2} returning Id",
                    protocolDate, protocolNumber, epguId.Value).ToList();
            }
        }

        /// <summary>
        /// Notes the GIS GMP bill id on every active exam row with the examinee password, and saves.
        /// </summary>
        public void AddChargeNoteByPassword(string examineePassword, string billSupplierBillId)
        {
            foreach (var examineeExam in GetByPassword(examineePassword))
            {
                examineeExam.ChargeNote = billSupplierBillId;
            }
            UnitOfWork.SaveChanges();
        }
    }
}
