/*
 * A hub connection in the shape of SignalR's HubConnection: timeout and keep-alive settings, a
 * Closed event, start, stop and async disposal, and method invocation with or without arguments
 * and typed results.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    public interface IHubConnectionWrapper
    {
        TimeSpan ServerTimeout { get; set; }
        TimeSpan KeepAliveInterval { get; set; }

        event Func<Exception, Task> Closed;

        Task StartAsync(CancellationToken cancellationToken = default);
        Task StopAsync(CancellationToken cancellationToken = default);
        ValueTask DisposeAsync();

        Task InvokeAsync(string methodName, CancellationToken cancellationToken = default);
        Task InvokeAsync(string methodName, object[] args, CancellationToken cancellationToken = default);
        Task<TResult> InvokeAsync<TResult>(string methodName, CancellationToken cancellationToken = default);
        Task<TResult> InvokeAsync<TResult>(string methodName, object[] args, CancellationToken cancellationToken = default);

        /// <summary>
        /// Each handler registration returns an IDisposable handle; one form takes a handler with
        /// no argument, the other one typed argument.
        /// </summary>
        IDisposable On(string methodName, Func<Task> handler);
        IDisposable On<T1>(string methodName, Action<T1> handler);
    }
}
