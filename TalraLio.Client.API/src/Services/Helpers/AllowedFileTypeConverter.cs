/*
 * Turns extension strings into AllowedFileType records, none marked deleted, each with an Id
 * derived from an MD5 hash of the lower-cased extension, so a given extension in any letter case
 * always gets the same Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Services.Helpers
{
    public class AllowedFileTypeConverter : IAllowedFileTypeConverter
    {
        public ICollection<AllowedFileType> ConvertStringCollectionIntoAllowedFileTypes(IEnumerable<string> allowedFileTypes)
        {
            return allowedFileTypes.Select(x => new AllowedFileType
            {
                Id = GenerateDeterministicId(x),
                FileExtension = x,
                Deleted = false
            }).ToList();
        }

        public Guid GenerateDeterministicId(string inputValue)
        {
            using (var algorithm = new MD5CryptoServiceProvider())
            {
                var bytes = Encoding.Default.GetBytes(inputValue.ToLower());
                var hash = algorithm.ComputeHash(bytes);
                // MD5 yields 16 bytes, which is the exact length the Guid(byte[]) constructor
                // requires.
                return new Guid(hash);
            }
        }
    }
}
