using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Rows of the protocol list: the active protocols, newest first, in a period of protocol dates
    /// (an open end is not limited).
    /// </summary>
    public class ExamViewDAO : AbstractDAO<ExamView>
    {
        private const string Select = "select * from vwExamView where IsActive"
            + " and ({0}::timestamp is null or ProtocolDate >= {0}) and ({1}::timestamp is null or ProtocolDate <= {1})";

        private const string Order = " order by ProtocolDate desc nulls last, Id desc";

        public ExamViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The protocols an inspector sees. With an inspectorate: the protocols of that inspectorate and
        /// those the main office (the zero inspectorate) drew up for one of its inspectors. Without one:
        /// every protocol for the main office, else the inspector's own.
        /// </summary>
        public IEnumerable<ExamView> Get(long? inspectorateId, long inspectorId, bool isMain, long zeroInspectorateId, DateTime? from, DateTime? to)
        {
            if (inspectorateId == null)
            {
                return isMain
                    ? GetAllByDateTime(from, to)
                    : UnitOfWork.ExecuteQuery<ExamView>(Select + " and Inspector_Id = {2}" + Order, from, to, inspectorId);
            }
            return UnitOfWork.ExecuteQuery<ExamView>(Select
                + " and (Inspectorate_Id = {2} or (Inspectorate_Id = {3} and Inspector_Id in (select Id from InspectorSet where Inspectorate_Id = {2})))"
                + Order, from, to, inspectorateId, zeroInspectorateId);
        }

        /// <summary>
        /// Every protocol of the period.
        /// </summary>
        public IEnumerable<ExamView> GetAllByDateTime(DateTime? from, DateTime? to)
        {
            return UnitOfWork.ExecuteQuery<ExamView>(Select + Order, from, to);
        }

        /// <summary>
        /// The protocols of one exam client in the period.
        /// </summary>
        public IEnumerable<ExamView> Get(Exam_ExamClient examClient, DateTime? from, DateTime? to)
        {
            return UnitOfWork.ExecuteQuery<ExamView>(Select + " and ExamClient_Id = {2}" + Order, from, to, examClient.Id);
        }

        /// <summary>
        /// The protocols of the given exam clients in the period.
        /// </summary>
        public IEnumerable<ExamView> Get(List<Exam_ExamClient> examClients, DateTime? from, DateTime? to)
        {
            return UnitOfWork.ExecuteQuery<ExamView>(Select + " and ExamClient_Id = any({2})" + Order,
                from, to, examClients.Select(client => client.Id).ToArray());
        }
    }
}
