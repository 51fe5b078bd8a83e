/*
 * Records one exam of an examinee: its timing, ticket, question and answer strings, pass flags and
 * admission, together with ids that tie the row to an operation, an inspection and an institution.
 * Examinee, Exam and TypeExam are reference properties that store their object and then copy its
 * Id into the matching nullable id, so assigning null clears the id. All other values are plain
 * Get/Set properties with no checks between them.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// One exam of an examinee in a protocol. Rows imported from an institution keep their ids there in
    /// Institution_Id, InstitutionExam_Id and InstitutionExaminee_Id with the institution's Institution_Guid.
    /// </summary>
    public class ExamineeExam : DomainObject
    {
        public long? Examinee_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Exam_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? TypeExam_Id { get { return Get<long?>(); } set { Set(value); } }
        public string Category { get { return Get<string>(); } set { Set(value); } }
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// ExamineePassword and PasswordForExam are separate strings. Per its summary,
        /// ExamineeExamView groups the exams of one examinee under one password.
        /// </summary>
        public string ExamineePassword { get { return Get<string>(); } set { Set(value); } }
        public string PasswordForExam { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// StartDate and EndDate are both nullable, and nothing here checks their order.
        /// </summary>
        public DateTime? StartDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? EndDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public int? CurrentNumber { get { return Get<int?>(); } set { Set(value); } }
        public int? TicketNumber { get { return Get<int?>(); } set { Set(value); } }
        /// <summary>
        /// Questions, Answers, RightAnswers and their Text counterparts are each stored as a single
        /// string; any separator or encoding is chosen by the code that writes them.
        /// </summary>
        public string Questions { get { return Get<string>(); } set { Set(value); } }
        public string Answers { get { return Get<string>(); } set { Set(value); } }
        public string RightAnswers { get { return Get<string>(); } set { Set(value); } }
        public string TextQuestions { get { return Get<string>(); } set { Set(value); } }
        public string TextAnswers { get { return Get<string>(); } set { Set(value); } }
        public string Resale { get { return Get<string>(); } set { Set(value); } }
        public string PracticeResale { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Passed and HandMadePassed are each nullable, so each has three states: null, true and
        /// false. This class never combines the two.
        /// </summary>
        public bool? Passed { get { return Get<bool?>(); } set { Set(value); } }
        public bool? HandMadePassed { get { return Get<bool?>(); } set { Set(value); } }
        /// <summary>
        /// IsNotEnded and HasStarted are independent nullable flags, and no rule here ties them
        /// together.
        /// </summary>
        public bool? IsNotEnded { get { return Get<bool?>(); } set { Set(value); } }
        public bool? HasStarted { get { return Get<bool?>(); } set { Set(value); } }
        public bool? MarkedForSpending { get { return Get<bool?>(); } set { Set(value); } }
        /// <summary>
        /// Allowed is a nullable bool with AllowedNote as free text beside it; nothing requires a
        /// note when Allowed is false.
        /// </summary>
        public bool? Allowed { get { return Get<bool?>(); } set { Set(value); } }
        public string AllowedNote { get { return Get<string>(); } set { Set(value); } }
        public string ChargeNote { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// PguId is a string while EPGU_Id is a long; both are stored without any link between
        /// them.
        /// </summary>
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        public long? EPGU_Id { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// The operation and inspection ids are kept as raw ids only, with no reference properties.
        /// </summary>
        public long? Operation_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? OperationExam_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspection_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? InspectionExam_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? InspectionExaminee_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Institution_Id { get { return Get<long?>(); } set { Set(value); } }
        public Guid? Institution_Guid { get { return Get<Guid?>(); } set { Set(value); } }
        public long? InstitutionExam_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? InstitutionExaminee_Id { get { return Get<long?>(); } set { Set(value); } }

        /// <summary>
        /// Reads pass Examinee_Id to GetReference. The setter calls SetReference and then writes
        /// value?.Id, so the id follows the assigned object.
        /// </summary>
        public Examinee Examinee
        {
            get { return GetReference<Examinee>(Examinee_Id); }
            set { SetReference(value); Examinee_Id = value?.Id; }
        }

        public Exam Exam
        {
            get { return GetReference<Exam>(Exam_Id); }
            set { SetReference(value); Exam_Id = value?.Id; }
        }

        public TypeExam TypeExam
        {
            get { return GetReference<TypeExam>(TypeExam_Id); }
            set { SetReference(value); TypeExam_Id = value?.Id; }
        }
    }
}
