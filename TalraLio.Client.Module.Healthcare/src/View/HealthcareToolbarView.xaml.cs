using System.Windows.Controls;

namespace TalraLio.Client.Module.Healthcare.View
{
    /// <summary>
    /// The healthcare toggle in the hub's toolbar; its DataContext is injected at registration.
    /// </summary>
    public partial class HealthcareToolbarView : UserControl
    {
        public HealthcareToolbarView()
        {
            InitializeComponent();
        }
    }
}
