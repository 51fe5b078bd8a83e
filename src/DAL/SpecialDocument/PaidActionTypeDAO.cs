using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.SpecialDocument
{
    /// <summary>
    /// Paid actions with their prices.
    /// </summary>
    public class PaidActionTypeDAO : AbstractDAO<PaidActionType>
    {
        public PaidActionTypeDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The paid actions of an action type.
        /// </summary>
        public List<PaidActionType> Get(long actionTypeId)
        {
            return UnitOfWork.ExecuteQuery<PaidActionType>("select * from PaidActionTypeSet where ActionType_Id = {0} order by Id", actionTypeId).ToList();
        }
    }
}
