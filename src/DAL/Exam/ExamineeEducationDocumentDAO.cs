using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Education documents of the examinees.
    /// </summary>
    public class ExamineeEducationDocumentDAO : AbstractDAO<ExamineeEducationDocument>
    {
        public ExamineeEducationDocumentDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The active documents of an examinee.
        /// </summary>
        public IEnumerable<ExamineeEducationDocument> Get(long? examineeId)
        {
            return UnitOfWork.ExecuteQuery<ExamineeEducationDocument>("select * from ExamineeEducationDocumentSet where IsActive and Examinee_Id = {0} order by Id", examineeId);
        }

        /// <summary>
        /// The active documents of an examinee: its own and those an institution sent with it under its Id there.
        /// </summary>
        public IEnumerable<ExamineeEducationDocument> Get(long examineeId, long? institutionId, Guid? institutionGuid)
        {
            return UnitOfWork.ExecuteQuery<ExamineeEducationDocument>(
                "select * from ExamineeEducationDocumentSet where IsActive and (Examinee_Id = {0} or (InstitutionExaminee_Id = {1} and Institution_Guid = {2})) order by Id",
                examineeId, institutionId, institutionGuid);
        }

        /// <summary>
        /// Marks the document inactive and saves.
        /// </summary>
        public void Deactivate(ExamineeEducationDocument doc)
        {
            GetById(doc.Id).IsActive = false;
            UnitOfWork.SaveChanges();
        }
    }
}
