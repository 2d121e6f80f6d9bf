/*
 * Maps a runtime FormContainerViewModel into an API FormControlContainer with a freshly generated
 * id. The caller sets ViewModelId beforehand, and it becomes the container's SectionId. Each
 * control is converted by the injected field converter, which is first told the new container id.
 * Controls keep the order of the source collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormContainerViewModelConverter : IViewModelConverter<FormContainerViewModel, FormControlContainer>
    {
        #region Private Fields

        private readonly FormFieldViewModelConverter _formFieldConverter;
        /// <summary>
        /// Parent section id, read by ToApiModel as SectionId; it stays Guid.Empty if never set.
        /// </summary>
        private Guid _viewModelId;
        private IFormDesignerDataProvider _dataProvider;

        #endregion

        #region Public Properties

        public Guid ViewModelId
        {
            get { return _viewModelId; }
            set { _viewModelId = value; }
        }

        public IFormDesignerDataProvider DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; }
        }

        #endregion

        #region Constructors

        public FormContainerViewModelConverter(FormFieldViewModelConverter formFieldConverter)
        {
            _formFieldConverter = formFieldConverter;
        }

        #endregion

        #region Public Methods

        public FormControlContainer ToApiModel(FormContainerViewModel sectionViewModel)
        {
            var formControlContainerId = Guid.NewGuid();
            // Must precede the Controls mapping, because the field converter is handed the
            // container id of every control it returns through ViewModelId.
            _formFieldConverter.ViewModelId = formControlContainerId;
            return new FormControlContainer
            {
                Id = formControlContainerId,
                SectionId = _viewModelId,
                Type = 1,
                Properties = GetContainerProperties(formControlContainerId),
                Controls = sectionViewModel.Controls.Select(f => _formFieldConverter.ToApiModel(f)).ToList()
            };
        }

        /// <summary>
        /// Returns a list holding exactly one property with a fixed value, linked to containerId
        /// and given its own new id.
        /// </summary>
        private ICollection<ControlContainerProperty> GetContainerProperties(Guid containerId)
        {
            return new List<ControlContainerProperty>()
            {
                new ControlContainerProperty()
                {
                    ContainerId = containerId,
                    Id = Guid.NewGuid(),
                    Value = "Container Prop Value"
                }
            };
        }

        #endregion
    }
}
