using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.GISGMP
{
    /// <summary>
    /// Rows of the GIS GMP charges with the ids GIS GMP knows them by.
    /// </summary>
    public class GISGMPChargeViewDAO : AbstractDAO<GISGMPChargeView>
    {
        public GISGMPChargeViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
