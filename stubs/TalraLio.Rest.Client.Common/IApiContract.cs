// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// the marker that every Refit service interface of the REST clients (Org, Files, Tasks...) carries.
namespace TalraLio.Rest.Client.Common.Contracts
{
    /// <summary>Marks an interface as a REST API contract that a Refit client implements.</summary>
    public interface IApiContract
    {
    }
}
