/*
 * Reports whether the string contains any of the given substrings, checked in order; a null or
 * empty string, or no values, gives false.
 */
using System;
using System.Linq;

public static class StringExtensions
{
    public static bool ContainsAny(this string str, params string[] values)
    {
        if (!string.IsNullOrEmpty(str) && values.Length > 0)
        {
            foreach (string value in values)
            {
                if (str.Contains(value))
                    return true;
            }
        }

        return false;
    }
}
