/*
 * Small conversion helpers for loosely typed values: DBNull and null mapping, trimmed string
 * output, nullable defaults, enum names, innermost exceptions and sex codes mapped to gender
 * words.
 */
using System;

namespace Ralrorel.SyncSide
{
    public static class Extensions
    {
        public static string ConvertSLSexToGender(this string sex)
        {
            // Case is ignored, e.g. "M" and "m" both give "Male". Codes not listed are returned
            // unchanged in their original case, and a null input throws NullReferenceException
            // here.
            var value = sex.ToLower();
            switch (value)
            {
                case "gaweca":  return "Male";
                case "weca": return "Female";
                case "f": return "Female";
                case "m": return "Male";
                case "u": return "Unknown";
                case "": return "";
            }

            return sex;

        }

        public static object DbNullToNull(this object obj)
        {
            return obj is DBNull ? null : obj;
        }
        public static string ToStringFromObject(this object obj)
        {
            if (obj == null) return "";
            var s = obj.ToString().Trim();
            // The text of an empty JSON array counts as empty, e.g. a value whose ToString is " []
            // " becomes "".
            if (s == "[]") return "";
            return s;
        }
        public static object NullToDbNull(this object obj)
        {
            return obj == null ? DBNull.Value : obj;
        }
        public static bool IsDbNull(this object obj)
        {
            return obj is DBNull;
        }
        public static T DefaultIfNull<T>(this T? obj, T defaultValue = default(T))where T : struct
        {
            return obj ?? defaultValue;
        }
        public static string EnumToString(this Enum obj)
        {
            return Enum.GetName(obj.GetType(), obj);
        }
        public static Exception GetInnerException(this Exception ex)
        {
            var result = ex;
            // Follows InnerException down to the deepest one; an exception with no inner exception
            // returns itself.
            while (result.InnerException != null)
                result = result.InnerException;
            return result;
        }
    }
}
