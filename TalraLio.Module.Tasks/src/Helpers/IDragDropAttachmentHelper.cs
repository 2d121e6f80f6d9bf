/*
 * Declares building a virtual file data object from attachments, and starting a drag from a source
 * element with that object and its allowed effects.
 */
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Attachments.Models;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Helpers
{
    internal interface IDragDropAttachmentHelper
    {
        void DoDragDrop(DependencyObject dragSource, VirtualFileDataObject virtualFileDataObject, DragDropEffects allowedEffects);

        VirtualFileDataObject CreateVirtualFileDataObject(Attachment[] attachments);
    }
}
