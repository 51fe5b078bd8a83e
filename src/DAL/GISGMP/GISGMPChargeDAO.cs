using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.GISGMP
{
    /// <summary>
    /// Charges sent to GIS GMP.
    /// </summary>
    public class GISGMPChargeDAO : AbstractDAO<GISGMPCharge>
    {
        public GISGMPChargeDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The charges of the statement with this portal id.
        /// </summary>
        public List<GISGMPCharge> GetByPguId(string pguId)
        {
            return UnitOfWork.ExecuteQuery<GISGMPCharge>("select * from GISGMPChargeSet where PguId = {0} order by Id", pguId).ToList();
        }
    }
}
