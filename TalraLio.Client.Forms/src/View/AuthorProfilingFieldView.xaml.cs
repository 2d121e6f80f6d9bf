/*
 * Code-behind for a profiling field built around FullNameTextBox and a popup inside PopupBorder.
 * It registers three styling dependency properties with defaults and, once the control has loaded,
 * attaches keyboard and mouse handlers to the text box. A left click focuses the box and selects
 * all its text. Down moves focus into the first DataGrid found in the popup, and Up moves focus to
 * the previous element. On key-up, Tab, any key pressed with Shift held, and Enter, End, Home and
 * Escape are marked handled.
 */
using System.Windows;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for AuthorProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AuthorProfilingFieldView
    {
        /// <summary>
        /// Registered as int with default 13, so a value of any other type, such as a double, is
        /// rejected when set.
        /// </summary>
        public static readonly DependencyProperty ContentFontSizeProperty = DependencyProperty.Register("ContentFontSize", typeof(int), typeof(AuthorProfilingFieldView), new FrameworkPropertyMetadata(13));
        /// <summary>
        /// The default is written 22.0 because the metadata default must match the registered
        /// double type; an int literal would make registration fail.
        /// </summary>
        public static readonly DependencyProperty ContentHeightProperty = DependencyProperty.Register("ContentHeight", typeof(double), typeof(AuthorProfilingFieldView), new FrameworkPropertyMetadata(22.0));
        public static readonly DependencyProperty SearchAlignmentProperty = DependencyProperty.Register("SearchAlignment", typeof(Alignment), typeof(AuthorProfilingFieldView), new FrameworkPropertyMetadata(Alignment.Left));

        public AuthorProfilingFieldView()
        {
            InitializeComponent();
        }

        public int ContentFontSize
        {
            get { return (int)GetValue(ContentFontSizeProperty); }
            set { SetValue(ContentFontSizeProperty, value); }
        }

        public double ContentHeight
        {
            get { return (double)GetValue(ContentHeightProperty); }
            set { SetValue(ContentHeightProperty, value); }
        }

        public Alignment SearchAlignment
        {
            get { return (Alignment)GetValue(SearchAlignmentProperty); }
            set { SetValue(SearchAlignmentProperty, value); }
        }

        private void AuthorProfilingFieldView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes each handler run even after the TextBox's
            // own processing has already marked the event handled.
            FullNameTextBox.AddHandler(KeyDownEvent, new KeyEventHandler(TextBox_KeyDown), true);
            FullNameTextBox.AddHandler(PreviewKeyUpEvent, new KeyEventHandler(TextBox_PreviewKeyUp), true);
            FullNameTextBox.AddHandler(MouseLeftButtonUpEvent, new RoutedEventHandler(SelectAllText), true);
        }

        private void SelectAllText(object sender, RoutedEventArgs e)
        {
            // Acts only when the original source is itself a TextBox; a click whose original
            // source is another element leaves focus and selection unchanged.
            if (e.OriginalSource is TextBox textBox)
            {
                // Focus comes first so the selection appears in the focused box and the next
                // keystroke replaces the whole text.
                Keyboard.Focus(textBox);
                textBox.SelectAll();
            }
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Marking PreviewKeyUp handled stops the matching KeyUp from reaching the text box and
            // its ancestors; keys matching none of these branches pass through unchanged.
            if (e.Key == Key.Tab && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Tab && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
            {
                e.Handled = true;
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Enter || e.Key == Key.End || e.Key == Key.Home || e.Key == Key.Escape)
            {
                e.Handled = true;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // Handled so the text box does not also act on Down itself.
                e.Handled = true;
                if (Keyboard.FocusedElement is UIElement)
                {
                    // The search starts at PopupBorder, so only a grid inside the popup's visual
                    // tree is found; if there is none, focus stays where it is.
                    var dataGrid = this.FindVisualChild<DataGrid>(PopupBorder);

                    if (dataGrid != null)
                    {
                        dataGrid.Focus();
                        // First moves focus to the grid's first focusable descendant rather than
                        // leaving it on the grid itself.
                        dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    }
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                if (Keyboard.FocusedElement is UIElement focusedElement)
                {
                    // Previous follows the tab order backwards from whichever element currently
                    // has keyboard focus.
                    focusedElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
            }
        }

        /// <summary>
        /// Depth-first search of the control tree to find a control of type T
        /// This copes with the error you get at runtime when you reference a control that is a child
        /// of another template control
        /// </summary>
        private T FindVisualChild<T>(Visual visual) where T : Visual
        {
            // Search is pre-order: a child is tested before its descendants, and a whole subtree
            // is searched before the next sibling, so with children A (holding a DataGrid deep
            // inside) and B (a DataGrid), the grid inside A is returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }

            // Reached when no descendant matches, including when the visual has no children.
            return null;
        }
    }
}
