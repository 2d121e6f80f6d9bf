/*
 * Kinds of identity provider; these start at 1, so the default 0 matches no member.
 */
namespace TalraLio.NetCommon
{
    public enum ProviderKind
    {
        Username = 1,
        ActiveDirectory = 2,
        AzureActiveDirectory = 3,
    }
}
