namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Ids of operation types (OperationTypeSet) the platform itself uses.
    /// </summary>
    public static class PlatformOperationTypeConsts
    {
        /// <summary>
        /// Приём экзаменов на право управления самоходными машинами (комплекс).
        /// </summary>
        public const long ExamComplex = 30;
    }
}
