/*
 * Turns a designer container view model into an API FormControlContainer with a freshly generated
 * id, converting its controls through the injected field converter. The caller sets ViewModelId,
 * which becomes the container's SectionId, and DataProvider, which is copied onto the field
 * converter on every call so that converter can resolve data source ids.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Converters;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormContainerDesignerViewModelConverter : IViewModelConverter<FormContainerDesignerViewModel, FormControlContainer>
    {
        #region Fields

        private readonly FormFieldDesignerViewModelConverter _formFieldConverter;
        /// <summary>
        /// Id of the parent section; the caller sets it before ToApiModel, which copies it into
        /// SectionId.
        /// </summary>
        private Guid _viewModelId;
        private IFormDesignerDataProvider _dataProvider;

        #endregion

        #region Properties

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

        public FormContainerDesignerViewModelConverter(FormFieldDesignerViewModelConverter formFieldConverter)
        {
            _formFieldConverter = formFieldConverter;
            _formFieldConverter.DataProvider = _dataProvider;
        }

        #endregion

        #region Public Methods

        public FormControlContainer ToApiModel(FormContainerDesignerViewModel sectionViewModel)
        {
            var formControlContainerId = Guid.NewGuid();
            // The field converter stamps this id into each control's ContainerId, so it must be
            // set before the controls are mapped below; the Select only runs when ToList is
            // reached.
            _formFieldConverter.ViewModelId = formControlContainerId;
            _formFieldConverter.DataProvider = _dataProvider;

            // Controls are sorted by Order before conversion, so the API list follows design order
            // rather than collection order.
            return new FormControlContainer
            {
                Id = formControlContainerId,
                SectionId = _viewModelId,
                Type = 1,
                Properties = GetContainerProperties(formControlContainerId),
                Controls = sectionViewModel.Controls.OrderBy(item => item.Order).Select(f => _formFieldConverter.ToApiModel(f)).ToList()
            };
        }

        /// <summary>
        /// Returns exactly one property with a fixed value, linked to the new container id and
        /// given its own new id.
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
