using System.Windows.Controls;

namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// Interaction logic for PreferencesView.xaml
    /// </summary>
    public partial class PreferencesView : UserControl
    {
        /// <summary>
        /// Gets its DataContext through the container registration.
        /// </summary>
        public PreferencesView()
        {
            this.InitializeComponent();
        }
    }
}
