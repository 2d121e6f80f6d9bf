/*
 * Exception for a lost service connection; the parameterless form supplies a default message, and
 * the other forms take the caller's message and inner exception.
 */
using System;

namespace TalraLio.Client.API.Comms
{
	public class DisconnectedException : Exception
	{
		public DisconnectedException()
			: base("The connection to the service was lost.")
		{
		}

		public DisconnectedException(string message)
			: base(message)
		{
		}

		public DisconnectedException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
