/*
 * Builds the host that attachment add-ins are given, from the logger and integration services
 * looked up on the session, the event aggregator, the path helper, the session itself and a new
 * JSON serializer. Each GetHost call creates a fresh host and resolves both services again, so
 * hosts are not shared through this provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.AddIns.Attachments.Host; using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.Module.Attachments.Events;
using Microsoft.Practices.Prism.PubSubEvents;
using ILoggerService = TalraLio.Client.API.ILoggerService;

namespace TalraLio.Client.Module.Attachments.Helpers
{
    public interface IAttachmentAddInHostProvider
    {
        IAttachmentAddInHost GetHost();
    }

    [ExcludeFromCodeCoverage]
    public class AttachmentAddInHostProvider : IAttachmentAddInHostProvider
    {
        private readonly ISession _session;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPathHelper _pathHelper;

        public AttachmentAddInHostProvider(
            ISession session, 
            IEventAggregator eventAggregator,
            IPathHelper pathHelper)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            // Unlike session and event aggregator, a null path helper is accepted and passed on to
            // the host.
            _pathHelper = pathHelper;
        }

        public IAttachmentAddInHost GetHost()
        {
            // The service lookups happen at call time, not at construction, so the session must
            // already provide them when a host is requested.
            return new AttachmentAddInHost(
                _session.GetService<ILoggerService>(),
                _session.GetService<TalraLio.Client.API.Services.Interfaces.IIntegrationService>(),
                _eventAggregator,
                _pathHelper,
                _session,                          
                new JsonSerializer()
            );
        }
    }
}
