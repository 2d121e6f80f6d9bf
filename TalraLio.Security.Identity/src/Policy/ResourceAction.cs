/*
 * The key of the policy table: a resource and action pair compared case-insensitively, hashed from
 * the lowercased concatenation so that equal pairs hash alike.
 */
using System;

namespace TalraLio.Security.Identity.Policy
{
	public class ResourceAction
	{
		public readonly string Resource;
		public readonly string Action;

		public ResourceAction(string resource, string action)
		{
			// Resource must be non-empty; Action may be null or empty.
			if (string.IsNullOrEmpty(resource)) throw new ArgumentNullException(nameof(resource));

			Resource = resource;
			Action = action;
		}

		public override bool Equals(object obj)
		{
			var comparingTo = obj as ResourceAction;

			if (comparingTo != null)
				return string.Compare(comparingTo.Resource, Resource, StringComparison.OrdinalIgnoreCase) == 0
					&& string.Compare(comparingTo.Action, Action, StringComparison.OrdinalIgnoreCase) == 0;

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return (Resource + Action).ToLower().GetHashCode();
		}
	}
}
