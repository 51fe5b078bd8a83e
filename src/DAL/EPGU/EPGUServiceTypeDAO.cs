using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Services of the public services portal.
    /// </summary>
    public class EPGUServiceTypeDAO : AbstractDAO<EPGUServiceType>
    {
        public EPGUServiceTypeDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The services of a group offered in the region.
        /// </summary>
        public List<EPGUServiceType> GetByGroupAndRegion(int serviceGroup, byte regionCode)
        {
            return UnitOfWork.ExecuteQuery<EPGUServiceType>(
                "select * from EPGUServiceTypeSet where ServiceGroup = {0} and RegionCode = {1} order by Id", serviceGroup, (int)regionCode).ToList();
        }
    }
}
