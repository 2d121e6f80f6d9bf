/*
 * Factory that makes a hub connection wrapper from a URL and a MessagePack formatter resolver.
 */
using MessagePack;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    public interface IHubConnectionProvider
    {
        IHubConnectionWrapper Create(string url, IFormatterResolver resolver);
    }
}
