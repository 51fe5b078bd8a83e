using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// A row of the exam users list: the user with the names of its client and role.
    /// </summary>
    public class Exam_UserView : DomainObject
    {
        [DisplayName("Логин")]
        public string Login { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Учебное заведение")]
        public string ExamClientName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Роль")]
        public string RoleName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Действует")]
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        public long? ExamClient_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
