/*
 * Session command contract: a message type, the command text, whether it runs synchronously, and
 * the response object that goes with it.
 */
using TalraLio.Client.API.Comms.Session.Responses;

namespace TalraLio.Client.API.Comms.Session.Commands
{
    internal interface ICommand
    {
        MessageType        Type { get; }

        string      GetCommand ();
        bool        IsSynchronous ();
        IResponse   GetResponse ();
    }
}
