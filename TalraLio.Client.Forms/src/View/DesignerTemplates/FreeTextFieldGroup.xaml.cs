/*
 * Resolves a text-box group view model from the Unity container and keeps it in a field. It makes
 * the view model the data context after InitializeComponent builds the XAML. Focusing a list item
 * selects it.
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
    /// Interaction logic for FreeTextFieldGroup.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FreeTextFieldGroup
    {
        /// <summary>
        /// Readonly, so it is set only in the constructor and is the same object used as the data
        /// context.
        /// </summary>
        private readonly ITextBoxGroupViewModel _textBoxGroupViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextFieldGroup"/> class.
        /// </summary>
        public FreeTextFieldGroup()
        {
            _textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();
            InitializeComponent();
            DataContext = _textBoxGroupViewModel;
        }


        /// <summary>
        /// Focus reaching an item, including from its inner text box, selects that item.
        /// </summary>
        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = sender as ListBoxItem;
            item.IsSelected = true;
        }

    }
}
