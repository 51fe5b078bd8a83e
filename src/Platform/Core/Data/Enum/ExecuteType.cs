namespace IS.DaldeNia.Platform.Core.Data.Enum
{
    /// <summary>
    /// The mode an edit form is opened in.
    /// </summary>
    public enum ExecuteType
    {
        Add,
        New,
        Create,
        CreateCopy,
        Insert,
        SimpleIns,
        Edit,
        Modify,
        Update,
        Change,
        Open,
        Show,
        View,
        Properties,
        EditReadOnly,
        NoExecute
    }
}
