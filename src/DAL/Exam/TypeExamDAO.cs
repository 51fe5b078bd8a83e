/*
 * Gives access to exam types only through the members inherited from AbstractDAO, over the
 * UnitOfWork passed in.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Exam types.
    /// </summary>
    public class TypeExamDAO : AbstractDAO<TypeExam>
    {
        public TypeExamDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
