/*
 * Holds one captioned row of the examinee list. The exam client and inspectorate names are given
 * as text beside their ids. The class extends DomainObject and also implements
 * IInspectorateDomainObject, through the properties shown here.
 */
using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of the examinee list: the card with the names of its exam client and inspectorate and the
    /// results of its last protocol ("ПДД - сдан, B(ЭМ) - не сдан").
    /// </summary>
    public class ExamineeView : DomainObject, IInspectorateDomainObject
    {
        [DisplayName("Фамилия")]
        public string FirstName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Имя")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Отчество")]
        public string LastName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата рождения")]
        public DateTime? BirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Номер")]
        public long? Number { get { return Get<long?>(); } set { Set(value); } }
        [DisplayName("Учебное заведение")]
        public string ExamClientName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Инспекция")]
        public string InspectorateName { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// LastExamSostString is display text only; the row keeps no id of the protocol it came
        /// from.
        /// </summary>
        [DisplayName("Последний экзамен")]
        public string LastExamSostString { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Действует")]
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// ExamClient_Id and Inspectorate_Id are the ids behind ExamClientName and
        /// InspectorateName. The names arrive filled in and are not resolved from these ids by this
        /// class.
        /// </summary>
        public long? ExamClient_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Institution_Id { get { return Get<long?>(); } set { Set(value); } }
        public Guid? Institution_Guid { get { return Get<Guid?>(); } set { Set(value); } }
    }
}
