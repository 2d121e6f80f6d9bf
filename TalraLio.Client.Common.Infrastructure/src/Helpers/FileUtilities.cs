/*
 * Two string helpers: one swaps characters not allowed in file names for hyphens, the other
 * accepts only absolute http or https URLs.
 */
using System;
using System.IO;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public static class FileUtilities
    {
        public static string ReplaceIllegalFileNameCharacters(string fileName)
        {
            var result = fileName;

            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                // Every invalid character becomes '-', so "a:b?c" turns into "a-b-c".
                result = result.Replace(invalidChar, '-');
            }

            return result;
        }

        public static bool IsValidUrl(this string url)
        {
            // Relative URLs and other schemes such as ftp return false, and so does null.
            return Uri.TryCreate(url, UriKind.Absolute, out var uriResult)
                        && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }
    }
}
