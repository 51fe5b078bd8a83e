/*
 * Data access to EducationalInstitution records through AbstractDAO, adding no queries of its own.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class EducationalInstitutionDAO : AbstractDAO<EducationalInstitution>
    {
        public EducationalInstitutionDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
