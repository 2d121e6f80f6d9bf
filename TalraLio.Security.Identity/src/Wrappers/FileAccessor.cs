/*
 * Passes existence checks and read-only opens straight to System.IO.File behind an interface.
 */
using System.IO;

namespace TalraLio.Security.Identity.Wrappers
{
	internal class FileAccessor : IFileAccessor
	{
		public bool Exists(string path)
		{
			return File.Exists(path);
		}

		public Stream OpenRead(string path)
		{
			return File.OpenRead(path);
		}
	}
}
