/*
 * Inspector data access; Current.Load calls its GetById to fetch the session's inspector.
 */
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    public class InspectorDAO : AbstractDAO<Inspector>
    {
        public InspectorDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
