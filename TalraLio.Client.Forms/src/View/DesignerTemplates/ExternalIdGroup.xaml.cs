/*
 * Resolves a text-box group view model from the Unity container into a local variable and builds
 * the XAML visuals. It then assigns that view model as the data context. List items that gain
 * focus become selected.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for ExternalIdGroup.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ExternalIdGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalIdGroup" /> class.
        /// </summary>
        public ExternalIdGroup()
        {
            // Nothing keeps a field reference, so after construction the view model is reachable
            // only through DataContext.
            ITextBoxGroupViewModel textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();
            InitializeComponent();
            DataContext = textBoxGroupViewModel;
        }


        /// <summary>
        /// Focus bubbling up from a control inside an item marks that item as the selected one.
        /// </summary>
        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = sender as ListBoxItem;
            item.IsSelected = true;
        }

    }
}
