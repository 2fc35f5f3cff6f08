/*
 * Lenient conversions in three forms. String overloads use TryParse, object overloads wrap Convert
 * and catch any exception, and the out overloads also report success. Failures fall back to 0,
 * 1900-01-01 or false, and string parsing follows the current culture.
 */
using System;

namespace IxtaZo
{
    public class Util
    {
        public static decimal ToDecimal(string s)
        {
            decimal result = 0M;
            // TryParse writes 0 on failure, so "abc" or null gives 0. In a culture using comma
            // grouping, "1,5" parses as 15.
            decimal.TryParse(s, out result);
            return result;
        }

        public static int ToInt(string s)
        {
            int result = 0;
            // Only whole numbers parse, so "12.5" or a value beyond the Int32 range gives 0.
            int.TryParse(s, out result);
            return result;
        }

        /// <summary>
        /// Null or unparsable text gives 1900-01-01, as the object form does.
        /// </summary>
        public static DateTime ToDateTime(string s)
        {
            DateTime result;
            return DateTime.TryParse(s, out result) ? result : new DateTime(1900, 1, 1);
        }

        public static bool ToBool(string s)
        {
            bool result = true;
            // TryParse writes false on failure, overwriting the true set above. Only "true" or
            // "false" in any case parse; "yes" or null gives false.
            bool.TryParse(s, out result);
            return result;
        }

       
        public static decimal ToDecimal(object input)
        {
            try
            {
                // Convert.ToDecimal(null) returns 0 without throwing. Non-numeric text throws, and
                // the catch maps it to 0.
                return Convert.ToDecimal(input);
            }
            catch
            {
                return 0M;
            }
        }

        public static int ToInt(object input)
        {
            try
            {
                // Fractions round to the nearest even number on ties, so 2.5 gives 2 and 3.5 gives
                // 4. Overflow also falls back to 0.
                return Convert.ToInt32(input);
            }
            catch
            {
                return 0;
            }
        }

        public static DateTime ToDateTime(object input)
        {
            try
            {
                // A null input gives DateTime.MinValue, not 1900-01-01; only a thrown exception
                // such as bad text reaches the fallback.
                return Convert.ToDateTime(input);
            }
            catch
            {
                return new DateTime(1900, 1, 1);
            }
        }

        public static bool ToBool(object input)
        {
            try
            {
                // Numbers convert as well, with 0 giving false and any other number giving true.
                return Convert.ToBoolean(input);
            }
            catch
            {
                return false;
            }
        }

       
        public static bool ToDecimal(object input, out decimal result)
        {
            // The out parameter is assigned first so it holds the fallback on the catch path.
            result = 0M;

            try
            {
                result = Convert.ToDecimal(input);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool ToInt(object input, out int result)
        {
            result = 0;

            try
            {
                result = Convert.ToInt32(input);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool ToDateTime(object input, out DateTime result)
        {
            // On failure the result keeps 1900-01-01 and the method returns false. A null input
            // still succeeds with DateTime.MinValue.
            result = new DateTime(1900, 1, 1);

            try
            {
                result = Convert.ToDateTime(input);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool ToBool(object input, out bool result)
        {
            result = false;

            try
            {
                result = Convert.ToBoolean(input);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
