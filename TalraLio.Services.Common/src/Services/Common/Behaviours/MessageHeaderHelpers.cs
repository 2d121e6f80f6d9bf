using System.ServiceModel;

namespace TalraLio.Services.Common.Behaviours
{
    /// <summary>
    /// Reads TalraLio's custom headers from the message the current service call is handling.
    /// </summary>
    public static class MessageHeaderHelpers
    {
        /// <summary>
        /// The client timestamp (clientTs) of the incoming message, so that a call made from inside
        /// a service passes it on; null outside a service call or when the message has none.
        /// </summary>
        public static string GetMessageTimeStamp()
        {
            var context = OperationContext.Current;
            if (context == null || context.IncomingMessageHeaders == null)
            {
                return null;
            }

            int position = context.IncomingMessageHeaders.FindHeader(CustomHeaders.ClientTs, CustomHeaders.Namespace);
            return position == -1 ? null : context.IncomingMessageHeaders.GetHeader<string>(position);
        }
    }
}
