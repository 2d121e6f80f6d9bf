/*
 * Builds allowed file type entities from strings, and a Guid from a string through
 * GenerateDeterministicId.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IAllowedFileTypeConverter
    {
        ICollection<AllowedFileType> ConvertStringCollectionIntoAllowedFileTypes(IEnumerable<string> allowedFileTypes);
        Guid GenerateDeterministicId(string inputValue);
    }
}
