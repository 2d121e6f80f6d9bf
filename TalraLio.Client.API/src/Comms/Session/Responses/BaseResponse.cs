using TalraLio.Client.API.Comms.Session.Commands;

namespace TalraLio.Client.API.Comms.Session.Responses
{
    /// <summary>
    /// Parses the leading HRESULT of a reply; the result defaults to Failed and Successful stays
    /// false unless it parses as 0 or 1.
    /// </summary>
    public class BaseResponse : IResponse
    {
        protected uint Hresult;
        protected const uint Failed = 0x80040005;

        /// <summary>
        /// Success of a given command
        /// </summary>
        public virtual bool Successful { get; private set; }

        /// <summary>
        /// Loading of data - failure sets general failure value
        /// HRESULTs covered by number of derived classes 
        /// SyncResponse, LogonResponse etc.
        /// </summary>
        /// <param name="message">the receieved message that references the initial command sent</param>
        public virtual void Load(string message)
        {
            Hresult = Failed;
            // The first 10 characters must be "0x" plus 8 hex digits; Convert.ToUInt32 with base
            // 16 accepts the 0x prefix. Example: "0x00000001..." gives Hresult 1, which counts as
            // success.
            if (message.Length >= 10)
            {
                var msg = message.Substring(0, 10);
                Hresult = System.Convert.ToUInt32(msg, 16);
                if (Hresult == 0u ||
                    Hresult == 1u)
                {
                    Successful = true;
                }
            }
        }
    }
}
