/*
 * Resolves a text-box group view model from the Unity container and keeps it in a field. It sets
 * that view model as the data context only after InitializeComponent has built the XAML. Focusing
 * a list item selects it.
 */
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for DateTimeGroup.xaml
    /// </summary>
    public partial class DateTimeGroup
    {
        private readonly ITextBoxGroupViewModel _textBoxGroupViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeGroup"/> class.
        /// </summary>
        public DateTimeGroup()
        {
            // Resolved before InitializeComponent, so the field already holds the view model while
            // the XAML is being constructed.
            _textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();
            InitializeComponent();
            DataContext = _textBoxGroupViewModel;
        }


        /// <summary>
        /// Selects the item that focus reaches, so the item the user edits is the selected one.
        /// </summary>
        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = sender as ListBoxItem;
            item.IsSelected = true;
        }

    }
}
