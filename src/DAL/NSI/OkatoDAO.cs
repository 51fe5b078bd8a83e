/*
 * Reads the OKATO territory codes linked to one inspectorate through its Inspectorate_Id column,
 * using the unit of work's parameterized SQL query.
 */
using System.Collections.Generic;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    public class OkatoDAO : AbstractDAO<Okato>
    {
        public OkatoDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The OKATO codes of the territory the inspectorate serves.
        /// </summary>
        public IEnumerable<Okato> GetByInspectorateId(long inspectorateId)
        {
            // Ordering by Id gives the same sequence on every read.
            return UnitOfWork.ExecuteQuery<Okato>("select * from OkatoSet where Inspectorate_Id = {0} order by Id", inspectorateId);
        }
    }
}
