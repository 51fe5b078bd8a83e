using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Certificate
{
    /// <summary>
    /// Certificate issues after exams (rows of OperationSet).
    /// </summary>
    public class CertificateIssueOperationDAO : AbstractDAO<CertificateIssueOperation>
    {
        public CertificateIssueOperationDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
