namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Ids of the kinds of physical persons (PhysicalPersonTypeSet).
    /// </summary>
    public static class PhysicalPersonTypeConsts
    {
        /// <summary>
        /// Частное лицо.
        /// </summary>
        public const long PrivatePerson = 1;
    }
}
