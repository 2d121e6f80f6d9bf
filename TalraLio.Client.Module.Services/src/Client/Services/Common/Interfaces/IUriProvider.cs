using TalraLio.Client.API.Common.Constants;

namespace TalraLio.Client.Services.Common.Interfaces
{
    /// <summary>
    /// Where the local services of a client application listen: a base address per application on
    /// this machine and a relative address per contract.
    /// </summary>
    public interface IUriProvider
    {
        string GetBaseAddress(TalraLioApplication application);

        string CreateRelativeAddress<T>() where T : class;
    }
}
