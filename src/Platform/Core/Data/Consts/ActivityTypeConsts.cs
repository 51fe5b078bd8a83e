namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Ids of the kinds of activity of persons (ActivityTypeSet).
    /// </summary>
    public static class ActivityTypeConsts
    {
        /// <summary>
        /// Прочие организации.
        /// </summary>
        public const long OtherOrganization = 99;
    }
}
