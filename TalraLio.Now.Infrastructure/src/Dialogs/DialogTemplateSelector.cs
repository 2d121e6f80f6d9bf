/*
 * Chooses the button-layout DataTemplate for a confirmation dialog from a ConfirmationTypeEnum
 * item, looking up a keyed resource from the container upward. Each enum case maps to one resource
 * key, and any unlisted value falls back to the OkCancel template. It returns null when the
 * container is not a FrameworkElement or the item is null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Now.Infrastructure.Dialogs
{
    [ExcludeFromCodeCoverage]
    public class DialogTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (element != null && item != null)
            {
                // Unboxing cast: a non-null item of any other type throws InvalidCastException.
                var dialogType = (ConfirmationTypeEnum)item;

                switch (dialogType)
                {
                    case ConfirmationTypeEnum.OkCancel:
                        // FindResource throws if no resource with this key is reachable from the
                        // element.
                        return element.FindResource("OkCancelTemplate") as DataTemplate;

                    case ConfirmationTypeEnum.Ok:
                        return element.FindResource("OkTemplate") as DataTemplate;

                    case ConfirmationTypeEnum.SaveDiscardCancel:
                        return element.FindResource("SaveDiscardCancelTemplate") as DataTemplate;

                    case ConfirmationTypeEnum.YesNo:
                        return element.FindResource("YesNoTemplate") as DataTemplate;

                    case ConfirmationTypeEnum.Yes:
                        return element.FindResource("YesTemplate") as DataTemplate;

                    default:
                        return element.FindResource("OkCancelTemplate") as DataTemplate;
                }
            }

            return null;
        }
    }
}
