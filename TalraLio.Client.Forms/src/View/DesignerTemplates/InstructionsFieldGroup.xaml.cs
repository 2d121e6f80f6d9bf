/*
 * Binds field items to a text-box group view model resolved from the Unity container and flags an
 * item's border when its text box is blank. Focusing an item selects it, remembers it in a field
 * and validates it. Each label text change revalidates that remembered item. The text box and
 * border are found by a depth-first walk of the item's visual tree.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for InstructionsFieldGroup.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class InstructionsFieldGroup
    {
        private readonly ITextBoxGroupViewModel _textBoxGroupViewModel;
        /// <summary>
        /// Last item that received focus; it stays null until the first focus, and ValidateText
        /// does nothing while it is null.
        /// </summary>
        private ListBoxItem item;
          
        /// <summary>
        /// Initializes a new instance of the <see cref="InstructionsFieldGroup" /> class.
        /// </summary>
        public InstructionsFieldGroup()
        {
            _textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();
            InitializeComponent();
            DataContext = _textBoxGroupViewModel;
          
        }

        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            item = sender as ListBoxItem;
            item.IsSelected = true;
            ValidateText();
        }

        private void ValidateText()
        {
            if (item != null)
            {

                // Both lookups walk depth-first, so they return the first TextBox and the first
                // Border found under the item.
                TextBox txtBox = FindVisualChild<TextBox>(item);

                Border border = FindVisualChild<Border>(item);
                // Blank means empty or whitespace only: "  " gets the 2-pixel #BF2C00 border,
                // while any other text gets the 1-pixel #b1def0 border.
                if (String.IsNullOrWhiteSpace(txtBox.Text) && border != null)
                {
                    border.BorderBrush = new BrushConverter().ConvertFrom("#BF2C00") as SolidColorBrush;
                    border.BorderThickness = new Thickness(2);
                }
                else
                {
                    border.BorderBrush = new BrushConverter().ConvertFrom("#b1def0") as SolidColorBrush;
                    border.BorderThickness = new Thickness(1);
                }
            }
        }

        /// <summary>
        /// Visits children in order and descends into each child before trying its next sibling. It
        /// returns the first descendant of the requested type, or null if there is none.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Revalidates on every keystroke, so the blank-text border appears or clears as the user
        /// types.
        /// </summary>
        private void txt_LabelText_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateText();
        }
    }
}
