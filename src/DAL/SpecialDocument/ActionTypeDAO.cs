using System.Linq;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.SpecialDocument
{
    /// <summary>
    /// Types of paid actions.
    /// </summary>
    public static class ActionTypeDAO
    {
        /// <summary>
        /// The action type of issuing a special document of this type, or null.
        /// </summary>
        public static long? GetActionTypeId(long specialDocumentTypeId)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                return unitOfWork.ExecuteQuery<long?>("select Id from ActionTypeSet where SpecialDocumentType_Id = {0} order by Id",
                    specialDocumentTypeId).FirstOrDefault();
            }
        }
    }
}
