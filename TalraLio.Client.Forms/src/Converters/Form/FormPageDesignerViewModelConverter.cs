/*
 * Converts a designer page into an API FormPage with a new page id, converting each section
 * through the injected section converter in PageSections order. Before mapping, the section
 * converter receives the page id as its ViewModelId and this converter's DataProvider, so the
 * caller must set DataProvider first for it to reach the sections.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using System;
using System.Linq;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormPageDesignerViewModelConverter : IViewModelConverter<FormPageDesignerViewModel, FormPage>
    {
        #region Fields

        private readonly IViewModelConverter<SectionDesignerViewModel, FormSection> _sectionConverter;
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

        public FormPageDesignerViewModelConverter(IViewModelConverter<SectionDesignerViewModel, FormSection> sectionConverter)
        {
            _sectionConverter = sectionConverter;
            _sectionConverter.DataProvider = _dataProvider;
        }

        #endregion

        #region Public Methods

        public FormPage ToApiModel(FormPageDesignerViewModel formPageViewModel)
        {
            var formPageId = Guid.NewGuid();
            // Set before the Select below runs, so every section converted in this call gets this
            // page's id as the section converter's ViewModelId.
            _sectionConverter.ViewModelId = formPageId;
            _sectionConverter.DataProvider = _dataProvider;
            return new FormPage
            {
                Id = formPageId,
                InstanceId = formPageViewModel.InstanceId,
                Name = formPageViewModel.Name,
                Order = formPageViewModel.Order,
                Sections = formPageViewModel.PageSections.Select(s => _sectionConverter.ToApiModel(s)).ToList()
            };
        }
        #endregion
    }
}
