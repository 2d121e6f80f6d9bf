/*
 * Link from a user to another user, identified only by UserId.
 */
using System;

namespace TalraLio.Client.API.Model
{
	public class UserRelationship
	{
		public Guid UserId { get; set; }
	}
}
