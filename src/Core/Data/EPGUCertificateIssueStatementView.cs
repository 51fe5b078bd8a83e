using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of the EPGU statements that can be added to a protocol: those of an exam client
    /// (EducationInstitushionId) not yet in an active exam row.
    /// </summary>
    public class EPGUCertificateIssueStatementView : DomainObject
    {
        [DisplayName("Фамилия")]
        public string PhysicalSurname { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Имя")]
        public string PhysicalFirstname { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Отчество")]
        public string PhysicalMiddlename { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата рождения")]
        public DateTime? PhysicalBirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Номер заявления")]
        public string CustomClaimNumber { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата заявления")]
        public DateTime? StatementDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        public long? EducationInstitushionId { get { return Get<long?>(); } set { Set(value); } }
    }
}
