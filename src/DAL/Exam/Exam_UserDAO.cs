using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Users of the exam clients.
    /// </summary>
    public class Exam_UserDAO : AbstractDAO<Exam_User>
    {
        public Exam_UserDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Whether no other user and no client holds or held this login (the letter case does not count).
        /// </summary>
        public bool IsNameAllowed(long id, string login)
        {
            return UnitOfWork.ExecuteQuery<long>(
                "select (select count(*) from Exam_UserSet where upper(Login) = upper({1}) and Id <> {0}) + (select count(*) from Exam_ExamClientSet where upper(Name) = upper({1}))",
                id, login).Single() == 0;
        }
    }
}
