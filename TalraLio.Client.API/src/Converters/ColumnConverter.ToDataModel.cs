using System.Linq;
using TalraLio.Client.API.Services.Helpers;

namespace TalraLio.Client.API.Converters
{
    public partial class ColumnConverter
    {
        /// <summary>
        /// The reverse of ToApiModel for the column's own fields: the property name goes back to its
        /// source identifier (a custom attribute column keeps its name as the identifier). Texts
        /// (name, description) live in language text rows and are not written here.
        /// </summary>
        public Data.Model.Column ToDataModel(Model.Column apiModel)
        {
            var sourceIdentifier = apiModel.CustomAttributeColumn
                ? apiModel.PropertyName
                : SourceIdentificationMappings.PropertyMap.FirstOrDefault(x => x.Value == apiModel.PropertyName).Key ?? apiModel.PropertyName;

            return new Data.Model.Column
            {
                Id = apiModel.Id,
                FolderType = (int)apiModel.FolderType,
                DefaultColumn = apiModel.DefaultColumn,
                Width = apiModel.DefaultWidth,
                ColumnType = (int)apiModel.ColumnType,
                MinWidth = apiModel.MinWidth,
                Visible = apiModel.Visible,
                Order = apiModel.Order,
                Right = apiModel.Right,
                SourceIdentifier = sourceIdentifier
            };
        }
    }
}
