/*
 * Returns a new SimpleDbContext on each call; that context owns the given connection and disposes
 * it with itself.
 */
using System.Data.Common;

namespace TalraLio.Client.API.Data.Entity
{
	public class SimpleDbContextProvider : ISimpleDbContextProvider
	{
		public ISimpleDbContext GetDbContext(DbConnection connection)
		{
			return new SimpleDbContext(connection);
		}
	}
}
