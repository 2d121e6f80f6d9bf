/*
 * Hosts the attachment add-ins under the "Attachments" add-in path. Before initialisation it
 * fetches integration configurations for the views that require one, and rewrites each JSON
 * configuration to add a per-user cache folder and the client process path. It then initialises
 * each view with its matching configuration and wraps it for the client. PrepareInitialisation
 * must run before Initialiser, because Initialiser reads the _configs list it fills; without it,
 * an add-in that requires configuration is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalraLio.Client.AddIns.Attachments.HostView;
using TalraLio.Client.AddIns.Common;
using TalraLio.Client.AddIns.Common.Wrappers;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;

namespace TalraLio.Client.AddIns.Attachments.Host
{
    public class AttachmentAddInHost
        : AddInHost<IAttachmentAddInHostView, IAttachmentsAddIn>, IAttachmentAddInHost
    {
        private readonly IIntegrationService _integrationService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPathHelper _pathHelper;
        private readonly ISession _session;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly ILoggerService _logger;

        /// <summary>
        /// Stays null until PrepareInitialisation sees at least one add-in requiring configuration
        /// and the fetch succeeds; Initialiser tolerates null through its null-conditional lookup.
        /// </summary>
        private List<IntegrationConfiguration> _configs;
        /// <summary>
        /// Per-user cache root, root path plus user name; only set when the session has a non-blank
        /// user name.
        /// </summary>
        private string _cacheLocation = string.Empty;
        private string _clientProcessPath = string.Empty;

        /// <summary>
        /// Unity uses this constructor when resolving the host; the other overload passes the
        /// add-in store, application info and exception handler to the base class directly.
        /// </summary>
        [InjectionConstructor]
        public AttachmentAddInHost(
            ILoggerService logger,
            IIntegrationService integrationService,
            IEventAggregator eventAggregator,
            IPathHelper pathHelper,
            ISession session,
            IJsonSerializer jsonSerializer)
            : base(logger)
        {
            _integrationService = integrationService ?? throw new ArgumentNullException(nameof(integrationService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _pathHelper = pathHelper ?? throw new ArgumentNullException(nameof(pathHelper));
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        public AttachmentAddInHost(
            IAddInStore addInStore,
            IApplicationInfo applicationInfo,
            IAddInExceptionHandler exceptionHandler,
            ILoggerService logger,
            IIntegrationService integrationService,
            IEventAggregator eventAggregator,
            IPathHelper pathHelper,
            ISession session,
            IJsonSerializer jsonSerializer)
            : base(addInStore, applicationInfo, exceptionHandler, logger)
        {
            _integrationService = integrationService ?? throw new ArgumentNullException(nameof(integrationService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _pathHelper = pathHelper ?? throw new ArgumentNullException(nameof(pathHelper));
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        protected override string AddInsPath => "Attachments";

        protected override void PrepareInitialisation(List<IAttachmentAddInHostView> addInViews)
        {
            //Get client path and assign to the AddIns
            _clientProcessPath = _pathHelper.GetClientPath();

            // Only add-ins that declare RequiresConfig get a configuration fetched, and their Ids
            // are sent as integration ids, which Initialiser later matches against IntegrationId.
            var addInIds = addInViews
                .Where(x => x.RequiresConfig)
                .Select(v => v.Id)
                .ToList();

            _logger.Debug($"AttachmentAddInHost::PrepareInitialisation - AddIns: {string.Join(", ", addInIds)}");

            if (addInIds.Count > 0)
            {
                try
                {
                    _configs = _integrationService.GetConfigs(addInIds).ToList();

                    _logger.Debug($"AttachmentAddInHost::PrepareInitialisation - Configurations: {_configs.Count}");
                    foreach (var addInConfiguration in _configs)
                    {
                        // Parsing into ExpandoObject lets new properties be added to whatever JSON
                        // the integration stores, without a fixed type.
                        dynamic config = _jsonSerializer.Deserialize<System.Dynamic.ExpandoObject>(addInConfiguration.Config);

                        if (config != null)
                        {
                            if (!string.IsNullOrWhiteSpace(_session.SessionInfo.UserInfo?.UserName))
                            {
                                // Example: root path <root>, user name <user> and IntegrationId
                                // <id> give CacheLocation <root>/<user>/<id>, so each user and
                                // integration gets its own folder.
                                _cacheLocation = Path.Combine(_pathHelper.GetRootPath(), _session.SessionInfo.UserInfo.UserName);
                                config.CacheLocation = Path.Combine(_cacheLocation, addInConfiguration.IntegrationId.ToString());
                            }

                            // Assign client path to the AddIn
                            config.ClientProcessPath = _clientProcessPath;

                            // Writing the re-serialized JSON back into the configuration is what
                            // carries the added properties to Initialiser; a null parse leaves the
                            // original string as it was.
                            addInConfiguration.Config = _jsonSerializer.Serialize(config);
                        }
                        else
                            _logger.Warn($"AttachmentAddInHost::PrepareInitialisation - Failed to serialize configuration: {addInConfiguration.Config}");
                    }
                }
                catch (Exception ex)
                {
                    // The exception stops here, so _configs may stay null or hold partly rewritten
                    // entries, and add-ins needing config are then refused in Initialiser.
                    _logger.Warn(ex, "Failed to get config for attachment AddIns. They will not be initialised without config.");
                }
            }
        }

        protected override bool Initialiser(IAttachmentAddInHostView addInView)
        {
            // With several configurations for the same integration id, the first one wins.
            var config = _configs?.FirstOrDefault(c => c.IntegrationId == addInView.Id);

            // Returning false marks the view as not initialised when no matching configuration
            // exists or its Config is null; add-ins without RequiresConfig get an empty string
            // instead.
            if (addInView.RequiresConfig && config?.Config == null)
                return false;

            addInView.Initialise(System.Globalization.CultureInfo.DefaultThreadCurrentUICulture, config?.Config ?? string.Empty);
            return true;
        }

        protected override IAttachmentsAddIn WrapAddIn(IAttachmentAddInHostView addinHost)
        {
            // Each view is wrapped with the shared logger and event aggregator, so its failures
            // surface as client notifications.
            return new AttachmentsAddInWrapper(addinHost, _logger, _eventAggregator);
        }
    }
}
