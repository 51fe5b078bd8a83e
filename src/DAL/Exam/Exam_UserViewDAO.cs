using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Rows of the exam users list.
    /// </summary>
    public class Exam_UserViewDAO : AbstractDAO<Exam_UserView>
    {
        public Exam_UserViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The users, former ones too, of the exam clients the inspector sees (Exam_ExamClientDAO.GetForInspector).
        /// </summary>
        public List<Exam_UserView> GetForInspector(long inspectorId, bool isMain)
        {
            var clients = new Exam_ExamClientDAO(UnitOfWork).GetForInspector(inspectorId, isMain).Select(c => c.Id).ToArray();
            return UnitOfWork.ExecuteQuery<Exam_UserView>("select * from vwExam_UserView where ExamClient_Id = any({0}) order by Login", (object)clients).ToList();
        }
    }
}
