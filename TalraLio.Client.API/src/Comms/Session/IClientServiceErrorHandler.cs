/*
 * Extends the service error handler with a way to attach a session context.
 */
using TalraLio.Services.Factory;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface IClientServiceErrorHandler : IServiceErrorHandler
    {
        void SetSessionContext(ISessionContext context);
    }
}
