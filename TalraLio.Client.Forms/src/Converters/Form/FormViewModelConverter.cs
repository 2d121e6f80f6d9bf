/*
 * Builds an API Form from a runtime form view model. All of the form's sections are placed on one
 * generated page, which the injected page converter then converts. The form itself gets Version 1
 * and a single title setting filled with fixed literal text. Id, InstanceId, ServiceProviderId and
 * IsReadOnly are copied straight across. The page list lives in a field that each call replaces,
 * so every call overwrites the previous one's pages.
 */
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormViewModelConverter : IViewModelConverter<FormViewModel, TalraLio.Client.API.Model.Form>
    {
        private readonly IViewModelConverter<FormPageViewModels, FormPage> _pageConverter;
        private List<FormPageViewModels> _formPages;

        private System.Guid _viewModelId;
        private IFormDesignerDataProvider _dataProvider;


        public System.Guid ViewModelId
        {
            get
            {
                return _viewModelId;
            }
            set
            {
                _viewModelId = value;
            }
        }
        public IFormDesignerDataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }
            set
            {
                _dataProvider = value;
            }
        }

        public FormViewModelConverter(IViewModelConverter<FormPageViewModels, FormPage> pageConverter)
        {
            _pageConverter = pageConverter;
        }

        public TalraLio.Client.API.Model.Form ToApiModel(FormViewModel formViewModel)
        {
            // Runs before the initializer so that _formPages is filled when Pages is built below.
            WrapSectionWithPageViewModel(formViewModel.SectionViewModels, formViewModel.InstanceId);

            return new TalraLio.Client.API.Model.Form
            {
                Id = formViewModel.Id,
                InstanceId = formViewModel.InstanceId,
                Version = 1,
                FormTitleSettings = GetFormTitleSettings(formViewModel.InstanceId),
                Pages = _formPages.Select(p => _pageConverter.ToApiModel(p)).ToList(),
                ServiceProviderId = formViewModel.ServiceProviderId,
                IsReadOnly = formViewModel.IsReadOnly
            };
        }

        /// <summary>
        /// Uses nothing from the view model except the instance Guid. Every call returns one
        /// setting with Order 1, a new Id, and the literal CustomAttribute, Prefix and Suffix text
        /// shown.
        /// </summary>
        private ICollection<FormTitleSetting> GetFormTitleSettings(System.Guid formInstanceId)
        {
            return new List<FormTitleSetting>()
            {
                new FormTitleSetting()
                {
                    CustomAttribute = "Custom Attribute",
                    Id = System.Guid.NewGuid(),
                    InstanceId = formInstanceId,
                    Order = 1,
                    Prefix = "Prefix",
                    Suffix = "Suffix"
                }
            };
        }


        /// <summary>
        /// The page gets a new Id on every call, Order 1 and a fixed literal Name. PageSections is
        /// assigned the caller's section collection.
        /// </summary>
        private void WrapSectionWithPageViewModel(ObservableCollection<ISectionViewModel> sectionViewModels, System.Guid formInstanceId)
        {
            _formPages = new List<FormPageViewModels>();
            _formPages.Add(new FormPageViewModels
            {
                Id = System.Guid.NewGuid(),
                InstanceId = formInstanceId,
                Name = "Page Name",
                Order = 1,
                PageSections = sectionViewModels
            });
        }
    }
}
