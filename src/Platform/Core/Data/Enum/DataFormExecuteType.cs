namespace IS.DaldeNia.Platform.Core.Data.Enum
{
    /// <summary>
    /// The mode a list form is opened in.
    /// </summary>
    public enum DataFormExecuteType
    {
        Ordinary,
        Edit,
        FullEditData,
        forEdit,
        forView,
        Archive,
        Select,
        Selected
    }
}
