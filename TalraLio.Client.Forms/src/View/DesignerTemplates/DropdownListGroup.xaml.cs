/*
 * Resolves a combo-box field view model from the Unity container and stores it. It makes the view
 * model the data context once the XAML is built. A mouse press on a list item selects that item
 * before inner controls react.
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
    /// Interaction logic for DropdownListGroup.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DropdownListGroup
    {
        private readonly IComboBoxProfilingFieldViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropdownListGroup"/> class.
        /// </summary>
        public DropdownListGroup()
            : base()
        {
            _viewModel = UnityHelper.UnityContainer.Resolve<IComboBoxProfilingFieldViewModel>();
            InitializeComponent();
            DataContext = _viewModel;
        }

        /// <summary>
        /// Uses the tunnelling preview mouse-down, which runs before child controls such as a combo
        /// box consume the click, so the item is selected even when the press lands on an inner
        /// control.
        /// </summary>
        private void ItemOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem item = sender as ListBoxItem;
            item.IsSelected = true;
        }
    }
}
