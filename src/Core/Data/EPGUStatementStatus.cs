using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A status set on an EPGU statement (Object_Id is its PguId) by an inspector (Inspector is the id).
    /// </summary>
    public class EPGUStatementStatus : DomainObject
    {
        public string Object_Id { get { return Get<string>(); } set { Set(value); } }
        public int StatusCode { get { return Get<int>(); } set { Set(value); } }
        public DateTime StatusChangeDate { get { return Get<DateTime>(); } set { Set(value); } }
        public string Note { get { return Get<string>(); } set { Set(value); } }
        public long? Inspector { get { return Get<long?>(); } set { Set(value); } }
    }
}
