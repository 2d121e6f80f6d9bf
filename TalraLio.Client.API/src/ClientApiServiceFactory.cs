using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Factory;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Client.API
{
    /// <summary>
    /// Client API specific extensions to the Service Factory.
    /// </summary>
    /// <remarks>
    /// The client API was created with the intention that each application instance would use a
    /// single set of credentials.  The intention of the Service Factory was to allow applications
    /// to use multiple credentials, therefore we need special handling here to cache the service
    /// credentials for the lifetime of the client application.
    /// </remarks>
    /// <typeparam name="T"></typeparam>
    internal class ClientApiServiceFactory<T> : ServiceFactory<T>
        where T : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientApiServiceFactory{T}" /> class.
        /// </summary>
        /// <param name="settingsProvider">The settings provider.</param>
        /// <param name="credentialsProvider">The credentials provider.</param>
        /// <param name="channelFactoryProvider">The channel factory provider.</param>
        /// <param name="serviceErrorHandler">Service error handler for dealing with service exceptions.</param>
        public ClientApiServiceFactory(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, IChannelFactoryProvider channelFactoryProvider, IServiceErrorHandler serviceErrorHandler)
            : base(settingsProvider, credentialsProvider, channelFactoryProvider, serviceErrorHandler)
        { }

        /// <summary>
        /// Creates the specified token provider.
        /// </summary>
        /// <param name="tokenProvider">The token provider.</param>
        /// <param name="keepAlive">if set to <c>true</c> [keep alive].</param>
        /// <param name="tokenAction">The token action.</param>
        /// <param name="autoReconnect">if set to <c>true</c> [auto reconnect].</param>
        /// <returns></returns>
        /// <remarks>Ignores token provider, uses client API cached credentials</remarks>
        public override T Create(ISecurityTokenProvider tokenProvider, bool keepAlive, TokenAction tokenAction = TokenAction.Exclusive, bool autoReconnect = false)
        {
            // The token provider and token action are dropped, and only keepAlive and
            // autoReconnect reach the base factory. Every channel therefore uses the same sign-in,
            // whatever provider the caller passes.
            return base.Create(keepAlive, autoReconnect);
        }

        /// <summary>
        /// Creates the specified token provider using the cached credentials from the credentials
        /// provider
        /// </summary>
        /// <param name="tokenProvider">The token provider.</param>
        /// <returns></returns>
        /// <remarks>Ignores token provider, uses client API cached credentials</remarks>
        public override T Create(ISecurityTokenProvider tokenProvider)
        {
            // Calls the base overload that takes no token provider, with keep-alive and
            // auto-reconnect both off.
            return base.Create(false, false);
        }

        /// <summary>
        /// Creates a duplex channel channel factory using the cached credentials from the credentials
        /// provider.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="tokenProvider">The token provider.</param>
        /// <param name="tokenAction">The token action.</param>
        /// <returns></returns>
        /// <remarks>Ignores token provider, uses client API cached credentials</remarks>
        public override T Create<TCallback>(TCallback callback, ISecurityTokenProvider tokenProvider, TokenAction tokenAction = TokenAction.Exclusive)
        {
            // Only the duplex callback is passed on. The caller's token provider and token action
            // never reach the channel, so duplex channels share the same sign-in as plain ones.
            return base.Create(callback);
        }
    }
}
