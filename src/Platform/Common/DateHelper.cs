using System;

namespace IS.DaldeNia.Platform.Common
{
    /// <summary>
    /// Date bounds of the period filters.
    /// </summary>
    public static class DateHelper
    {
        /// <summary>
        /// The last moment of the day of <paramref name="date"/> (null stays null), so a period that ends
        /// on that day takes in all of it.
        /// </summary>
        public static DateTime? EndOfDay(DateTime? date)
        {
            return date?.Date.AddDays(1).AddTicks(-1);
        }
    }
}
