/*
 * Hosts the textbox group editor. It resolves a view model from the shared Unity container as the
 * DataContext, and it selects a list item when that item or one of its children gets focus.
 */
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    ///     Interaction logic for TextboxGroup.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class TextboxGroup : UserControl
    {
        private readonly ITextBoxGroupViewModel _textBoxGroupViewModel;

        public TextboxGroup()
        {
            _textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();

            InitializeComponent();

            DataContext = _textBoxGroupViewModel;
        }

        /// <summary>
        /// GotFocus bubbles up from child controls, so tabbing into a textbox inside an item
        /// selects that item. A sender that is not a ListBoxItem makes the cast throw.
        /// </summary>
        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            var item = ((ListBoxItem)sender);
            item.IsSelected = true;
        }
    }
}
