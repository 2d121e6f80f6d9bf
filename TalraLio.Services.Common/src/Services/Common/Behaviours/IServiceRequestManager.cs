/*
 * Reports a clock skew as a TimeSpan through its single method.
 */
using System;

namespace TalraLio.Services.Common.Behaviours
{
	public interface IServiceRequestManager
	{
		TimeSpan GetClockSkew();
	}
}
