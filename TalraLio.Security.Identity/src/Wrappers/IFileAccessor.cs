/*
 * Tests whether a path exists and opens it as a readable stream.
 */
using System.IO;

namespace TalraLio.Security.Identity.Wrappers
{
    internal interface IFileAccessor
    {
        bool Exists(string path);

        Stream OpenRead(string path);
    }
}
