/*
 * Converts a form control between its data-model and API-model shapes in both directions. Every
 * scalar member is copied one to one, and the Properties list is rebuilt item by item through an
 * injected property converter. Both methods list the same members, so a member added to one should
 * be added to the other for a lossless round trip.
 */
namespace TalraLio.Client.API.Converters
{
    using System.Linq;
    using Model;

    public class FormControlConverter : IModelConverter<Data.Model.FormControl, Model.FormControl>
    {
        private readonly IModelConverter<Data.Model.FormControlProperty, Model.FormControlProperty> _formControlPropertyConverter;

        public FormControlConverter(IModelConverter<Data.Model.FormControlProperty, Model.FormControlProperty> formControlPropertyConverter)
        {
            _formControlPropertyConverter = formControlPropertyConverter;
        }

        /// <summary>
        /// Properties must be non-null, since Enumerable.Select throws ArgumentNullException on a
        /// null source; ToList builds the new list at once. The method makes no null check on
        /// control itself, so a null argument fails with NullReferenceException on the first member
        /// read.
        /// </summary>
        public FormControl ToApiModel(Data.Model.FormControl control)
        {
            return new FormControl
            {
                Id = control.Id,
                ContainerId = control.ContainerId,
                CustomAttributeName = control.CustomAttributeName,
                DisplayName = control.DisplayName,
                Order = control.Order,
                DefaultValue = control.DefaultValue,
                Required = control.Required,
                Visible = control.Visible,
                Deleted = control.Deleted,
                SourceId = control.SourceId,
                Type = control.Type,
                FilterControlId = control.FilterControlId,
                Version = control.Version,
                CustomControlId = control.CustomControlId,
                Properties = control.Properties.Select(p => _formControlPropertyConverter.ToApiModel(p)).ToList(),
                Size = control.Size,
                Space = control.Space,
            };
        }

        /// <summary>
        /// Copies back the same seventeen members unchanged, including Version, SourceId and the
        /// converted Properties.
        /// </summary>
        public Data.Model.FormControl ToDataModel(FormControl control)
        {
            return new Data.Model.FormControl
            {
                Id = control.Id,
                ContainerId = control.ContainerId,
                CustomAttributeName = control.CustomAttributeName,
                DisplayName = control.DisplayName,
                Order = control.Order,
                DefaultValue = control.DefaultValue,
                Required = control.Required,
                Visible = control.Visible,
                Deleted = control.Deleted,
                SourceId = control.SourceId,
                Type = control.Type,
                FilterControlId = control.FilterControlId,
                Version = control.Version,
                CustomControlId = control.CustomControlId,
                Properties = control.Properties.Select(p => _formControlPropertyConverter.ToDataModel(p)).ToList(),
                Size = control.Size,
                Space = control.Space,
            };
        }
    }
}
