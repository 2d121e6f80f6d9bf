/*
 * Runs one sync session with the server through a sync service client, plus a REST call that keeps
 * the session alive. StartSession builds a fresh client, opens it, routes incoming messages to the
 * sync processor and records the connection id. PingSession extends the session using that id.
 * StartSync requests an initial resync and hands the result to the processor. Close is the single
 * teardown path, reached from failed calls, the client's Closed event, processor failure,
 * StopSession and Dispose. Most failures are logged and, after closing, turned into
 * DisconnectedException or AuthenticationException.
 */
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session.SignalR;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Synchronisation;
using TalraLio.Core.Authentication;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using Refit;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Comms.Session
{
	internal class SyncServiceManager : ISyncServiceManager, IConnectionEvents, IDisposable
	{
		/// <summary>
		/// Used when the configured StartSync timeout is missing or falls outside the range of one
		/// second to one hour.
		/// </summary>
		private static readonly TimeSpan DefaultStartSyncTimeout = TimeSpan.FromMinutes(3);
		private readonly Func<ISyncServiceClient> _syncServiceClientProvider;
		/// <summary>
		/// The REST client is built on first use, and only PingSession uses it.
		/// </summary>
		private readonly Lazy<ISyncServiceV1> _syncServiceV1;
		private readonly ISyncProcessor _messageProcessor;
		private readonly INotificationQueue _notificationQueue;
		private readonly ILogger _logger;
		private readonly Func<ClientSettings> _getClientSettings;
		/// <summary>
		/// Replaced on each StartSession and set to null by Close; null means no client is open.
		/// </summary>
		private ISyncServiceClient _syncServiceClient;
		private bool _sessionStarted;
		private bool _disposed;
		/// <summary>
		/// Set only when StartSession succeeds, and needed by PingSession to extend the session.
		/// </summary>
		private string _connectionId;

		public event Action OnDisconnect = () => { };

		public SyncServiceManager(
			Func<ISyncServiceClient> syncServiceClientProvider,
			IApiClientFactory<ISyncServiceV1> apiSyncServiceFactory,
			ISyncProcessor messageProcessor,
			INotificationQueue notificationQueue,
			ILogger logger,
			Func<ClientSettings> getClientSettings)
		{
			if (apiSyncServiceFactory is null)
			{
				throw new ArgumentNullException(nameof(apiSyncServiceFactory));
			}

			_logger = logger?.ForContext(typeof(SyncServiceManager)) ?? throw new ArgumentNullException(nameof(logger));
			_syncServiceClientProvider = syncServiceClientProvider ?? throw new ArgumentNullException(nameof(syncServiceClientProvider));
			_messageProcessor = messageProcessor ?? throw new ArgumentNullException(nameof(messageProcessor));
			_notificationQueue = notificationQueue ?? throw new ArgumentNullException(nameof(notificationQueue));
			_getClientSettings = getClientSettings ?? throw new ArgumentNullException(nameof(getClientSettings));
			_syncServiceV1 = new Lazy<ISyncServiceV1>(apiSyncServiceFactory.Create);
			// A processor failure tears the session down; Dispose removes this handler.
			_messageProcessor.ProcessingFailed += OnMessageProcessingFailed;
		}

		public bool IsSessionStarted()
			=> _sessionStarted;

		public void StartSession()
		{
			try
			{
				// Always start fresh. Prevent accumulation of any previous StartSession() calls.
				_syncServiceClient = _syncServiceClientProvider();
				// Closed is hooked before Open, so a close raised while the client is opening
				// still runs Close.
				_syncServiceClient.Closed += OnClosed;

				// GetAwaiter().GetResult() blocks and rethrows the original exception rather than
				// an AggregateException, which lets the typed catches below match it.
				_syncServiceClient.Open().GetAwaiter().GetResult();

				// Messages are routed only after the client has opened.
				_syncServiceClient.OnMessageReceived += OnMessageReceived;
				// The queue started here is stopped only in Dispose, not by Close.
				_notificationQueue.Start();
				var session = _syncServiceClient.StartSession().GetAwaiter().GetResult();
				_connectionId = session.ConnectionId;
				_sessionStarted = true;
			}
			catch (InvalidOperationException ex)
			{
				_logger.Error(ex, "Failed to establish connection with server.");
				// CloseSessionAndThrow always throws, so on any failure StartSession never returns
				// normally and the session stays marked as not started.
				CloseSessionAndThrow<DisconnectedException>();
			}
			catch (HttpRequestException ex) when (ex.Message.Contains("401"))
			{
				// The status code is found by searching the message text. An HttpRequestException
				// that matches none of these filters falls through to the last catch and becomes
				// DisconnectedException.
				_logger.Error(ex, "SignalR authentication failed (HTTP Unauthorized).");
				CloseSessionAndThrow(new AuthenticationException(AuthenticationResult.Unauthorised));
			}
			catch (HttpRequestException ex) when (ex.Message.Contains("403"))
			{
				_logger.Error(ex, "SignalR authentication failed (HTTP Forbidden).");
				CloseSessionAndThrow(new AuthenticationException(AuthenticationResult.Unauthorised));
			}
			catch (HttpRequestException ex) when (ex.InnerException is System.Net.WebException && ex.InnerException.InnerException is System.Security.Authentication.AuthenticationException)
			{
				_logger.Error(ex, "TLS handshake failed.");
				CloseSessionAndThrow(new AuthenticationException(AuthenticationResult.NoSecurePolicy));
			}
			catch (HubException ex)
			{
				_logger.Error(ex, "Internal server error");
				CloseSessionAndThrow<DisconnectedException>();
			}
			catch (TimeoutException ex)
			{
				_logger.Error(ex, "Timeout connecting to the sync service.");
				CloseSessionAndThrow<DisconnectedException>();
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Error occurred while starting session.");
				CloseSessionAndThrow<DisconnectedException>();
			}
		}

		private void OnClosed(object sender, Exception e)
		{
			if (e is not null)
			{
				_logger.Error(e, "Sync service client closed with exception.");
			}

			// Every close of the client, with or without an error, tears the session down here.
			Close();
		}

		public void PingSession()
		{
			// connectionId is required to extend session
			_logger.Debug("SyncServiceManager: PingSession called.");
			// Empty only if no StartSession call on this instance has reached the step that stores
			// the connection id.
			if (string.IsNullOrEmpty(_connectionId))
			{
				_logger.Error("Cannot ping session: _connectionId is null or empty. Ensure StartSession has been called and succeeded before PingSession.");
				throw new DisconnectedException();
			}

			_logger.Debug("SyncServiceManager: Making a call to the ExtendSession endpoint.");
			// The response is disposed at the end of scope. A failed response throws ApiException
			// to the caller without closing the session, unlike the other failure paths.
			using var response = _syncServiceV1.Value.ExtendSession(_connectionId).GetAwaiter().GetResult();
			if (!response.IsSuccessStatusCode)
			{
				_logger.Error(response.Error, "Failed to extend session with connectionId: {@connectionId}", _connectionId);
				throw new ApiException("Unable to extend session", response.Error);
			}
		}

		public void StopSession() => Close();

		private TimeSpan GetStartSyncTimeout()
		{
			try
			{
				// A missing settings object yields zero, which is out of range and falls back to
				// the default. For example, 30 seconds is used as is, while 0 or two hours gives
				// three minutes.
				var configuredTimeout = _getClientSettings()?.SyncMessageBufferStartSyncTimeout ?? TimeSpan.Zero;
				if (configuredTimeout >= TimeSpan.FromSeconds(1) && configuredTimeout <= TimeSpan.FromHours(1))
				{
					return configuredTimeout;
				}

				_logger.Info($"Invalid {nameof(ClientSettings.SyncMessageBufferStartSyncTimeout)} value {configuredTimeout}. Using default {DefaultStartSyncTimeout}.");
			}
			catch (JsonException ex)
			{
				// Only JsonException is absorbed here; any other exception propagates to the
				// catches in StartSync.
				_logger.Warn(ex, "Failed to deserialize Client setting. Using default StartSync timeout.");
			}

			return DefaultStartSyncTimeout;
		}

		public async Task StartSync(
			UserInfo userInfo,
			ClientVersion version,
			long timestamp,
			DateTimeOffset? lastFullRefresh,
			DateTimeOffset lastReSync,
			bool localeChanged)
		{
			// With no open client this throws without calling Close.
			if (_syncServiceClient is null)
			{
				_logger.Error("SyncServiceClient is null. Ensure StartSession has been called before StartSync.");
				throw new DisconnectedException();
			}

			try
			{
				var timeout = GetStartSyncTimeout();
				// Cancels the StartSync call once the timeout elapses, and is disposed when the
				// try block ends.
				using var timeoutSource = new CancellationTokenSource(timeout);
				ReSyncResponse syncMessage;
				try
				{
					syncMessage = await _syncServiceClient.StartSync(
						version,
						timestamp,
						lastFullRefresh,
						lastReSync,
						userInfo.Locale,
						localeChanged,
						timeoutSource.Token);
				}
				catch (OperationCanceledException) when (timeoutSource.IsCancellationRequested)
				{
					// Only cancellation caused by this timeout becomes a TimeoutException. Any
					// other cancellation reaches the OperationCanceledException catch below.
					throw new TimeoutException($"StartSync did not complete within {timeout}.");
				}

				switch (syncMessage.IsSuccess())
				{
					case true:
						// A successful response carries a ReSyncMessage, which the processor
						// applies for this user.
						_messageProcessor.ProcessResync((ReSyncMessage)syncMessage.Message, userInfo);
						break;
					case false when syncMessage.Message is ReSyncError error:
						// Explicit reason is on server logs.
						_logger.Warn("Error response received for StartSync with code {0} and message {1}.", error.ErrorCode, error.ErrorMessage);
						// The DisconnectedException thrown here is caught by the generic catch at
						// the end. That catch logs it and runs Close again before throwing a new
						// DisconnectedException.
						CloseSessionAndThrow<DisconnectedException>();
						break;
					default:
						_logger.Warn("Sync message of unknown type or null received from StartSync.");
						CloseSessionAndThrow<DisconnectedException>();
						break;
				}
			}
			catch (InvalidOperationException ex)
			{
				_logger.Error(ex, "Failed to establish connection with server.");
				CloseSessionAndThrow<DisconnectedException>();
			}
			catch (HubException ex)
			{
				_logger.Error(ex, "Internal server error.");
				CloseSessionAndThrow<DisconnectedException>();
			}
			catch (TimeoutException ex)
			{
				_logger.Error(ex, "Timeout connecting to the sync service.");
				CloseSessionAndThrow<DisconnectedException>();
			}
			catch (OperationCanceledException ex)
			{
				_logger.Error(ex, "Operation canceled.");
				CloseSessionAndThrow<DisconnectedException>();
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Error occurred while starting sync.");
				CloseSessionAndThrow<DisconnectedException>();
			}
		}

		private void OnMessageReceived(object sender, SyncMessage syncMessage)
		{
			try
			{
				_messageProcessor.QueueSync(syncMessage);
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Error occurred on message received");
				// The exception is thrown back to whatever raised OnMessageReceived on the client.
				CloseSessionAndThrow<DisconnectedException>();
			}
		}

		/// <summary>
		/// Requires a parameterless constructor, which DisconnectedException has.
		/// </summary>
		private void CloseSessionAndThrow<T>() where T : DisconnectedException, new() => CloseSessionAndThrow(new T());

		private void CloseSessionAndThrow(Exception e)
		{
			Close();
			throw e;
		}

		private void OnMessageProcessingFailed(object sender, EventArgs e) => Close();

		public void Close()
		{
			// Cleared first, so IsSessionStarted reports false even if stopping the client throws.
			_sessionStarted = false;
			if (_syncServiceClient is not null)
			{
				// Unsubscribe to prevent Closed triggering this Close again
				_syncServiceClient.Closed -= OnClosed;
				_syncServiceClient.OnMessageReceived -= OnMessageReceived;
				_syncServiceClient.Stop().GetAwaiter().GetResult();
				// Setting null makes later Close calls skip client teardown and makes StartSync
				// fail fast.
				_syncServiceClient = null;
			}

			// OnDisconnect is raised and the processor stopped on every Close, even when no client
			// was open.
			OnDisconnect();
			_messageProcessor.Stop();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Calls after the first do nothing.
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				// Stopping the session runs Close, so OnDisconnect is raised during disposal.
				StopSession();
				_notificationQueue.Stop();

				if (_messageProcessor != null)
				{
					_messageProcessor.ProcessingFailed -= OnMessageProcessingFailed;
				}
			}

			_disposed = true;
		}

		~SyncServiceManager()
		{
			// The finalizer only marks the object disposed; no managed teardown runs from here.
			Dispose(false);
		}
	}
}
