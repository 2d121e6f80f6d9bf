/*
 * Maps one runtime form field to an API control by copying its name, order, flags and type. Each
 * control gets a new id and takes the container id from ViewModelId, so the container converter
 * must set that property before converting its fields.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;

namespace TalraLio.Client.Forms.Converters.Form
{
    /// <summary>
    /// Runtime field converter with no type-specific handling; the default value is just converted
    /// to a string.
    /// </summary>
    public class FormFieldViewModelConverter
    {
        #region Private fields

        /// <summary>
        /// Becomes every produced control's ContainerId, and stays Guid.Empty until a caller sets
        /// it.
        /// </summary>
        private Guid _viewModelId;

        #endregion

        #region Public Properties

        public Guid ViewModelId
        {
            get { return _viewModelId; }
            set { _viewModelId = value; }
        }

        #endregion

        #region Public Methods

        public FormControl ToApiModel(IFormField formField)
        {
            // Convert.ToString turns a null default into an empty string. CustomControlId stays
            // null unless the field is a CustomControlViewModel.
            return new FormControl
            {
                Id = Guid.NewGuid(),
                ContainerId = _viewModelId,
                CustomAttributeName = formField.CustomProfilingFieldName,
                DisplayName = formField.FieldName,
                Order = formField.Order,
                DefaultValue = Convert.ToString(formField.DefaultValue),
                Required = formField.IsRequired,
                Visible = formField.Visible,
                Type = ((int)formField.Type),
                CustomControlId = (formField as CustomControlViewModel)?.Id
            };
        }
        #endregion
    }
}
