using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A role of the users of an exam client. Rows without a client are the default roles every new client gets.
    /// </summary>
    public class Exam_Role : DomainObject
    {
        [DisplayName("Роль")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public long? ExamClient_Id { get { return Get<long?>(); } set { Set(value); } }
        [DisplayName("Дата начала")]
        public DateTime? BeginDate { get { return Get<DateTime?>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
