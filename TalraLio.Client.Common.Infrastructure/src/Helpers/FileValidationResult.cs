/*
 * Holds file paths split into valid and invalid sets in two getter-only array properties; both
 * arrays must be non-null but either may be empty.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class FileValidationResult
    {
        public string[] ValidFilePaths { get; }
        public string[] InvalidFilePaths { get; }

        public FileValidationResult(string[] validFilePaths, string[] invalidFilePaths)
        {
            ValidFilePaths = validFilePaths ?? throw new ArgumentNullException(nameof(validFilePaths));
            InvalidFilePaths = invalidFilePaths ?? throw new ArgumentNullException(nameof(invalidFilePaths));
        }
    }
}
