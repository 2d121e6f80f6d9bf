/*
 * Right granted to a user, carried only as its RightId.
 */
using System;

namespace TalraLio.Client.API.Model
{
	public class UserRight
	{
		public Guid RightId { get; set; }
	}
}
