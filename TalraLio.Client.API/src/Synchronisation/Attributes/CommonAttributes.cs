/*
 * String constants for attribute names shared by synchronised elements, including a lower-case
 * element type name.
 */
#region Imports

using System;

#endregion

namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class CommonAttributes
    {
        public const String Deleted = "deleted";

        public const String ElementType = "elementType";

        public const String ElementTypeLower = "elementtype";
    }
}
