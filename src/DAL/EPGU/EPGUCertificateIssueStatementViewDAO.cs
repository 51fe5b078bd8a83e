using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// EPGU statements not yet taken into a protocol.
    /// </summary>
    public class EPGUCertificateIssueStatementViewDAO : AbstractDAO<EPGUCertificateIssueStatementView>
    {
        private const string Select = "select * from vwEPGUCertificateIssueStatementView";

        public EPGUCertificateIssueStatementViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The statements that can be added to a protocol of this exam client; all of them when the
        /// protocol has no client (the user then filters them by institution).
        /// </summary>
        public List<EPGUCertificateIssueStatementView> GetCertificateForAddToExam(long? examClientId)
        {
            if (examClientId == null)
            {
                return UnitOfWork.ExecuteQuery<EPGUCertificateIssueStatementView>(Select + " order by StatementDate, Id").ToList();
            }
            return UnitOfWork.ExecuteQuery<EPGUCertificateIssueStatementView>(
                Select + " where EducationInstitushionId = {0} order by StatementDate, Id", examClientId.Value).ToList();
        }
    }
}
