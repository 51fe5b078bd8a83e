using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Statuses set on EPGU statements.
    /// </summary>
    public class EPGUStatementStatusDAO : AbstractDAO<EPGUStatementStatus>
    {
        public EPGUStatementStatusDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
