using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    public class InspectorateDAO : AbstractDAO<Inspectorate>
    {
        public InspectorateDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The main office: the inspectorate with code 0.
        /// </summary>
        public Inspectorate GetZeroInspectorate()
        {
            return UnitOfWork.ExecuteQuery<Inspectorate>("select * from InspectorateSet where Code = 0 order by Id").FirstOrDefault();
        }

        /// <summary>
        /// The first inspector of the inspectorate, or null when it has none.
        /// </summary>
        public Inspector GetInspectorInInspectorate(long inspectorateId)
        {
            return UnitOfWork.ExecuteQuery<Inspector>("select * from InspectorSet where Inspectorate_Id = {0} order by Id", inspectorateId).FirstOrDefault();
        }
    }
}
