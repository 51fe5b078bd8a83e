using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// The examinees of protocols (vwExamineeExamView): one row per examinee and password in a protocol,
    /// over its active exam rows.
    /// </summary>
    public class ExamineeExamViewDAO : AbstractDAO<ExamineeExamView>
    {
        private const string Order = " order by ExamineeFirstName, ExamineeName, ExamineeLastName, Id";

        public ExamineeExamViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The examinees of the protocol: its own rows and, for a protocol taken in from an institution,
        /// the rows the institution sent under its protocol id.
        /// </summary>
        public List<ExamineeExamView> Get(long examId, long? institutionId, Guid? institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExamView>(
                "select * from vwExamineeExamView where Exam_Id = {0}"
                + " or (InstitutionExam_Id = {1}::bigint and Institution_Guid is not distinct from {2}::uuid)" + Order,
                examId, institutionId, institutionGuid).ToList();
        }

        /// <summary>
        /// The examinee with this password in the institution's protocol (null, null: a local protocol), or null.
        /// </summary>
        public ExamineeExamView GetByPassword(string password, long? institutionExamId, Guid? institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExamView>(
                "select * from vwExamineeExamView where ExamineePassword = {0}"
                + " and InstitutionExam_Id is not distinct from {1}::bigint and Institution_Guid is not distinct from {2}::uuid order by Id",
                password, institutionExamId, institutionGuid).FirstOrDefault();
        }

        /// <summary>
        /// The examinees of the protocol that hold the EPGU statement <paramref name="pguId"/> already.
        /// </summary>
        public List<ExamineeExamView> GetInExamByPguId(long examId, string pguId)
        {
            return UnitOfWork.ExecuteQuery<ExamineeExamView>(
                "select * from vwExamineeExamView where Exam_Id = {0} and PguId = {1}" + Order, examId, pguId).ToList();
        }
    }
}
