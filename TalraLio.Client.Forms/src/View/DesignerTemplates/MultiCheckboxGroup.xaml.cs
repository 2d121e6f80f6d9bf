/*
 * Resolves a multi-checkbox group view model from the Unity container and stores it. It sets that
 * view model as the data context after the XAML is built. A mouse press on a list item selects the
 * item, and the label text box takes keyboard focus once the control loads.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for MultiCheckboxGroup.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MultiCheckboxGroup 
    {
        private readonly IMultiCheckBoxGroupViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiCheckboxGroup"/> class.
        /// </summary>
        public MultiCheckboxGroup()
            : base()
        {
            _viewModel = UnityHelper.UnityContainer.Resolve<IMultiCheckBoxGroupViewModel>(); 
            InitializeComponent();
            DataContext = _viewModel;
        }

        /// <summary>
        /// Handles the tunnelling preview event so the item is selected before inner checkboxes or
        /// text boxes process the click.
        /// </summary>
        private void ItemOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
           ListBoxItem item = sender as ListBoxItem;
            item.IsSelected = true;
        }

        /// <summary>
        /// Gives keyboard focus to the label box as soon as the control has loaded and is
        /// displayed.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.txt_LabelText.Focus();
        }

    }
}
