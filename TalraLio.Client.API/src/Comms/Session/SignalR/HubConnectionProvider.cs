/*
 * Create is the only entry point: it sets the token callback and the MessagePack protocol on a
 * HubConnectionBuilder, then wraps the built connection so callers see only IHubConnectionWrapper.
 */
using System;
using MessagePack;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    /// <summary>
    /// Builds SignalR hub connections that speak MessagePack (with the caller's resolver) and
    /// present the session's bearer token.
    /// </summary>
    internal class HubConnectionProvider : IHubConnectionProvider
    {
        private readonly IAccessTokenProvider _accessTokenProvider;

        public HubConnectionProvider(IAccessTokenProvider accessTokenProvider)
        {
            _accessTokenProvider = accessTokenProvider ?? throw new ArgumentNullException(nameof(accessTokenProvider));
        }

        public IHubConnectionWrapper Create(string url, IFormatterResolver resolver)
        {
            if (string.IsNullOrEmpty(url)) throw new ArgumentNullException(nameof(url));

            // SignalR calls this delegate whenever it needs a token, so each connection attempt
            // asks the provider afresh.
            var connection = new HubConnectionBuilder()
                .WithUrl(url, options => options.AccessTokenProvider = () => _accessTokenProvider.GetAsync())
                .AddMessagePackProtocol(options =>
                {
                    // With no resolver the protocol keeps its default serializer options.
                    if (resolver != null)
                    {
                        options.SerializerOptions = MessagePackSerializerOptions.Standard.WithResolver(resolver);
                    }
                })
                .Build();

            // The connection is returned unstarted; callers start it.
            return new HubConnectionWrapper(connection);
        }
    }
}
