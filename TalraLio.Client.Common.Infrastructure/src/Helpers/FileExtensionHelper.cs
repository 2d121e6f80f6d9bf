/*
 * Turns a file extension into a readable description from the registry, falling back to the
 * upper-cased extension followed by " file".
 */
using Microsoft.Win32;

using TalraLio.Client.API.Wrappers;
using Talralio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class FileExtensionHelper : IFileExtensionHelper
    {
        private readonly IRegistryAccessor _registryAccessor;

        public FileExtensionHelper(IRegistryAccessor registryAccessor)
        {
            _registryAccessor = registryAccessor;
        }

        public string GetExtensionDescription(string extension)
        {
            // Strips one leading dot, but a lone "." is left as is; a null extension throws here.
            if (extension.StartsWith(".") && extension.Length > 1)
            {
                extension = extension.Substring(1);
            }
            // Looks up the ClassesRoot key named after the extension plus "file", for example
            // pdffile for ".pdf", through the registry accessor.
            var description = _registryAccessor.Read(Registry.ClassesRoot,$"{extension}file", "");

            if (!string.IsNullOrEmpty(description)) return description;

            // With no registry entry, ".pdf" gives "PDF file"; ToUpper uses the current culture.
            return $"{extension.ToUpper()} file";
        }
    }
}
