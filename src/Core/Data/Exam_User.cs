using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A user of an exam client, with a role of that client.
    /// </summary>
    public class Exam_User : DomainObject
    {
        [DisplayName("Логин")]
        public string Login { get { return Get<string>(); } set { Set(value); } }
        public long? ExamClient_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Role_Id { get { return Get<long?>(); } set { Set(value); } }
        [DisplayName("Действует")]
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
    }
}
