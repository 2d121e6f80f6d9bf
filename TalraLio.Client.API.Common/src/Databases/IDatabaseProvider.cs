/*
 * Abstracts the lookup of a DbProviderFactory by its provider invariant name.
 */
using System.Data.Common;

namespace TalraLio.Client.API.Common.Databases
{
    public interface IDatabaseProvider
    {
        DbProviderFactory GetFactory(string providerInvariantName);
    }
}
