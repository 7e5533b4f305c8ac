/*
 * Turns cell text into nullable numbers and dates through TryParse, so null, empty or unparsable
 * input never throws. Parsing follows the current culture; for example, decimal "1,5" reads as 15
 * under an English culture and as 1.5 under a German one.
 */
using System;

namespace VELNOZO.CRM.Utils
{
    /// <summary>Parses the text of a query's cell into a nullable value.</summary>
    public static class QueryHelper
    {
        /// <summary>
        /// def comes back for null or bad text: ("abc", 5) gives 5, and ("12", 5) gives 12.
        /// </summary>
        public static int? ParseIntWithDefault(string value, int? def)
        {
            int result;
            return int.TryParse(value, out result) ? result : def;
        }

        public static decimal? ParseNullableDecimal(string value)
        {
            decimal result;
            return decimal.TryParse(value, out result) ? result : (decimal?)null;
        }

        public static DateTime? ParseDateTimeWithNullDefault(string value)
        {
            DateTime result;
            return DateTime.TryParse(value, out result) ? result : (DateTime?)null;
        }
    }
}
