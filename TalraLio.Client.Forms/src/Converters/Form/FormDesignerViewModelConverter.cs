/*
 * Builds the API form from a designer form view model. The designer holds sections directly, so
 * they are first wrapped in a single synthetic page stored in _formPages. The page and
 * title-setting converters are then given the DataProvider and used to convert that page and each
 * title setting. WrapSectionWithPageViewModel must run before _formPages is read, which ToApiModel
 * ensures by calling it first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using TalraLio.Client.Models;
using System;
using ApiForm = TalraLio.Client.API.Model.Form;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormDesignerViewModelConverter : IViewModelConverter<FormDesignerViewModel, ApiForm>
    {
        #region Private fields

        private readonly IViewModelConverter<FormPageDesignerViewModel, FormPage> _pageConverter;
        private readonly IViewModelConverter<FormTitleSettingDesignerViewModel, FormTitleSetting> _titleSettingsConverter;

        /// <summary>
        /// Rebuilt on every ToApiModel call, so it only holds the page made for the most recent
        /// form.
        /// </summary>
        private List<FormPageDesignerViewModel> _formPages;

        #endregion

        public Guid ViewModelId { get; set; }

        #region Public Properties

        public IFormDesignerDataProvider DataProvider { get; set; }

        #endregion

        #region Constructors

        public FormDesignerViewModelConverter(IViewModelConverter<FormPageDesignerViewModel, FormPage> pageConverter,
            IViewModelConverter<FormTitleSettingDesignerViewModel, FormTitleSetting> titleSettingsConverter)
        {
            _pageConverter = pageConverter;
            _titleSettingsConverter = titleSettingsConverter;
        }

        #endregion

        #region Public Methods

        public ApiForm ToApiModel(FormDesignerViewModel formViewModel)
        {
            WrapSectionWithPageViewModel(formViewModel.SectionViewModels, formViewModel.InstanceId);

            // Assigned here rather than in the constructor because DataProvider is a settable
            // property that may be filled in after construction; the page converter hands it on to
            // its section converter.
            _pageConverter.DataProvider = DataProvider;
            _titleSettingsConverter.DataProvider = DataProvider;

            return new ApiForm
            {
                Id = formViewModel.Id,
                InstanceId = formViewModel.InstanceId,
                ExternalFormId = formViewModel.ExternalFormId,
                ExternalInstanceId = formViewModel.ExternalInstanceId,
                Version = 1,
                FormName = formViewModel.FormName,
                FormTitleSettings = formViewModel.TitleSettings.Select(t => _titleSettingsConverter.ToApiModel(t)).ToList(),
                Pages = _formPages.Select(p => _pageConverter.ToApiModel(p)).ToList(),
                ServiceProviderId = formViewModel.ServiceProviderId,
                IsReadOnly = formViewModel.IsReadOnly
            };
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Every section goes on one page with a new id, order 1, a fixed name and the form's
        /// instance id.
        /// </summary>
        private void WrapSectionWithPageViewModel(ObservableCollection<SectionDesignerViewModel> sectionViewModels, Guid formInstanceId)
        {
            _formPages = new List<FormPageDesignerViewModel>
            {
                new FormPageDesignerViewModel
                {
                    Id = Guid.NewGuid(),
                    InstanceId = formInstanceId,
                    Name = "Page Name",
                    Order = 1,
                    PageSections = sectionViewModels
                }
            };
        }
        #endregion
    }
}
