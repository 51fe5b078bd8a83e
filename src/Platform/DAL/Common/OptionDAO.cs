using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Settings of the inspectorates.
    /// </summary>
    public class OptionDAO : AbstractDAO<Option>
    {
        public OptionDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The inspectorate's setting with this code, or null.
        /// </summary>
        public Option Get(long inspectorateId, long optionId)
        {
            return UnitOfWork.ExecuteQuery<Option>("select * from OptionSet where Inspectorate_Id = {0} and Code = {1} order by Id", inspectorateId, optionId).FirstOrDefault();
        }
    }
}
