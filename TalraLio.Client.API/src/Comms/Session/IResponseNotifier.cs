/*
 * Declares message id registration, delivery of an xml response for an id, and a wait that an
 * abort handle can cut short.
 */
using System.Threading;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface IResponseNotifier
    {
        int Timeout { get; }

        void RegisterMessageId(long id);
        bool NotifyMessageReceieved(long id, string xml);
        ResponseResult WaitForMessage(long id, WaitHandle abort);
    }
}
