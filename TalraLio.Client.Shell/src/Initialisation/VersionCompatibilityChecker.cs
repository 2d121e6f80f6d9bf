/*
 * Asks the backend whether this client's version is compatible on the "default" release channel,
 * logging and showing an error dialog when it is not. An ApiException from the check is logged as
 * a warning and makes the method return true. False is returned only when the service itself
 * answers false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using TalraLio.Client.API;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Shell.Properties;

namespace TalraLio.Client.Shell.Initialisation
{
	public class VersionCompatibilityChecker
	{
		/// <summary>
		/// Channel name sent with every check and included in the incompatibility log entry.
		/// </summary>
		public const string ReleaseChannel = "default";

		private readonly ILogger _logger;
		private readonly IClientApplication _app;
		private readonly IEnvironmentService _environmentService;
		private readonly IServiceAddressProvider _serviceAddressProvider;
		private readonly INotificationWindowService _notificationWindowService;

		/// <summary>
		/// Creates a new NotificationWindowService; the internal constructor lets a different
		/// notification service be supplied.
		/// </summary>
		public VersionCompatibilityChecker(
			ILogger logger, IClientApplication app, IEnvironmentService environmentService, IServiceAddressProvider serviceAddressProvider)
			: this(logger, app, environmentService, serviceAddressProvider, new NotificationWindowService())
		{
		}

		internal VersionCompatibilityChecker(
			ILogger logger, IClientApplication app, IEnvironmentService environmentService, IServiceAddressProvider serviceAddressProvider,
			INotificationWindowService notificationWindowService)
		{
			_logger = logger;
			_app = app;
			_environmentService = environmentService;
			_serviceAddressProvider = serviceAddressProvider;
			_notificationWindowService = notificationWindowService;
		}

		/// <summary>
		/// Returns the service's answer, or true if the call throws ApiException; exceptions of
		/// other types propagate to the caller.
		/// </summary>
		public async Task<bool> CheckAsync(CancellationToken cancellationToken = default)
		{
			bool result;

			try
			{
				// The version is passed as the interpolated string form of SemanticVersion.
				result = await _environmentService.VerifyVersionCompatibilityAsync(
					         ReleaseChannel, $"{_app.SemanticVersion}", cancellationToken);
			}
			catch (ApiException e)
			{
				_logger.Warn(e, Resources.VersionCompatibility_CheckFailure);
				// A failed check counts as compatible, so no dialog is shown in this case.
				return true;
			}

			if (!result)
			{
				// Only the Host of the gateway base address is used, in both the log entry and the
				// dialog text.
				var backendService = _serviceAddressProvider.ApiGatewayBaseAddress.Host;

				_logger.Info(Resources.VersionCompatibility_Warning, _app.Name, _app.SemanticVersion, ReleaseChannel, backendService);

				// Shown as an error, since at this point we don't actually know
				// what caused the routing to fail (app version or the gateway version)
				_notificationWindowService.ShowDialog(new DetailedNotification
				{
					Title = Resources.Error_Title,
					MessageType = MessageType.Error,
					Caption = Resources.VersionCompatibility_ErrorCaption,
					Content = string.Format(Resources.VersionCompatibility_ErrorContent, _app.SemanticVersion, backendService)
				});
			}

			// When result is true the method returns without logging or showing anything.
			return result;
		}
	}
}
