/*
 * Adapts an attachment add-in's host view to the client's IAttachmentsAddIn interface. It passes
 * calls straight through and converts file attachments between host and view types in both
 * directions. Every attach and open operation is guarded: an exception is logged and published as
 * a warning notification naming the add-in and the action, after which attach methods return an
 * empty array. The open methods can instead rethrow when the caller asks for it.
 */
using System;
using System.Linq;
using TalraLio.Client.AddIns.Attachments.HostView;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments.Adapters;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.AddIns.Attachments.Host
{
    public class AttachmentsAddInWrapper : IAttachmentsAddIn
    {
        private readonly IAttachmentAddInHostView _attachmentAddInView;
        private readonly API.ILoggerService _loggerService;
        private readonly IEventAggregator _eventAggregator;

        public AttachmentsAddInWrapper(IAttachmentAddInHostView attachmentAddInView, API.ILoggerService loggerService, IEventAggregator eventAggregator)
        {
            _attachmentAddInView = attachmentAddInView ?? throw new ArgumentNullException(nameof(attachmentAddInView));
            _loggerService = loggerService ?? throw new ArgumentNullException(nameof(loggerService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        /// <summary>
        /// Only the culture is passed here; the host's Initialiser supplies the configuration
        /// string through the two-argument overload.
        /// </summary>
        public void Initialise(System.Globalization.CultureInfo culture)
        {
            _attachmentAddInView.Initialise(culture);
        }

        public void Close()
        {
            _attachmentAddInView.Close();
        }

        public IFileAttachmentHost[] AddFiles(Guid taskGuid)
        {
            try
            {
                // ToArray runs inside the try, so a failure while enumerating or converting the
                // returned files is also caught here and not deferred to the caller.
                return _attachmentAddInView
                    .AddFiles(taskGuid)
                    .Select(Convert)
                    .ToArray();
            }
            catch (Exception ex)
            {
                HandleException(ex, Properties.Resources.AttachFiles);
            }

            // Reached only after an exception, so callers get an empty array rather than null.
            return new IFileAttachmentHost[0];
        }

        public ILinkedAttachmentView[] AddLinks(Guid taskGuid)
        {
            try
            {
                // Link views are returned as the add-in gives them; unlike files, they are not
                // converted.
                return _attachmentAddInView.AddLinks(taskGuid);
            }
            catch (Exception ex)
            {
                HandleException(ex, Properties.Resources.AttachLinks);
            }

            return new ILinkedAttachmentView[0];
        }

        public ILinkedAttachmentView[] AddNrlLinks(Guid taskGuid)
        {
            try
            {
                return _attachmentAddInView.AddNrlLinks(taskGuid);
            }
            catch (Exception ex)
            {
                HandleException(ex, Properties.Resources.AttachNrlLinks);
            }

            return new ILinkedAttachmentView[0];
        }

        public void OpenFile(IFileAttachmentHost fileAttachment, bool throwOnError = false)
        {
            try
            {
                // The host-side attachment is wrapped back into a view type before reaching the
                // add-in, the reverse of Convert.
                _attachmentAddInView.OpenFile(new FileAttachmentHostView(fileAttachment));
            }
            catch (Exception ex)
            {
                // With throwOnError the original exception is rethrown unchanged and no
                // notification is published.
                if (throwOnError)
                    throw;

                HandleException(ex, Properties.Resources.OpenFile);
            }
        }

        public void OpenLink(ILinkedAttachmentView linkedAttachment, bool throwOnError = false)
        {
            try
            {
                _attachmentAddInView.OpenLink(linkedAttachment);
            }
            catch (Exception ex)
            {
                // Same rethrow rule as OpenFile.
                if (throwOnError)
                    throw;

                HandleException(ex, Properties.Resources.OpenLink);
            }
        }

        /// <summary>
        /// Descriptive and capability properties are read from the view on each access, not cached.
        /// </summary>
        public Guid Id => _attachmentAddInView.Id;
        public string Name => _attachmentAddInView.Name;
        public string Description => _attachmentAddInView.Description;
        public bool IsFileAttachmentSupported => _attachmentAddInView.IsFileAttachmentSupported;
        public bool IsLinkAttachmentSupported => _attachmentAddInView.IsLinkAttachmentSupported;
        public bool IsNrlAttachmentSupported => _attachmentAddInView.IsNrlAttachmentSupported;
        public bool RequiresConfig => _attachmentAddInView.RequiresConfig;

        private static IFileAttachmentHost Convert(IFileAttachmentView fileAttachment)
        {
            return new FileAttachmentHost(fileAttachment);
        }

        /// <summary>
        /// Logs the full exception, then publishes a warning DetailedNotification whose content is
        /// AddInErrorContent formatted with this add-in's Name and the action label.
        /// </summary>
        private void HandleException(Exception ex, string action)
        {
            _loggerService.Error(ex);
            _eventAggregator.GetEvent<NotificationEvent>().Publish(
                    new DetailedNotification
                    {
                        Title = global::TalraLio.Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                        Caption = Properties.Resources.AddInErrorCaption,
                        Content = string.Format(Properties.Resources.AddInErrorContent, Name, action),
                        MessageType = MessageType.Warning
                    });
        }
    }
}
