using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.GISGMP
{
    /// <summary>
    /// Payments reported by GIS GMP.
    /// </summary>
    public class GISGMPPaymentDAO : AbstractDAO<GISGMPPayment>
    {
        public GISGMPPaymentDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Binds the payments registered under the statement's portal id to the person, at once (no
        /// SaveChanges follows); returns the ids of the payments bound.
        /// </summary>
        public List<long> SetPersonId(long personId, string pguId)
        {
            return UnitOfWork.ExecuteQuery<long>(
                "update GISGMPPaymentSet set Person_Id = {0} where PguId = {1} returning Id", personId, pguId).ToList();
        }
    }
}
