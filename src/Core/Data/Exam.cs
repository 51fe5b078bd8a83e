/*
 * Maps an exam protocol as a DomainObject. The inspectorate, inspector and institution are held as
 * text next to their ids, and the inspectorate also has a reference property whose setter keeps
 * Inspectorate_Id in step. One constructor leaves every field at its default. The other sets all
 * fields at once and ends with the reference, so the reference decides the final Inspectorate_Id.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An exam protocol. Protocols imported from an institution keep their id there in Institution_Id
    /// with the institution's Institution_Guid.
    /// </summary>
    public class Exam : DomainObject
    {
        public DateTime? ProtocolDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string ProtocolNumber { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// These three names are stored as text on the protocol itself, separate from
        /// Inspectorate_Id and Inspector_Id.
        /// </summary>
        public string InspectorateName { get { return Get<string>(); } set { Set(value); } }
        public string InspectorFIO { get { return Get<string>(); } set { Set(value); } }
        public string InspectorPost { get { return Get<string>(); } set { Set(value); } }
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        public DateTime? ExamDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string ExamPlace { get { return Get<string>(); } set { Set(value); } }
        public string InstitutionName { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Status and StatusNote are free text with no fixed set of values here.
        /// </summary>
        public string Status { get { return Get<string>(); } set { Set(value); } }
        public string StatusNote { get { return Get<string>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspector_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? ExamClient_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? User_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? ExamStarter_Id { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// StartedByClient is nullable, so besides true and false it can be unset.
        /// </summary>
        public bool? StartedByClient { get { return Get<bool?>(); } set { Set(value); } }
        public long? Inspection_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Institution_Id { get { return Get<long?>(); } set { Set(value); } }
        public Guid? Institution_Guid { get { return Get<Guid?>(); } set { Set(value); } }

        public Inspectorate Inspectorate
        {
            get { return GetReference<Inspectorate>(Inspectorate_Id); }
            // Setting the object copies its Id, and setting null clears Inspectorate_Id to null.
            set { SetReference(value); Inspectorate_Id = value?.Id; }
        }

        /// <summary>
        /// Leaves every property at its default, for callers that fill the fields one by one.
        /// </summary>
        public Exam()
        {
        }

        /// <summary>
        /// protocolDate is a non-null DateTime here, although the ProtocolDate property is
        /// nullable.
        /// </summary>
        public Exam(DateTime protocolDate, string protocolNumber, string inspectorateName, string inspectorFIO, string inspectorPost,
            bool isActive, long inspectorate_Id, DateTime? examDate, string examPlace, string institutionName, string status,
            string statusNote, long? inspector_Id, long? examClient_Id, long? user_Id, long? examStarter_Id, bool? startedByClient,
            long? inspection_Id, long? institution_Id, Guid? institution_Guid, Inspectorate inspectorate)
        {
            ProtocolDate = protocolDate;
            ProtocolNumber = protocolNumber;
            InspectorateName = inspectorateName;
            InspectorFIO = inspectorFIO;
            InspectorPost = inspectorPost;
            IsActive = isActive;
            Inspectorate_Id = inspectorate_Id;
            ExamDate = examDate;
            ExamPlace = examPlace;
            InstitutionName = institutionName;
            Status = status;
            StatusNote = statusNote;
            Inspector_Id = inspector_Id;
            ExamClient_Id = examClient_Id;
            User_Id = user_Id;
            ExamStarter_Id = examStarter_Id;
            StartedByClient = startedByClient;
            Inspection_Id = inspection_Id;
            Institution_Id = institution_Id;
            Institution_Guid = institution_Guid;
            // This assignment goes last and replaces the inspectorate_Id set earlier with
            // inspectorate?.Id. For example, inspectorate_Id 5 with an inspectorate whose Id is 7
            // ends as 7, and with a null inspectorate it ends as null.
            Inspectorate = inspectorate;
        }
    }
}
