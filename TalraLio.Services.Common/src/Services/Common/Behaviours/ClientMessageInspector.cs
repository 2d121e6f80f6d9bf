/*
 * Attaches a client-details header to each outgoing WCF request. With no current operation
 * context, the header comes from the "client" entry of CustomHeaders.GetHeaders(). Inside a
 * service operation, the incoming "client" header is forwarded instead. In that case a "clientTs"
 * header is also added when MessageHeaderHelpers supplies a non-empty timestamp. Both headers
 * share one namespace.
 */
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using TalraLio.Services.Common.Model.Headers;
using System.ServiceModel.Channels;
using System.Collections.Generic;

namespace TalraLio.Services.Common.Behaviours
{
    public class ClientMessageInspector : IClientMessageInspector
    {
      public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
      {
        OperationContext currentContext = OperationContext.Current;
        MessageHeader<ClientDetails> clientHeader = null;

        if (currentContext == null)
        {
           IReadOnlyDictionary<string, CustomHeader> headers = CustomHeaders.GetHeaders();

           foreach (string headerName in headers.Keys)
           {
              if (headerName == "client")
              {
                 // The cast requires the stored "client" entry to be a ClientDetails; any other
                 // CustomHeader subtype throws InvalidCastException here.
                 clientHeader = new MessageHeader<ClientDetails>((ClientDetails)headers[headerName]);
                 break;
              }
           }
        }
        else
        {
           // FindHeader returns -1 when the incoming message has no header with this name and
           // namespace, and then no client header is sent.
           int clientHeaderPosition = currentContext.IncomingMessageHeaders.FindHeader("client", "http://talralio.com/headers");

           if (clientHeaderPosition != -1)
           {
              clientHeader = new MessageHeader<ClientDetails>(currentContext.IncomingMessageHeaders.GetHeader<ClientDetails>(clientHeaderPosition));
           }

           string messageTimeStamp = MessageHeaderHelpers.GetMessageTimeStamp();

           if (!string.IsNullOrEmpty(messageTimeStamp))
           {
              MessageHeader<string> headerData = new MessageHeader<string>(messageTimeStamp);
              request.Headers.Add(headerData.GetUntypedHeader("clientTs", "http://talralio.com/headers"));
           }
        }

        if (clientHeader != null)
        {
           MessageHeader clientHeaderData = clientHeader.GetUntypedHeader("client", "http://talralio.com/headers");
           request.Headers.Add(clientHeaderData);
        }

        // No correlation state is returned, since AfterReceiveReply does nothing with it.
        return null;
      }

      public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
      {
      }
   }
}
