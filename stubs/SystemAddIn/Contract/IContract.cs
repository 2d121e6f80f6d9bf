// Stand-in for System.AddIn.Contract.IContract (.NET Framework; absent from Mono), with the members the
// pipeline's ContractBase implements: lifetime tokens, contract queries and the remote object members.
namespace System.AddIn.Contract
{
    public interface IContract
    {
        IContract QueryContract(string contractIdentifier);

        int GetRemoteHashCode();

        bool RemoteEquals(IContract contract);

        string RemoteToString();

        int AcquireLifetimeToken();

        void RevokeLifetimeToken(int token);
    }
}
