using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Stealing
{
    /// <summary>
    /// Licence withdrawals reported by the traffic police.
    /// </summary>
    public class GibddDeprivationDAO : AbstractDAO<GibddDeprivation>
    {
        public GibddDeprivationDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
