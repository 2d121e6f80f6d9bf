/*
 * An exception carrying the policy that failed. The parameterless constructor leaves Policy null,
 * and the policy-only constructor uses the default message.
 */
using System;

namespace TalraLio.Security.Identity.Policy
{
	public class PolicyValidationException : Exception
	{
		public PolicyValidationException()
		{
		}
		public PolicyValidationException(string message, PolicyModel policy) : base(message)
		{
			Policy = policy;
		}
		public PolicyValidationException(PolicyModel policy)
		{
			Policy = policy;
		}

		public PolicyModel Policy { get; private set; }
	}
}
