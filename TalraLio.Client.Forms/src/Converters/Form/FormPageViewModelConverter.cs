/*
 * Converts a runtime FormPageViewModels into an API FormPage, giving it a fresh id and converting
 * each section through the injected section converter in PageSections order. Only the page id is
 * passed down, as the section converter's ViewModelId.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormPageViewModelConverter : IViewModelConverter<FormPageViewModels, FormPage>
    {
        #region Private Fields

        private readonly IViewModelConverter<ISectionViewModel, FormSection> _sectionConverter;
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

        public FormPageViewModelConverter(IViewModelConverter<ISectionViewModel, FormSection> sectionConverter)
        {
            _sectionConverter = sectionConverter;
        }

        #endregion

        #region Public Methods

        public FormPage ToApiModel(FormPageViewModels formPageViewModel)
        {
            var formPageId = Guid.NewGuid();
            // Set before the sections are converted so the section converter holds this page's id
            // throughout; the id is regenerated per call, so converting the same view model twice
            // yields two different page ids.
            _sectionConverter.ViewModelId = formPageId;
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
