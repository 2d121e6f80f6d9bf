/*
 * Base for every login state: it keeps the context and the context's logger, captured at
 * construction, and gives EnterState, ExitState and Logon empty bodies so each state overrides
 * only what it needs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API;

namespace TalraLio.Client.Module.Login.States
{
	[ExcludeFromCodeCoverage]
	internal abstract class LoginState : ILoginState
	{
		protected ILoginContext _context;
		protected ILoggerService _logger;

		public abstract StateType GetState();

		protected LoginState(ILoginContext context)
		{
			_context = context ?? throw new ArgumentNullException(nameof(context));
			_logger = _context.Logger;
		}

		public virtual void EnterState()
		{
		}

		public virtual void ExitState()
		{
		}

		public virtual void Logon()
		{
		}
	}
}
