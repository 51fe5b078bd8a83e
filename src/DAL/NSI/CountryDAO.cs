/*
 * Exposes Country records only through AbstractDAO's inherited members, over the UnitOfWork passed
 * in.
 */
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    public class CountryDAO : AbstractDAO<Country>
    {
        public CountryDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
