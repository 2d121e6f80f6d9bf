/*
 * A bindable holder with one settable CustomControlViewModel. That property is a plain
 * auto-property and raises no change notification.
 */
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class CustomControlSettingsViewModel : BindableBase, ICustomControlSettingsViewModel
    {
        public CustomControlViewModel CustomControlViewModel { get; set; }
    }
}
