/*
 * Builds the settings control's XAML visuals and then takes its data context from the shared Unity
 * container. Any list item that receives focus becomes the selected item.
 */
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Custom Control Settings
    /// </summary>
    public partial class CustomControlSettings : UserControl
    {
        /// <summary>
        /// Initializes the <see cref="CustomControlSettings"/> class.
        /// </summary>
        public CustomControlSettings()
        {
            InitializeComponent();
            DataContext = UnityHelper.UnityContainer.Resolve<ICustomControlSettingsViewModel>();
        }

        /// <summary>
        /// Focus that reaches a list item, including focus bubbling up from a control inside it,
        /// marks that item selected, so the selection follows the item being edited.
        /// </summary>
        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            var item = sender as ListBoxItem;
            item.IsSelected = true;
        }
    }
}
