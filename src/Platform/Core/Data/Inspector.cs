namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// An inspector of an inspectorate.
    /// </summary>
    public class Inspector : DomainObject
    {
        public string FullName { get { return Get<string>(); } set { Set(value); } }
        public string InitialsName { get { return Get<string>(); } set { Set(value); } }
        public string Post { get { return Get<string>(); } set { Set(value); } }
        public long Inspectorate_Id { get { return Get<long>(); } set { Set(value); } }

        /// <summary>
        /// Codes of the inspector's rights, comma-separated (IN: enter data, UP: export protocols).
        /// </summary>
        public string Rights { get { return Get<string>(); } set { Set(value); } }
    }
}
