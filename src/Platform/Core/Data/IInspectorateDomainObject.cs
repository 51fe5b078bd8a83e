namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// A record that belongs to an inspectorate.
    /// </summary>
    public interface IInspectorateDomainObject
    {
        long? Inspectorate_Id { get; }
    }
}
