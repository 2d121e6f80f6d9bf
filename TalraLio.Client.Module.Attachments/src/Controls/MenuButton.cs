/*
 * An items control whose template may contain a button part named PART_BrowseMenuBtn, and a click
 * on that button runs the bound ClickCommand with a null parameter. Content and DropDownVisibility
 * are dependency properties the template can bind to. The static constructor points default style
 * lookup at this type so its own theme template is used.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalraLio.Client.Module.Attachments.Controls
{
    [ExcludeFromCodeCoverage]
    public class MenuButton : ItemsControl
    {
        public ICommand ClickCommand
        {
            get { return (ICommand)GetValue(ClickCommandProperty); }
            set { SetValue(ClickCommandProperty, value); }
        }


        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register("ClickCommand",
            typeof(ICommand), typeof(MenuButton), new FrameworkPropertyMetadata((ICommand)null));


        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(string), typeof(MenuButton), new PropertyMetadata(default));

        public Visibility DropDownVisibility
        {
            get { return (Visibility)GetValue(DropDownVisibilityProperty); }
            set { SetValue(DropDownVisibilityProperty, value); }
        }

        /// <summary>
        /// No default value is given, so the property starts at Visibility's zero value, Visible.
        /// </summary>
        public static readonly DependencyProperty DropDownVisibilityProperty = DependencyProperty.Register("DropDownVisibility",
            typeof(Visibility), typeof(MenuButton), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        static MenuButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuButton),
                new FrameworkPropertyMetadata(typeof(MenuButton)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The part is optional: if it is missing or not a Button, no handler is attached and
            // the command is never run.
            if (GetTemplateChild("PART_BrowseMenuBtn") is Button browseButton)
            {
                browseButton.Click += BrowseButton_Click;
            }
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            // ClickCommand must be set before a click because its default is null, and CanExecute
            // is not checked first.
            ClickCommand.Execute(null);
        }
    }
}
