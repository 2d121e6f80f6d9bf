/*
 * Picks the data template for a desktop notification's content: a Task gets the task template and
 * a string gets the string template.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
  [ExcludeFromCodeCoverage]
  class DesktopNotificationTemplateSelector : DataTemplateSelector
  {
    public DataTemplate TaskDesktopNotificationTemplate { get; set; }
    public DataTemplate StringDesktopNotificationTemplate { get; set; }
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // A container that isn't a FrameworkElement, a null item or any other item type falls
      // through and returns null, so no template is chosen.
      if (container is FrameworkElement && item != null)
      {
        if (item is Task)
        {
          return TaskDesktopNotificationTemplate;
        }
        else if (item is string)
        {
          return StringDesktopNotificationTemplate;
        }
      }
      return null;
    }
  }
}
