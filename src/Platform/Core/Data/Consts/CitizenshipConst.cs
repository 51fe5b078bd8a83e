namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Ids of countries of citizenship (CountrySet, the OKSM code).
    /// </summary>
    public static class CitizenshipConst
    {
        public const long RussianFederation = 643;
    }
}
