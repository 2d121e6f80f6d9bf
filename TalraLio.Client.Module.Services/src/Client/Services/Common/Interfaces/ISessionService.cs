using System.ServiceModel;

namespace TalraLio.Client.Services.Common.Interfaces
{
    /// <summary>
    /// The session service the client hosts for other applications on this machine: Ping checks
    /// the host is there, Logon waits until the user has logged on to the client.
    /// </summary>
    [ServiceContract(Namespace = ServiceNamespaces.Default)]
    public interface ISessionService
    {
        [OperationContract]
        void Ping();

        [OperationContract]
        void Logon();
    }
}
