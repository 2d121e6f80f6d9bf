/*
 * Copies a designer title setting into an API FormTitleSetting one property at a time:
 * CustomAttribute, Id, InstanceId, Order, Prefix and Suffix. Nothing is generated or looked up, so
 * those six values match the input exactly. A null model throws NullReferenceException on the
 * first property read.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormTitleSettingDesignerViewModelConverter : IViewModelConverter<FormTitleSettingDesignerViewModel, FormTitleSetting>
    {
        public System.Guid ViewModelId { get; set; }
        public IFormDesignerDataProvider DataProvider { get; set; }

        public FormTitleSetting ToApiModel(FormTitleSettingDesignerViewModel model)
        {
            var sectionViewModel = new FormTitleSetting();
            sectionViewModel.CustomAttribute = model.CustomAttribute;
            sectionViewModel.Id = model.Id;
            sectionViewModel.InstanceId = model.InstanceId;
            sectionViewModel.Order = model.Order;
            sectionViewModel.Prefix = model.Prefix;
            sectionViewModel.Suffix = model.Suffix;

            return sectionViewModel;
        }
    }
}
