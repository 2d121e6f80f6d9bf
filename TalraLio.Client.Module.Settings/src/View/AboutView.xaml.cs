using System.Windows.Controls;

namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : UserControl
    {
        /// <summary>
        /// Gets its DataContext through the container registration in the module.
        /// </summary>
        public AboutView()
        {
            this.InitializeComponent();
        }
    }
}
