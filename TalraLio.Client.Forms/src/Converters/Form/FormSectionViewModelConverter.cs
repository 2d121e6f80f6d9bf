/*
 * Converts a runtime section view model into an API FormSection, like the designer converter but
 * without a visibility condition. Each call generates a new section Guid and wraps all of the
 * section's fields in one container whose SectionId is that Guid. It then sets the container
 * converter's ViewModelId to the section Guid and converts the container. The caller must set
 * ViewModelId beforehand, because it becomes PageId.
 */
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;
using System;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormSectionViewModelConverter : IViewModelConverter<SectionViewModel, FormSection>
    {
        private readonly IViewModelConverter<FormContainerViewModel, FormControlContainer> _containerConverter;
        /// <summary>
        /// Replaced on every call and always holds one container, so an earlier conversion's
        /// containers never carry into the next.
        /// </summary>
        private List<FormContainerViewModel> _sectionContainers;

        private System.Guid _viewModelId;
        private System.Guid _sectionviewModelId;
        private IFormDesignerDataProvider _dataProvider;

        public System.Guid ViewModelId
        {
            get { return _viewModelId; }
            set { _viewModelId = value; }
        }

        public IFormDesignerDataProvider DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; }
        }

        public FormSectionViewModelConverter(IViewModelConverter<FormContainerViewModel, FormControlContainer> containerConverter)
        {
            _containerConverter = containerConverter;
        }

        public FormSection ToApiModel(SectionViewModel sectionViewModel)
        {
            // Generated before wrapping because the container built next copies it as SectionId; a
            // new value each call means repeated conversions give different Ids.
            _sectionviewModelId = System.Guid.NewGuid();
            WrapContainerWithSectionViewModel(sectionViewModel);

            // Set before the Select in the initializer runs, so every converted container is tied
            // to this section.
            _containerConverter.ViewModelId = _sectionviewModelId;

            return new FormSection
            {
                Id = _sectionviewModelId,
                Name = sectionViewModel.Name,
                Order = sectionViewModel.Order,
                PageId = _viewModelId,
                ControlContainers = _sectionContainers.Select(c => _containerConverter.ToApiModel(c)).ToList()
            };
        }


        private void WrapContainerWithSectionViewModel(SectionViewModel sectionViewModel)
        {
            var containerGuid = System.Guid.NewGuid();

            _sectionContainers = new List<FormContainerViewModel>();
            // An empty FormFields produces one empty container rather than none.
            _sectionContainers.Add(new FormContainerViewModel { Id = containerGuid, SectionId = _sectionviewModelId, Type = 1, Controls = sectionViewModel.FormFields });
        }
    }
}
