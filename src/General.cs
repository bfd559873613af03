/*
 * Provides conversions that turn null or unparseable input into defaults instead of exceptions,
 * along with the test for which property types can become columns.
 */
using System;

namespace ValraLin.CsvHelper
{
    class General
    {

        public static int SafeInt(object obj)
        {
            // On a failed parse TryParse sets ret to 0, so "12abc" gives 0, as does null.
            Int32 ret = 0;
            if (obj != null)
                Int32.TryParse(obj.ToString(), out ret);
            return ret;
        }

        public static string SafeString(object obj)
        {
            string ret = string.Empty;
            if (obj != null)
                ret = obj.ToString();
            return ret;
        }

        internal static bool SafeBoolean(object obj)
        {
            // Null, empty and blank input give false.
            var s = obj?.ToString();
            if (String.IsNullOrWhiteSpace(s))
                return false;

            // Matching is case-insensitive through ToLower, so "TRUE" and "Yes" are true, and any
            // text not in the list is false.
            switch (s.ToLower())
            {
                case "1":
                case "y":
                case "yes":
                case "w":
                case "waar":
                case "j":
                case "ja":
                case "t":
                case "true":
                    return true;
            }

            return false;
        }
        internal static bool IsSimple(Type type)
        {
            // Nullable value types, Guid and other structs fail this test, so their properties are
            // left out of the output.
            return
              type.IsPrimitive
              || type.IsEnum
              || type.Equals(typeof(System.String))
              || type.Equals(typeof(System.Decimal))
              || type.Equals(typeof(System.DateTime))
              ;
        }
    }
}
