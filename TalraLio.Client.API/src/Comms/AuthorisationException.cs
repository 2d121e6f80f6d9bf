/*
 * Parameterless exception thrown when a requested client module is not licensed for the user.
 */
using System;

namespace TalraLio.Client.API.Comms
{
	public class AuthorisationException : Exception
	{
		public AuthorisationException()
		{
		}
	}
}
