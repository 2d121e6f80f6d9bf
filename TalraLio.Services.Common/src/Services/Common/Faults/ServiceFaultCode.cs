using TalraLio.Core;

namespace TalraLio.Services.Common.Faults
{
    /// <summary>
    /// ServiceFault.ErrorCode values that the client reacts to (063 ProxyOfflineInterceptor, 018
    /// ServiceErrorHandler); they are <see cref="ErrorCode"/> values, as ServiceFault carries.
    /// </summary>
    public static class ServiceFaultCode
    {
        /// <summary>The service is switched off: the client goes offline.</summary>
        public const int ServiceOff = (int)ErrorCode.ServerUnavailable;

        /// <summary>The server no longer knows the caller's session: the client disconnects.</summary>
        public const int SessionNotFound = (int)ErrorCode.UserNotLoggedOn;
    }
}
