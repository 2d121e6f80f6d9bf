/*
 * Forwards every member to one HubConnection and keeps no state of its own; the only change it
 * makes is to send an empty argument array when none or null is given.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    /// <summary>Hands each call on to the SignalR hub connection it wraps.</summary>
    internal class HubConnectionWrapper : IHubConnectionWrapper
    {
        private readonly HubConnection _connection;

        public HubConnectionWrapper(HubConnection connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        /// <summary>
        /// SignalR closes the connection when nothing arrives from the server within this span.
        /// </summary>
        public TimeSpan ServerTimeout
        {
            get => _connection.ServerTimeout;
            set => _connection.ServerTimeout = value;
        }

        /// <summary>
        /// How often the client pings the server to keep the connection alive.
        /// </summary>
        public TimeSpan KeepAliveInterval
        {
            get => _connection.KeepAliveInterval;
            set => _connection.KeepAliveInterval = value;
        }

        /// <summary>
        /// Handlers go straight onto the hub connection; the exception is null when the connection
        /// was stopped without an error.
        /// </summary>
        public event Func<Exception, Task> Closed
        {
            add => _connection.Closed += value;
            remove => _connection.Closed -= value;
        }

        public Task StartAsync(CancellationToken cancellationToken = default) => _connection.StartAsync(cancellationToken);

        public Task StopAsync(CancellationToken cancellationToken = default) => _connection.StopAsync(cancellationToken);

        public ValueTask DisposeAsync() => _connection.DisposeAsync();

        public Task InvokeAsync(string methodName, CancellationToken cancellationToken = default) =>
            _connection.InvokeCoreAsync(methodName, Array.Empty<object>(), cancellationToken);

        /// <summary>
        /// Null args count as a call with no arguments rather than passing null on to
        /// InvokeCoreAsync.
        /// </summary>
        public Task InvokeAsync(string methodName, object[] args, CancellationToken cancellationToken = default) =>
            _connection.InvokeCoreAsync(methodName, args ?? Array.Empty<object>(), cancellationToken);

        public Task<TResult> InvokeAsync<TResult>(string methodName, CancellationToken cancellationToken = default) =>
            _connection.InvokeCoreAsync<TResult>(methodName, Array.Empty<object>(), cancellationToken);

        public Task<TResult> InvokeAsync<TResult>(string methodName, object[] args, CancellationToken cancellationToken = default) =>
            _connection.InvokeCoreAsync<TResult>(methodName, args ?? Array.Empty<object>(), cancellationToken);

        /// <summary>
        /// Disposing the returned object removes the handler.
        /// </summary>
        public IDisposable On(string methodName, Func<Task> handler) => _connection.On(methodName, handler);

        /// <summary>
        /// SignalR converts the server's first argument to T1 before the handler runs.
        /// </summary>
        public IDisposable On<T1>(string methodName, Action<T1> handler) => _connection.On(methodName, handler);
    }
}
