using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// A TextBox that does not swallow the key gestures bound on its ancestors (window shortcuts such as
    /// the recorder's): a key that matches an enclosing element's InputBinding runs that binding's
    /// command instead of the TextBox's own editing command.
    /// </summary>
    public class NonInputBindingSwallowingTextBox : TextBox
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            for (DependencyObject element = VisualTreeHelper.GetParent(this); element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element is UIElement uiElement)
                {
                    foreach (InputBinding binding in uiElement.InputBindings)
                    {
                        if (binding.Gesture != null && binding.Gesture.Matches(this, e) && binding.Command != null
                            && binding.Command.CanExecute(binding.CommandParameter))
                        {
                            binding.Command.Execute(binding.CommandParameter);
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }

            base.OnPreviewKeyDown(e);
        }
    }
}
