/*
 * Reads blank subtypes and adds one query that lists the subtypes of the certificate
 * special-document type.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Consts;

namespace IS.DaldeNia.DAL.SpecialDocument
{
    /// <summary>
    /// Subtypes of blanks.
    /// </summary>
    public class SubtypeDAO : AbstractDAO<Subtype>
    {
        public SubtypeDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The subtypes of certificate blanks.
        /// </summary>
        public List<Subtype> GetTypeCertificate()
        {
            // Ordering by Id keeps the list order stable; when no subtype has the certificate
            // type, the result is an empty list, not null.
            return UnitOfWork.ExecuteQuery<Subtype>("select * from SubtypeSet where SpecialDocumentType_Id = {0} order by Id",
                PlatformSpecialDocumentTypeConsts.Certificate).ToList();
        }
    }
}
