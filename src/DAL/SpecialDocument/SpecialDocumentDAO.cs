using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.SpecialDocument
{
    /// <summary>
    /// Numbered blanks (certificate blanks, laminating pouches …) of the inspectorates.
    /// </summary>
    public class SpecialDocumentDAO : AbstractDAO<Core.Data.SpecialDocument>
    {
        // A blank is on hand when no operation has used it; the blanks of the given operation count as
        // its own. The inspectorate is the current one unless given; the series any unless given.
        private const string OnHand = "select d.* from SpecialDocumentSet d join SpecialDocumentBlockSet b on b.Id = d.SpecialDocumentBlock_Id"
            + " where b.Inspectorate_Id = {0} and (cast({1} as text) is null or b.Serie = {1})"
            + " and not exists (select 1 from OperationSpecialDocumentSet o where o.SpecialDocument_Id = d.Id and coalesce(o.Operation_Id, 0) <> {2})";

        public SpecialDocumentDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The blanks of the subtype on hand for the operation, in series and number order, at most
        /// <paramref name="maxCount"/>.
        /// </summary>
        public List<Core.Data.SpecialDocument> Get(Subtype subtype, CommonCertificateOperation operation, long? inspectorateId, int maxCount, string serie)
        {
            if (subtype == null)
            {
                return new List<Core.Data.SpecialDocument>();
            }
            return UnitOfWork.ExecuteQuery<Core.Data.SpecialDocument>(OnHand + " and b.Subtype_Id = {3} order by b.Serie, d.Number, d.Id limit {4}",
                inspectorateId ?? Current.Inspectorate_Id, serie, operation?.Id ?? 0, subtype.Id, maxCount).ToList();
        }

        /// <summary>
        /// All items of a special-document type on hand (for the operation, when one is given), in series
        /// and number order.
        /// </summary>
        public List<Core.Data.SpecialDocument> GetOnSpecialDocumentType(long specialDocumentTypeId, CommonCertificateOperation operation)
        {
            return UnitOfWork.ExecuteQuery<Core.Data.SpecialDocument>(OnHand + " and b.SpecialDocumentType_Id = {3} order by b.Serie, d.Number, d.Id",
                Current.Inspectorate_Id, null, operation?.Id ?? 0, specialDocumentTypeId).ToList();
        }
    }
}
