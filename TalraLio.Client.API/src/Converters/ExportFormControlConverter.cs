/*
 * Maps form controls both ways between the export shape and the client model. Each scalar field is
 * copied one-to-one, and each entry of Properties is handed to an injected property converter. The
 * two methods mirror each other field for field, so a field added to one must also be added to the
 * other, or it is lost on a round trip.
 */
using System.Linq;
using Export = TalraLio.Client.API.Model.Export;

namespace TalraLio.Client.API.Converters
{
    /// <summary>
    /// Converts form controls and their properties between the client and export models.
    /// </summary>
    public class ExportFormControlConverter : IExportModelConverter<Export.FormControl, Model.FormControl>
    {
        /// <summary>
        /// Supplied by the caller and shared by both directions; the conversion of nested
        /// properties depends entirely on it.
        /// </summary>
        private readonly IExportModelConverter<Model.Export.FormControlProperty, Model.FormControlProperty> _exportFormControlPropertyConverter;

        public ExportFormControlConverter(IExportModelConverter<Model.Export.FormControlProperty, Model.FormControlProperty> formControlPropertyConverter)
        {
            _exportFormControlPropertyConverter = formControlPropertyConverter;
        }

        public Model.FormControl ToApiModel(Export.FormControl control)
        {
            // Properties is rebuilt as a new list by converting each item, so the input's
            // Properties must not be null, because Select throws ArgumentNullException on a null
            // source.
            return new Model.FormControl
            {
                Id = control.Id,
                ContainerId = control.ContainerId,
                CustomAttributeName = control.CustomAttributeName,
                DisplayName = control.DisplayName,
                Order = control.Order,
                DefaultValue = control.DefaultValue,
                Required = control.Required,
                Visible = control.Visible,
                Version = control.Version,
                Deleted = control.Deleted,
                SourceId = control.SourceId,
                Type = control.Type,
                FilterControlId = control.FilterControlId,
                CustomControlId = control.CustomControlId,
                Properties = control.Properties.Select(p => _exportFormControlPropertyConverter.ToApiModel(p)).ToList(),
                DataValues = control.DataValues
            };
        }

        public Export.FormControl ToExportModel(Model.FormControl control)
        {
            // Mirrors ToApiModel with the same fields, calling ToExportModel on each property
            // instead; the same non-null rule applies to Properties.
            return new Export.FormControl
            {
                Id = control.Id,
                ContainerId = control.ContainerId,
                CustomAttributeName = control.CustomAttributeName,
                DisplayName = control.DisplayName,
                Order = control.Order,
                DefaultValue = control.DefaultValue,
                Required = control.Required,
                Visible = control.Visible,
                Version = control.Version,
                Deleted = control.Deleted,
                SourceId = control.SourceId,
                Type = control.Type,
                FilterControlId = control.FilterControlId,
                CustomControlId = control.CustomControlId,
                Properties = control.Properties.Select(p => _exportFormControlPropertyConverter.ToExportModel(p)).ToList(),
                DataValues = control.DataValues
            };
        }
    }
}
