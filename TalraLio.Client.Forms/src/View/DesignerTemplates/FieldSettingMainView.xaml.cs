using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for FieldSettingMainView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FieldSettingMainView : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldSettingMainView"/> class.
        /// </summary>
        public FieldSettingMainView()
        {
            // This panel binds to the settings helper rather than a field group view model.
            ISettingsViewModelHelper settingsViewModelHelper = UnityHelper.UnityContainer.Resolve<ISettingsViewModelHelper>();
            InitializeComponent();
            DataContext = settingsViewModelHelper;
        }
    }
}
