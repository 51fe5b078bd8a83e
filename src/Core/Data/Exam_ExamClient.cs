/*
 * Maps an exam client, the school or inspection that runs exams, with its login, name, address,
 * password, active period and user count. Each property goes through the DomainObject Get and Set.
 * Like ExamView it implements IInspectorateDomainObject and exposes Inspectorate_Id.
 */
using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An exam client: a school or an inspection that runs exams in the exam program. Name is its login.
    /// </summary>
    public class Exam_ExamClient : DomainObject, IInspectorateDomainObject
    {
        [DisplayName("Логин")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Наименование")]
        public string FullName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Адрес")]
        public string Address { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Пароль")]
        public string Password { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// BeginDate is required, while EndDate is nullable, so a client without an EndDate has an
        /// open-ended period.
        /// </summary>
        [DisplayName("Дата начала")]
        public DateTime BeginDate { get { return Get<DateTime>(); } set { Set(value); } }
        [DisplayName("Дата окончания")]
        public DateTime? EndDate { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// UsersCount is an int held on the client, separate from the Exam_User rows that carry
        /// this client's id.
        /// </summary>
        [DisplayName("Пользователей")]
        public int UsersCount { get { return Get<int>(); } set { Set(value); } }
        [DisplayName("Действует")]
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }

        public override string ToString()
        {
            // The name shown falls back to the login: with FullName null, the result is Name.
            return FullName ?? Name;
        }
    }
}
