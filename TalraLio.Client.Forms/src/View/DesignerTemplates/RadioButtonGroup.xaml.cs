/*
 * Hosts the radio button group editor. The code-behind gets its view model from the shared Unity
 * container, binds it as DataContext, makes clicked list items selected and focuses the label
 * textbox on load.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    ///     Interaction logic for RadioButtonGroup.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class RadioButtonGroup : UserControl
    {
        private readonly IRadioButtonGroupViewModel _viewModel;

        public RadioButtonGroup()
        {
            // The view model is resolved before InitializeComponent, so it already exists when the
            // DataContext is assigned and bindings take effect.
            _viewModel = UnityHelper.UnityContainer.Resolve<IRadioButtonGroupViewModel>();

            InitializeComponent();

            DataContext = _viewModel;
        }

        /// <summary>
        /// Handling the preview (tunnelling) event selects the item even when the click lands on a
        /// child control that would otherwise take the input. The cast throws if the sender is not
        /// a ListBoxItem.
        /// </summary>
        private void ItemOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var item = ((ListBoxItem)sender);
            item.IsSelected = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            txt_LabelText.Focus();
        }
    }
}
