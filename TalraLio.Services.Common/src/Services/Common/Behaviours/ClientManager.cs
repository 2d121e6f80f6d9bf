/*
 * A lazily created single instance reads client details from a custom header on the current WCF
 * operation's incoming message. It returns null when called outside an operation or when the
 * header is absent.
 */
namespace TalraLio.Services.Common.Behaviours
{
    using System.ServiceModel;
    using Core;

    using Model.Headers;

    public class ClientManager : IClientManager
    {
        private static ClientManager _instance;

        public static IClientManager Instance { get { return _instance ?? (_instance = new ClientManager()); } }

        private ClientManager()
        {
        }

        public ClientDetails GetClientDetails()
        {
            var context = OperationContext.Current;

            if (context == null)
            {
                return null;
            }

            // FindHeader returns -1 when no header matches both the name and the namespace.
            var index = context.IncomingMessageHeaders.FindHeader(CustomHeaders.Client, CustomHeaders.Namespace);

            if (index == -1)
            {
                return null;
            }

            return context.IncomingMessageHeaders.GetHeader<ClientDetails>(index);
        }
    }
}
