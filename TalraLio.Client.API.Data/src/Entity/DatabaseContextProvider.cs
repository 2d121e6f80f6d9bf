/*
 * Hands out a new ClientContext on every call, passing the connection, its ownership flag and the
 * proxy-creation flag straight through.
 */
using System.Data.Common;

namespace TalraLio.Client.API.Data.Entity
{
	internal class DatabaseContextProvider : IDbContextProvider
	{
		public IDbContext GetDbContext(DbConnection connection, bool contextOwnsConnection, bool proxyCreationEnabled = true)
		{
			return new ClientContext(connection, contextOwnsConnection, proxyCreationEnabled);
		}
	}
}
