/*
 * Makes any string usable as a file name by replacing each character from
 * Path.GetInvalidFileNameChars with a hyphen. For example, "a:b|c" becomes "a-b-c" on Windows.
 */
using System.IO;

namespace TalraLio.Diagnostics
{
    internal static class FileUtilities
    {
        public static string ReplaceIllegalFileNameCharacters(string fileName)
        {
            string legalFileName = fileName;

            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            foreach (char invalidFileNameChar in invalidFileNameChars)
                legalFileName = legalFileName.Replace(invalidFileNameChar, '-');
              
            return legalFileName;
        }
    }
}
