/*
 * Shuts down a WCF client channel. An opened channel is closed normally, any other channel is
 * aborted unless it is already closed, and objects that are not channels are ignored.
 */
using System.ServiceModel;

namespace TalraLio.Services.Common.Helpers
{
    public class ChannelHelper
    {
        public static void CloseChannel(object clientChannel,bool abortChannel = false)
        {
            var channel = clientChannel as IClientChannel;
            
            if(channel != null)
            {
                if(channel.State == CommunicationState.Opened)
                {
                    channel.Close();
                }
                else if(channel.State != CommunicationState.Closed || abortChannel)
                {
                    channel.Abort();
                }
            }
        }
    }
}
