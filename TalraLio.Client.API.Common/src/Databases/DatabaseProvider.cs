/*
 * Resolves an ADO.NET provider factory from its invariant name through DbProviderFactories, and
 * throws ArgumentNullException first when the name is null or empty.
 */
using System;
using System.Data.Common;

namespace TalraLio.Client.API.Common.Databases
{
    public class DatabaseProvider : IDatabaseProvider
    {
        public DbProviderFactory GetFactory(string providerInvariantName)
        {
            if (String.IsNullOrEmpty(providerInvariantName))
            {
                throw new ArgumentNullException(nameof(providerInvariantName));
            }

            return DbProviderFactories.GetFactory(providerInvariantName);
        }
    }
}
