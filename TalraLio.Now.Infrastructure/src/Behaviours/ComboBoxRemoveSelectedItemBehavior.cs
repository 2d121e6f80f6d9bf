/*
 * Hides an entry's content while that entry is the ComboBox's selected item, and shows it again
 * when another item is selected. On attach it climbs the visual tree from its Grid to the
 * enclosing ComboBoxItem, finds the owning ComboBox, subscribes to SelectionChanged and applies
 * the rule once; each later selection change applies it again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace TalraLio.Now.Infrastructure.Behaviours
{
    public class ComboBoxRemoveSelectedItemBehavior : Behavior<Grid>
    {
        private ComboBox _comboBox;

        protected override void OnAttached()
        {
            base.OnAttached();
            var comboBoxItem = FindVisualParentOfType<ComboBoxItem>(AssociatedObject);
            if (comboBoxItem != null)
            {
                // If the generating control is not a ComboBox, _comboBox stays null and
                // UpdateComboBoxItem does nothing.
                _comboBox = ItemsControl.ItemsControlFromItemContainer(comboBoxItem) as ComboBox;
                if (_comboBox != null)
                {
                    _comboBox.SelectionChanged += ComboBoxOnSelectionChanged;
                }

                UpdateComboBoxItem();
            }
        }

        private void ComboBoxOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            UpdateComboBoxItem();
        }

        private void UpdateComboBoxItem()
        {
            if (_comboBox != null)
            {
                // Both sides are typed object, so == compares references: the Grid hides only when
                // its DataContext is the selected instance itself.
                if (_comboBox.SelectedItem == AssociatedObject.DataContext)
                {
                    AssociatedObject.Visibility = Visibility.Hidden;
                }
                else
                {
                    AssociatedObject.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts at the child's parent, so the child itself is never returned, and yields null
        /// once the root is passed without a match.
        /// </summary>
        private T FindVisualParentOfType<T>(DependencyObject child) where T : DependencyObject
        {
            var parentDependencyObject = VisualTreeHelper.GetParent(child);
            while (parentDependencyObject != null)
            {
                if (parentDependencyObject is T)
                {
                    return parentDependencyObject as T;
                }
                parentDependencyObject = VisualTreeHelper.GetParent(parentDependencyObject);
            }
            return null;
        }
    }
}
