/*
 * Turns a data-layer allowed file type into its API model by copying Id and FileExtension; a null
 * input gives null instead of an exception.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    public partial class AllowedFileTypeConverter : IModelConverter<Data.Model.AllowedFileType, AllowedFileType>
    {
        public AllowedFileType? ToApiModel(Data.Model.AllowedFileType? model)
        {
            if (model == null)
            {
                return null;
            }

            return new AllowedFileType
            {
                Id = model.Id,
                FileExtension = model.FileExtension,
            };
        }
    }
}
