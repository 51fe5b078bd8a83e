using System;
using System.Linq;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Operation
{
    /// <summary>
    /// Operations with persons.
    /// </summary>
    public class OperationDAO : AbstractDAO<Platform.Core.Data.Operation>
    {
        public OperationDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The type of the operation, null when there is no such operation.
        /// </summary>
        public long? GetOperationType(long operationId)
        {
            return UnitOfWork.ExecuteQuery<long?>("select OperationType_Id from OperationSet where Id = {0}", operationId).FirstOrDefault();
        }

        /// <summary>
        /// The latest operation of this type with the person within the last seven days, or null.
        /// </summary>
        public Platform.Core.Data.Operation GetOperationByPersonAndTypeOperationForWeek(long personId, long operationTypeId)
        {
            return UnitOfWork.ExecuteQuery<Platform.Core.Data.Operation>(
                "select * from OperationSet where Person_Id = {0} and OperationType_Id = {1} and OperationDate >= {2} order by OperationDate desc, Id desc",
                personId, operationTypeId, DateTime.Now.AddDays(-7)).FirstOrDefault();
        }
    }
}
