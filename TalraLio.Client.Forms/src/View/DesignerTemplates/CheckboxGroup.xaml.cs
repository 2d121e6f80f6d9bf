using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for CheckboxGroup.xaml
    /// </summary>
    public partial class CheckboxGroup
    {
        private readonly ITextBoxGroupViewModel _textBoxGroupViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckboxGroup"/> class.
        /// </summary>       
        public CheckboxGroup()
        {
            // The view model is resolved before InitializeComponent, so it already exists when the
            // DataContext is set.
            _textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();
            InitializeComponent();
            DataContext = _textBoxGroupViewModel;
        }

        /// <summary>
        /// GotFocus bubbles up from an item's inner controls. Focusing a checkbox inside a row
        /// therefore selects that row, which keeps list selection in step with focus.
        /// </summary>
        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            //In multiple selection scenario, when one item is selected all have to be selected irrespective of right or left clicking, so manual forcing.
            ((ListBoxItem)sender).IsSelected = true;
        }
    }
}
