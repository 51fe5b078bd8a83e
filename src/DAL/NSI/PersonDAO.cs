using System.Linq;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.NSI
{
    /// <summary>
    /// Register numbers and fee exemption of the person cards.
    /// </summary>
    public class PersonDAO
    {
        private readonly UnitOfWork _unitOfWork;

        public PersonDAO(UnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// The register number of the person, 0 when it has none.
        /// </summary>
        public long GetNumber(long personId)
        {
            return _unitOfWork.ExecuteQuery<long?>("select Number from PhysicalPersonSet where Id = {0}", personId).FirstOrDefault() ?? 0;
        }

        /// <summary>
        /// The register number of a new person card: the next after the highest.
        /// </summary>
        public long GetPersonNumber()
        {
            return _unitOfWork.ExecuteQuery<long>("select coalesce(max(Number), 0) + 1 from PhysicalPersonSet").Single();
        }

        /// <summary>
        /// Whether the person is exempt from the state fee.
        /// </summary>
        public bool HasNoGostax(long personId)
        {
            return _unitOfWork.ExecuteQuery<bool>("select HasNoGostax from PhysicalPersonSet where Id = {0}", personId).FirstOrDefault();
        }
    }
}
