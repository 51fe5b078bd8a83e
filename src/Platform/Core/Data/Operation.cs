using System;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// An operation with a person: a certificate issue, an exam complex …; its type says which.
    /// </summary>
    public class Operation : DomainObject
    {
        public long? OperationType_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Person_Id { get { return Get<long?>(); } set { Set(value); } }
        public DateTime? OperationDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public long? Inspector_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
