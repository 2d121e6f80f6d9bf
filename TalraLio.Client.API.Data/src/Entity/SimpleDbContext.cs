/*
 * Entity Framework context over a single string-keyed table that takes ownership of the passed
 * connection; Initialise creates the database and then queries the table.
 */
using TalraLio.Client.API.Data.Initialisation;

using System.Data.Common;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Data.Entity
{
	[ExcludeFromCodeCoverage]
	public class SimpleDbContext : DbContext, ISimpleDbContext
	{
		public DbSet<SimpleEntity> SimpleData { get; set; }

		public SimpleDbContext(DbConnection connection)
			: base(connection, true)
		{
			Database.SetInitializer<ClientContext>(new DatabaseInitialiser(connection.ConnectionString));
		}

		public void Initialise()
		{
			// Entity Framework's Database.Create throws if the database already exists, so
			// Initialise expects a store that does not exist yet.
			Database.Create();
			SaveChanges();
			// The lookup makes the context run a query against the newly created table.
			Set<SimpleEntity>().Find(string.Empty);
		}
	}
}
