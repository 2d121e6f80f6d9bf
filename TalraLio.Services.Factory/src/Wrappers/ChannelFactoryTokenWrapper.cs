/*
 * Attaches a freshly requested security token to each channel it creates. The token goes on as an
 * ActAs token when any token action other than None is set, and as an issued token otherwise.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Core;
using TalraLio.Services.Factory.Interfaces;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory.Wrappers
{
    [ExcludeFromCodeCoverage]
    internal class ChannelFactoryTokenWrapper<T> : ChannelFactoryWrapper<T> where T : class
    {
        private readonly ISecurityTokenProvider _tokenProvider;
        private readonly TokenAction _tokenAction;

        public ChannelFactoryTokenWrapper(IChannelFactory<T> channelFactory, ISecurityTokenProvider tokenProvider, TokenAction tokenAction)
            : base(channelFactory)
        {
            _tokenProvider = tokenProvider;
            _tokenAction = tokenAction;
        }

        public override T CreateChannel()
        {
            // A new token is requested on every CreateChannel call, so each channel carries
            // whatever the provider returns at that moment.
            var token = _tokenProvider.GetSecurityToken();

            return _tokenAction != TokenAction.None
                ? _channelFactory.CreateChannelWithActAsToken(token)
                : _channelFactory.CreateChannelWithIssuedToken(token);
        }
    }
}
