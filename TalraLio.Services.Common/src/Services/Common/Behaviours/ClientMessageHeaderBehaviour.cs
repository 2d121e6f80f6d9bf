/*
 * Endpoint behaviour whose only active hook is the client one, where it registers a
 * ClientMessageInspector so outgoing requests get the client header. The binding, dispatch and
 * validation hooks are left empty.
 */
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace TalraLio.Services.Common.Behaviours
{
   public class ClientMessageHeaderBehaviour : IEndpointBehavior
   {
      public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
      {

      }

      public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
      {
         // Every time the behaviour is applied to a client runtime, a new inspector instance is
         // added to it.
         clientRuntime.MessageInspectors.Add(new ClientMessageInspector());
      }

      public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
      {

      }

      public void Validate(ServiceEndpoint endpoint)
      {

      }
   }
}
