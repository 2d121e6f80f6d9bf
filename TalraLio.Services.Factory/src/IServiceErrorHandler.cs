/*
 * Contract for a component that is handed an exception and decides how to deal with it.
 */
using System;

namespace TalraLio.Services.Factory
{
	public interface IServiceErrorHandler
	{
		void HandleException(Exception ex);
	}
}
