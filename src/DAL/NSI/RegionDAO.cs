using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    /// <summary>
    /// Regions of the Russian Federation; the Id is the region code.
    /// </summary>
    public class RegionDAO : AbstractDAO<Region>
    {
        public RegionDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The region with this name, the letter case and dots aside; null when there is none.
        /// </summary>
        public Region GetByName(string name)
        {
            return UnitOfWork.ExecuteQuery<Region>("select * from RegionSet where upper(replace(Name, '.', '')) = upper(replace({0}, '.', '')) order by Id", name).FirstOrDefault();
        }

        /// <summary>
        /// The region with this code, or null.
        /// </summary>
        public Region Get(long id)
        {
            return GetById(id);
        }
    }
}
