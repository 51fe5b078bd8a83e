using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Exam clients: the schools (region 50) or inspections (region 71) that run exams, each with its
    /// own users and roles. A client belongs to the inspectorate that registered it.
    /// </summary>
    public class Exam_ExamClientDAO : AbstractDAO<Exam_ExamClient>
    {
        public Exam_ExamClientDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// A new client of the current inspectorate.
        /// </summary>
        public override Exam_ExamClient Create()
        {
            var client = base.Create();
            client.Inspectorate_Id = Current.Inspectorate_Id;
            return client;
        }

        /// <summary>
        /// The active clients of the inspector's inspectorate; the main office sees all of them.
        /// </summary>
        public List<Exam_ExamClient> GetForInspector(long inspectorId, bool isMain)
        {
            return UnitOfWork.ExecuteQuery<Exam_ExamClient>(
                "select c.* from Exam_ExamClientSet c where c.IsActive and ({1} or c.Inspectorate_Id = (select i.Inspectorate_Id from InspectorSet i where i.Id = {0})) order by c.Name",
                inspectorId, isMain).ToList();
        }

        /// <summary>
        /// The clients of the inspector's inspectorate, former ones too, for the client list; the main
        /// office (inspectorate code 0) sees all of them.
        /// </summary>
        public IEnumerable<Exam_ExamClient> GetAll(int inspectorateCode, long inspectorId)
        {
            return UnitOfWork.ExecuteQuery<Exam_ExamClient>(
                "select c.* from Exam_ExamClientSet c where {0} = 0 or c.Inspectorate_Id = (select i.Inspectorate_Id from InspectorSet i where i.Id = {1}) order by c.Name",
                inspectorateCode, inspectorId);
        }

        public IEnumerable<Exam_Role> GetRolesForExamClient(long examClientId)
        {
            return UnitOfWork.ExecuteQuery<Exam_Role>("select * from Exam_RoleSet where ExamClient_Id = {0} order by Name", examClientId);
        }

        /// <summary>
        /// Whether no other client and no user holds or held this login (the letter case does not count).
        /// </summary>
        public bool IsNameAllowed(long id, string name)
        {
            return UnitOfWork.ExecuteQuery<long>(
                "select (select count(*) from Exam_ExamClientSet where upper(Name) = upper({1}) and Id <> {0}) + (select count(*) from Exam_UserSet where upper(Login) = upper({1}))",
                id, name).Single() == 0;
        }

        /// <summary>
        /// Gives a new client the default roles (the roles without a client), from its begin date, and saves them.
        /// </summary>
        public void CreateDefaultRoles(long examClientId, DateTime? beginDate)
        {
            foreach (var role in UnitOfWork.ExecuteQuery<Exam_Role>("select * from Exam_RoleSet where ExamClient_Id is null order by Id").ToList())
            {
                UnitOfWork.Add(new Exam_Role { Name = role.Name, ExamClient_Id = examClientId, BeginDate = beginDate });
            }
            UnitOfWork.SaveChanges();
        }
    }
}
