/*
 * Constants for the user and right attribute names, each matching its field name.
 */
#region Imports

using System;

#endregion

namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class UserRightAttributes
    {
        public const String user = "user";
        public const String right = "right";
    }
}
