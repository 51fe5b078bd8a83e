using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Rows of the examinee list.
    /// </summary>
    public class ExamineeViewDAO : AbstractDAO<ExamineeView>
    {
        private const string Order = " order by FirstName, Name, LastName, Id";

        public ExamineeViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The examinees of an inspectorate, or of all inspectorates when it is null; with
        /// <paramref name="onlyActive"/>, without the deleted ones.
        /// </summary>
        public IEnumerable<ExamineeView> Get(long? inspectorateId, bool onlyActive)
        {
            const string sql = "select * from vwExamineeView where (IsActive or not {0})";
            return inspectorateId.HasValue
                ? UnitOfWork.ExecuteQuery<ExamineeView>(sql + " and Inspectorate_Id = {1}" + Order, onlyActive, inspectorateId.Value)
                : UnitOfWork.ExecuteQuery<ExamineeView>(sql + Order, onlyActive);
        }

        /// <summary>
        /// The active examinees of an exam client.
        /// </summary>
        public IEnumerable<ExamineeView> Get(Exam_ExamClient examClient)
        {
            return UnitOfWork.ExecuteQuery<ExamineeView>("select * from vwExamineeView where IsActive and ExamClient_Id = {0}" + Order, examClient.Id);
        }

        /// <summary>
        /// All active examinees.
        /// </summary>
        public override List<ExamineeView> GetAll()
        {
            return UnitOfWork.ExecuteQuery<ExamineeView>("select * from vwExamineeView where IsActive" + Order).ToList();
        }

        /// <summary>
        /// The active examinees of the exam clients the inspector sees.
        /// </summary>
        public IEnumerable<ExamineeView> GetByExamClientsForInspector(long inspectorId)
        {
            var clients = new Exam_ExamClientDAO(UnitOfWork).GetForInspector(inspectorId, false).Select(c => c.Id).ToArray();
            return UnitOfWork.ExecuteQuery<ExamineeView>("select * from vwExamineeView where IsActive and ExamClient_Id = any({0})" + Order, (object)clients);
        }

        /// <summary>
        /// The examinee imported from an institution under its own Id there, or null.
        /// </summary>
        public ExamineeView GetByInstitutionId(long institutionExamineeId, Guid? institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<ExamineeView>("select * from vwExamineeView where Institution_Id = {0} and Institution_Guid = {1}",
                institutionExamineeId, institutionGuid).FirstOrDefault();
        }

        /// <summary>
        /// The examinee's results in every protocol, one line per exam; null when the examinee is in no protocol.
        /// The records are the examinee's own and, given <paramref name="institutionExamineeId"/>, those an
        /// institution sent under its Id for the examinee.
        /// </summary>
        public string GetHistory(long? examineeId, long? institutionExamineeId = null)
        {
            var lines = UnitOfWork.ExecuteQuery<HistoryLine>(
                "select x.ProtocolNumber, x.ProtocolDate, t.Name as TypeExamName, ee.Category, coalesce(ee.HandMadePassed, ee.Passed) as Passed"
                + " from ExamineeExamSet ee join ExamSet x on x.Id = ee.Exam_Id join TypeExamSet t on t.Id = ee.TypeExam_Id"
                + " where ee.IsActive and (ee.Examinee_Id = {0} or ee.InstitutionExaminee_Id = {1})"
                + " order by x.ProtocolDate, x.Id, t.Id", examineeId, institutionExamineeId).ToList();
            if (lines.Count == 0)
            {
                return null;
            }
            return string.Join(Environment.NewLine, lines.Select(line => string.Format("Протокол № {0} от {1:dd.MM.yyyy}: {2}{3} - {4}",
                line.ProtocolNumber, line.ProtocolDate, line.TypeExamName,
                string.IsNullOrEmpty(line.Category) || line.TypeExamName.Contains(line.Category) ? string.Empty : " (" + line.Category + ")",
                line.Passed == null ? "не завершен" : line.Passed.Value ? "сдан" : "не сдан")));
        }

        private class HistoryLine
        {
            public string ProtocolNumber { get; set; }
            public DateTime? ProtocolDate { get; set; }
            public string TypeExamName { get; set; }
            public string Category { get; set; }
            public bool? Passed { get; set; }
        }
    }
}
