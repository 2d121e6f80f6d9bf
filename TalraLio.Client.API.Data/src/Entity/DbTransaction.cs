/*
 * Wraps an Entity Framework DbContextTransaction behind IDbTransaction, forwarding Commit and
 * Rollback to it and disposing it at most once.
 */
using System;
using System.Data.Entity;

namespace TalraLio.Client.API.Data.Entity
{
	internal class DbTransaction : IDbTransaction, IDisposable
	{
		public DbTransaction(DbContextTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}

			_transaction = transaction;
		}

		public void Commit()
		{
			_transaction.Commit();
		}

		public void Rollback()
		{
			_transaction.Rollback();
		}

		public void Dispose()
		{
			if (_transaction != null)
			{
				_transaction.Dispose();
				// Clearing the field makes any later Dispose call do nothing.
				_transaction = null;
			}
		}

		private DbContextTransaction _transaction;
	}
}
