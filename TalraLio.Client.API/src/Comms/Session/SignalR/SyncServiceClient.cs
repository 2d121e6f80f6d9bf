/*
 * Wraps a SignalR hub connection used for sync. Open creates the connection through the provider
 * with a MessagePack resolver chain, routes the server's "OnMessage" calls to OnMessageReceived,
 * treats "OnConnectionClosing" as a request to Stop, forwards Closed, and starts the connection.
 * StartSession and StartSync call hub methods on that connection, so Open must have finished
 * first. _connectionState moves Closed → Opening → Open → Closing → Closed through Volatile and
 * Interlocked operations. Stop tears down only from Open, and after that Open can run again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.Logging;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    internal class SyncServiceClient : ISyncServiceClient
    {
        private readonly ISyncUrlProvider _syncUrlProvider;
        private readonly IHubConnectionProvider _hubConnectionProvider;
        private readonly ILogger _logger;

        private IHubConnectionWrapper _connection;
        private IDisposable _onMessageSubscription;
        private IDisposable _onConnectionClosingSubscription;
        /// <summary>
        /// The state is held as an int, not as the enum, so Volatile and Interlocked can act on it.
        /// </summary>
        private int _connectionState;

        public SyncServiceClient(
            ISyncUrlProvider syncUrlProvider,
            IHubConnectionProvider hubConnectionProvider,
            ILogger logger
        )
        {
            _syncUrlProvider = syncUrlProvider ?? throw new ArgumentNullException(nameof(syncUrlProvider));
            _hubConnectionProvider = hubConnectionProvider ?? throw new ArgumentNullException(nameof(hubConnectionProvider));
            // The logger is scoped to this type. A null logger makes the ?. yield null, so the ??
            // throws.
            _logger = logger?.ForContext<SyncServiceClient>() ?? throw new ArgumentNullException(nameof(logger));

            _connectionState = (int)ConnectionState.Closed;
        }

        public event EventHandler<SyncMessage> OnMessageReceived;
        public event EventHandler<Exception> Closed;

        public async Task Open()
        {
            // Open is refused unless the client is fully Closed with no connection; for example, a
            // call while a Stop is still in Closing throws.
            if (_connection != null || Volatile.Read(ref _connectionState) != (int)ConnectionState.Closed)
                throw new InvalidOperationException("Connection is already open");

            // While the state is Opening, any Stop call returns at once, because Stop only acts
            // when it finds Open.
            Volatile.Write(ref _connectionState, (int)ConnectionState.Opening);

            // MessagePack uses the first resolver in the list that can format a type. The native
            // Guid, DateTime and decimal resolvers therefore win over the built-in formats, and
            // the contractless resolver is only a fallback.
            var resolver = CompositeResolver.Create(
                NativeGuidResolver.Instance,
                NativeDateTimeResolver.Instance,
                NativeDecimalResolver.Instance,
                BuiltinResolver.Instance,
                AttributeFormatterResolver.Instance,
                StandardResolverAllowPrivate.Instance,
                PrimitiveObjectResolver.Instance,
                DynamicContractlessObjectResolverAllowPrivate.Instance
            );

            var url = _syncUrlProvider.GetSyncUrl();
            _connection = _hubConnectionProvider.Create(url, resolver);

            // Each server "OnMessage" call raises OnMessageReceived with this client as sender;
            // with no subscribers, nothing happens.
            _onMessageSubscription = _connection.On<SyncMessage>("OnMessage", msg =>
            {
                OnMessageReceived?.Invoke(this, msg);
            });

            // Task.Run puts Stop on a thread-pool thread; the returned task completes when Stop
            // finishes.
            _onConnectionClosingSubscription =
                _connection.On("OnConnectionClosing", new Func<Task>(OnServerConnectionClosing));

            // This handler is removed again in Stop, after the connection has been disposed.
            _connection.Closed += OnConnectionClosed;

            try
            {
                await _connection.StartAsync();
            }
            catch
            {
                // A failed start is torn down by Stop as an open connection is, so the connection
                // and handlers are released and the state is back at Closed for a later Open.
                Volatile.Write(ref _connectionState, (int)ConnectionState.Open);
                await Stop();
                throw;
            }

            // The state becomes Open only after StartAsync succeeds.
            Volatile.Write(ref _connectionState, (int)ConnectionState.Open);
        }

        private Task OnServerConnectionClosing() => Task.Run(Stop);

        private Task OnConnectionClosed(Exception arg)
        {
            Closed?.Invoke(this, arg);
            return Task.CompletedTask;
        }

        public async Task<SessionResponse> StartSession()
        {
            // _connection is null before Open and after Stop, so this needs a completed Open.
            return await _connection.InvokeAsync<SessionResponse>("StartSession");
        }

        public Task<ReSyncResponse> StartSync(ClientVersion version, long timestamp,
            DateTimeOffset? lastFullRefresh,
            DateTimeOffset lastReSync, int locale, bool localeChanged, CancellationToken cancellationToken)
        {
            // The arguments go to the hub method "StartSync" by position, in this order; the token
            // cancels the invocation.
            return _connection.InvokeAsync<ReSyncResponse>("StartSync",
                new object[] { version, timestamp, lastFullRefresh, lastReSync, locale, localeChanged }, cancellationToken);
        }

        /// <summary>
        /// The exchange lets only one caller see Open and do the teardown; any other caller, or a
        /// call in another state, returns at once and leaves the state as it was.
        /// </summary>
        public async Task Stop()
        {
            var newState = (int)ConnectionState.Closing;
            // The compare and the write happen as one atomic step. If two Stop calls race, the
            // first turns Open into Closing, and the second sees Closing and returns.
            var oldState = Interlocked.CompareExchange(ref _connectionState, newState, (int)ConnectionState.Open);

            if (oldState != (int)ConnectionState.Open)
                return;

            if (_connection == null)
                return;

            try
            {
                // Failures to stop or dispose are logged rather than rethrown, so the remaining
                // teardown still runs.
                await _connection.StopAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Exception caught while closing the sync connection.");
            }

            // Disposing each subscription unregisters its hub handler, so a later Open starts with
            // no leftover handlers.
            _onMessageSubscription?.Dispose();
            _onMessageSubscription = null;

            _onConnectionClosingSubscription?.Dispose();
            _onConnectionClosingSubscription = null;

            try
            {
                await _connection.DisposeAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Exception caught while disposing of the sync connection.");
            }

            _connection.Closed -= OnConnectionClosed;
            _connection = null;

            // Returning to Closed, together with the null connection, is exactly what Open checks
            // before it starts again.
            Volatile.Write(ref _connectionState, (int)ConnectionState.Closed);
        }

        /// <summary>
        /// Closed is 0, so a fresh int field defaults to Closed; the constructor also sets it
        /// explicitly.
        /// </summary>
        private enum ConnectionState
        {
            Closed = 0,
            Closing = 1,
            Opening = 2,
            Open = 3
        }
    }
}
