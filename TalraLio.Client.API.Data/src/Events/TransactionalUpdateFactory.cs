/*
 * Builds the requested kind of transactional update, calling the dispatcher delegate once for each
 * update it creates.
 */
using System;

namespace TalraLio.Client.API.Data.Events
{
	internal class TransactionalUpdateFactory : ITransactionalUpdateFactory
	{
		private readonly Func<IEventDispatcher> _eventDispatcher;

		public TransactionalUpdateFactory(Func<IEventDispatcher> eventDispatcher)
		{
			// The delegate is checked here because Create invokes it without a further null check.
			if (eventDispatcher == null)
			{
				throw new ArgumentNullException(nameof(eventDispatcher));
			}

			_eventDispatcher = eventDispatcher;
		}

		public ITransactionalUpdate Create<T>() where T : TransactionalUpdate
		{
			if (typeof(T) == typeof(TransactionalUpdate))
			{
				return new TransactionalUpdate(_eventDispatcher());
			}

			if (typeof(T) == typeof(EFTransactionalUpdate))
			{
				return new EFTransactionalUpdate(_eventDispatcher());
			}

			// Only these two exact types are matched, so any other subclass of TransactionalUpdate
			// gets null.
			return null;
		}
	}
}
