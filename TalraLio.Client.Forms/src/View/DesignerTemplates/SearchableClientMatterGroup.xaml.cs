/*
 * Hosts the searchable client/matter group editor. It resolves its view model from the shared
 * Unity container and makes it the control's DataContext once the XAML has been initialized.
 */
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;


namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for SearchableClientMatterGroup.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class SearchableClientMatterGroup : UserControl
    {
        private readonly ISearchableClientMatterGroupViewModel _clientMatterViewModel;

        public SearchableClientMatterGroup()
        {
            // The view model comes from the container, so whether it is shared or new per control
            // depends on its registration.
            _clientMatterViewModel = UnityHelper.UnityContainer.Resolve<ISearchableClientMatterGroupViewModel>();
            InitializeComponent();
            this.DataContext = _clientMatterViewModel;
        }
    }
}
