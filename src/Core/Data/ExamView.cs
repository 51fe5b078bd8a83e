/*
 * Carries one row of the protocol list. The row holds the protocol's own columns, its exam client
 * and inspectorate as display names, and a count of its examinees, each through the DomainObject
 * Get and Set. Like Exam_ExamClient it implements IInspectorateDomainObject and exposes
 * Inspectorate_Id.
 */
using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of the protocol list: the protocol with the names of its exam client and inspectorate and the
    /// number of its examinees.
    /// </summary>
    public class ExamView : DomainObject, IInspectorateDomainObject
    {
        [DisplayName("Номер протокола")]
        public string ProtocolNumber { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата протокола")]
        public DateTime? ProtocolDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Статус")]
        public string Status { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата экзамена")]
        public DateTime? ExamDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Место проведения")]
        public string ExamPlace { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// ExamClientName is the client's name carried on the row. Exam itself stores only
        /// ExamClient_Id and InstitutionName.
        /// </summary>
        [DisplayName("Учебное заведение")]
        public string ExamClientName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Инспекция")]
        public string InspectorateName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Инспектор")]
        public string InspectorFIO { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Exam has no count field, so the number of examinees arrives with the row rather than
        /// being read from the protocol object.
        /// </summary>
        [DisplayName("Экзаменуемых")]
        public int CountExamineeExam { get { return Get<int>(); } set { Set(value); } }
        [DisplayName("Действует")]
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// The ids below have no DisplayName. They link the row to its inspectorate, inspector,
        /// client and institution rather than serving as captioned columns.
        /// </summary>
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspector_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? ExamClient_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Institution_Id { get { return Get<long?>(); } set { Set(value); } }
        public Guid? Institution_Guid { get { return Get<Guid?>(); } set { Set(value); } }
    }
}
