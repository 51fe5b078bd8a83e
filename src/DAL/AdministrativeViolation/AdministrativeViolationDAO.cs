/*
 * Gives access to administrative violation records through the inherited AbstractDAO operations
 * only, with no queries of its own.
 */
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.AdministrativeViolation
{
    /// <summary>
    /// Administrative violations of persons.
    /// </summary>
    public class AdministrativeViolationDAO : AbstractDAO<Core.Data.AdministrativeViolation>
    {
        public AdministrativeViolationDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
