using System.Windows.Controls;
namespace TalraLio.Client.Module.StatusBar.View
{
    /// <summary>
    /// Interaction logic for StatusBarView.xaml
    /// </summary>
    public partial class StatusBarView : IStatusBarView
    {
        /// <summary>
        /// Code-behind only loads the XAML; bindings come from the registered view model.
        /// </summary>
        public StatusBarView()
        {
            InitializeComponent();
        }
    }
}
