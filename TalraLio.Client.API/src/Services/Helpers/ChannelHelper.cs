/*
 * Shuts down a WCF client channel passed in as an object: an open channel is closed gracefully,
 * any other state except Closed is aborted, and abortChannel forces Abort even when the channel is
 * Closed.
 */
using System.ServiceModel;

namespace TalraLio.Client.API.Services.Helpers
{
    internal class ChannelHelper
    {
        public static void CloseChannel(object clientChannel, bool abortChannel = false)
        {
            var channel = clientChannel as IClientChannel;
            if (channel == null) return;

            if (channel.State == CommunicationState.Opened)
            {
                channel.Close();
            }
            else if (channel.State != CommunicationState.Closed || abortChannel)
            {
                channel.Abort();
            }
        }
    }
}
