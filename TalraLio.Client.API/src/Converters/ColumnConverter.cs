/*
 * Builds the API view of a grid column from its stored definition, overlaying the current user's
 * saved preference when there is one. Width, order, sort and group settings come from the
 * preference if present and otherwise from the column itself. The source identifier is resolved to
 * a property name through a fixed map, and any identifier the map lacks is treated as a custom
 * attribute column.
 */
using System;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Constants;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Converters
{
    public partial class ColumnConverter : IModelConverter<Data.Model.Column, Model.Column>
    {
        public Model.Column ToApiModel(Data.Model.Column model)
        {
            // When there is no user preference, the column itself stands in, so every
            // preference-driven field below falls back to the column's own defaults. model must
            // not be null because it is dereferenced here.
            var preference = model.UserColumnPreference ?? model as IColumn;
            var name = TranslateSourceId(model.SourceIdentifier, out var isCustomAttribute);
            var row = new Model.Column()
            {
                Id = model.Id,
                ColumnName = model.LanguageText != null ? model.LanguageText.Text : string.Empty,
                Description = model.DescriptionText != null ? model.DescriptionText.Text : string.Empty,
                DefaultColumn = model.DefaultColumn,
                DefaultWidth = preference.Width,
                MinWidth = model.MinWidth,
                Order = preference.Order,
                PropertyName = name,
                Visible = model.UserColumnPreference?.Visible ?? model.Visible,
                CustomAttributeColumn = isCustomAttribute,
                SortOrder = preference.GetSortOrder(),
                FolderType = (TalraLioFolderType)model.FolderType,
                ColumnType = (TalraLioColumnType)model.ColumnType,
                SortDirection = preference.GetSortDirection(),
                GroupOrder = preference.GetGroupOrder(),
                Right = model.Right
            };

            return row;
        }

        private String TranslateSourceId(String sourceIdentifier, out Boolean isCustomAttribute)
        {
            // A null, empty or unmapped identifier falls through to the custom branch. For
            // example, an unmapped identifier comes back unchanged with isCustomAttribute set to
            // true.
            if (!String.IsNullOrEmpty(sourceIdentifier) && SourceIdentificationMappings.PropertyMap.ContainsKey(sourceIdentifier))
            {
                isCustomAttribute = false;
                return SourceIdentificationMappings.PropertyMap[sourceIdentifier];
            }
            else
            {
                isCustomAttribute = true;
                return sourceIdentifier;
            }
        }
    }
}
