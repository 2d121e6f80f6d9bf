/*
 * WCF dispatch inspector that adds a serverTs header holding the UTC receive time to every
 * incoming request; replies pass through unchanged.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using TalraLio.Services.Common.Configuration;
using TalraLio.Services.Common.Helpers;

namespace TalraLio.Services.Common.Behaviours
{
    public class ServiceMessageInspector : IDispatchMessageInspector
    {
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            var dataContractHeader = new MessageHeader<string>(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")); //use ISO 8601 in a fixed format
            // The literal header name matches CustomHeaders.ServerTs, and the namespace is the
            // shared header namespace.
            var untypedHeader = dataContractHeader.GetUntypedHeader("serverTs", CustomHeaders.Namespace);
            request.Headers.Add(untypedHeader);
            // WCF passes this return value to BeforeSendReply as its correlation state, so that
            // method receives null.
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }
    }
}
