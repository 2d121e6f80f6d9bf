/*
 * Copies an API allowed file type's id and file extension into a new cache row.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    public partial class AllowedFileTypeConverter
    {
        /// <summary>The reverse of ToApiModel: a null model maps to null.</summary>
        public Data.Model.AllowedFileType ToDataModel(AllowedFileType apiModel)
        {
            if (apiModel == null)
            {
                return null;
            }

            // Only Id and FileExtension are carried over, so any other field of the cache row
            // keeps its default.
            return new Data.Model.AllowedFileType
            {
                Id = apiModel.Id,
                FileExtension = apiModel.FileExtension,
            };
        }
    }
}
