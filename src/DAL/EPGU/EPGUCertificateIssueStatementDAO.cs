using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Statements for a certificate received from the public services portal.
    /// </summary>
    public class EPGUCertificateIssueStatementDAO : AbstractDAO<EPGUCertificateIssueStatement>
    {
        public EPGUCertificateIssueStatementDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The statement with this portal id, or null.
        /// </summary>
        public EPGUCertificateIssueStatement GetByPguId(string pguId)
        {
            return UnitOfWork.ExecuteQuery<EPGUCertificateIssueStatement>(
                "select * from EPGUCertificateIssueStatementSet where PguId = {0} order by Id desc", pguId).FirstOrDefault();
        }
    }
}
