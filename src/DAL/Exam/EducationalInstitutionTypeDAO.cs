/*
 * Data access to EducationalInstitutionType records through AbstractDAO and the given UnitOfWork,
 * adding no queries.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class EducationalInstitutionTypeDAO : AbstractDAO<EducationalInstitutionType>
    {
        public EducationalInstitutionTypeDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
