/*
 * Creates a duplex channel with its callback through the base wrapper, then uses reflection to
 * attach a fresh security token to it. It creates an instance of the non-public
 * FederatedClientCredentialsParameters type from the assembly that defines SecurityToken. It sets
 * either ActAs or IssuedSecurityToken on that instance and adds it to the channel's parameter
 * collection.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Tokens;
using System.Reflection;
using System.ServiceModel.Channels;
using TalraLio.Core;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory.Wrappers
{
    [ExcludeFromCodeCoverage]
    internal class DuplexChannelFactoryTokenWrapper<TService, TCallback> : DuplexChannelFactoryWrapper<TService, TCallback>
        where TService : class
        where TCallback : class
    {
        private readonly ISecurityTokenProvider _tokenProvider;
        private readonly TokenAction _tokenAction;

        public DuplexChannelFactoryTokenWrapper(IChannelFactory<TService> channelFactory, TCallback callback,
                                                ISecurityTokenProvider tokenProvider, TokenAction tokenAction)
            : base(channelFactory, callback)
        {
            _tokenProvider = tokenProvider;
            _tokenAction = tokenAction;
        }

        public override TService CreateChannel()
        {
            var channel = base.CreateChannel();

            var securityTokenAssembly = typeof(SecurityToken).Assembly;
            var parametersType = securityTokenAssembly.GetType(
                            "System.IdentityModel.Protocols.WSTrust.FederatedClientCredentialsParameters");
            var parametersInstance = Activator.CreateInstance(parametersType, nonPublic: true);

            // Only TokenAction.ActAs selects the ActAs property. None and every other value set
            // IssuedSecurityToken.
            var propertyName = (_tokenAction == TokenAction.ActAs) ? "ActAs" : "IssuedSecurityToken";
            var securityTokenProperty = parametersInstance.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            // If the property is missing or read-only, no token is set, yet the parameters object
            // is still added to the channel.
            if (securityTokenProperty != null && securityTokenProperty.CanWrite)
            {
                securityTokenProperty.SetValue(parametersInstance, _tokenProvider.GetSecurityToken(), null);
            }

            ((IChannel)channel).GetProperty<ChannelParameterCollection>().Add(parametersInstance);

            return channel;
        }
    }
}
