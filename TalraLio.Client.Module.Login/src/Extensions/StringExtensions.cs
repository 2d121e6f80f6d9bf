/*
 * Removes every trailing slash, so "a/b//" becomes "a/b"; null strings and strings without a
 * trailing slash come back unchanged.
 */
using System;

namespace TalraLio.Client.Module.Login.Extensions
{
    public static class StringExtensions
    {
        public static string DiscardTrailingSlash(this string text)
        {
            if (text != null)
            {
                if (text.EndsWith("/"))
                {
                    return text.TrimEnd(new char[] { '/' });
                }
            }
            return text;
        }
    }
}
