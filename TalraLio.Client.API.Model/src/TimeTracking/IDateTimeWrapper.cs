/*
 * Abstraction over the current time, which TimeTracker reads through an injectable object.
 */
using System;

namespace TalraLio.Client.API.Model.TimeTracking
{
	internal interface IDateTimeWrapper
	{
		DateTime Now { get; }
	}
}
