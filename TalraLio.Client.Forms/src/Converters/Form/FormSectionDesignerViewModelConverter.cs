/*
 * Converts one designer section view model into an API FormSection. Each call creates a new
 * section Guid and wraps all of the section's form fields in one container whose SectionId is that
 * Guid. It then gives the injected container converter the section Guid as its ViewModelId, plus
 * this converter's DataProvider, and converts the container. The caller must set ViewModelId
 * first, because it becomes the section's PageId. The section id and container list live in
 * fields, so each call overwrites the previous call's state.
 */
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormSectionDesignerViewModelConverter : IViewModelConverter<SectionDesignerViewModel, FormSection>
    {
        private readonly IViewModelConverter<FormContainerDesignerViewModel, FormControlContainer> _containerConverter;
        /// <summary>
        /// Rebuilt on every ToApiModel call and always holds exactly one container.
        /// </summary>
        private List<FormContainerDesignerViewModel> _sectionContainers;

        private System.Guid _viewModelId;
        /// <summary>
        /// New on every call, so converting the same view model twice gives two different section
        /// Ids.
        /// </summary>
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

        public FormSectionDesignerViewModelConverter(IViewModelConverter<FormContainerDesignerViewModel, FormControlContainer> containerConverter)
        {
            _containerConverter = containerConverter;
            _containerConverter.DataProvider = _dataProvider;
        }

        public FormSection ToApiModel(SectionDesignerViewModel sectionViewModel)
        {
            // Must be generated before wrapping, because the wrapper container copies this value
            // into its SectionId.
            _sectionviewModelId = System.Guid.NewGuid();
            WrapContainerWithSectionViewModel(sectionViewModel);

            // Assigned before the Select in the initializer runs, so each converted container gets
            // this section's Guid.
            _containerConverter.ViewModelId = _sectionviewModelId;
            _containerConverter.DataProvider = _dataProvider;

            return new FormSection
            {
                Id = _sectionviewModelId,    
                Name = sectionViewModel.Name,
                Order = sectionViewModel.Order,
                PageId = _viewModelId,
                VisibilityCondition = ComposeVisibilityCondition(sectionViewModel),
                ControlContainers = _sectionContainers.Select(c => _containerConverter.ToApiModel(c)).ToList()
            };
        }


        private void WrapContainerWithSectionViewModel(SectionDesignerViewModel sectionViewModel)
        {
            var containerGuid = System.Guid.NewGuid();

            _sectionContainers = new List<FormContainerDesignerViewModel>();
            // One container per section, holding whatever FormFields contains; an empty list still
            // produces one container, with no controls.
            _sectionContainers.Add(new FormContainerDesignerViewModel { Id = containerGuid, SectionId = _sectionviewModelId, Type = 1, Controls = sectionViewModel.FormFields });
        }

        private FormFieldCondition ComposeVisibilityCondition(SectionDesignerViewModel sectionViewModel)
        {
            // Only the field is checked; the values are copied as they are, even when empty.
            if (sectionViewModel.VisibilityConditionField == null)
            {
                return null;
            }

            return new FormFieldCondition
            {
                FieldId = sectionViewModel.VisibilityConditionField,
                Value = sectionViewModel.VisibilityConditionFieldValues
            };
        }
    }
}
