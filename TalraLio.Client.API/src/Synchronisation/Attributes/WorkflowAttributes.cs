/*
 * Workflow attribute name constants. Every value is all lower case even where the field name is
 * not, for example ButtonText maps to buttontext.
 */
#region Imports

using System;

#endregion

namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class WorkflowAttributes
    {
        public const String Guid = "guid";
        public const String SortOrder = "sortorder";
        public const String ButtonText = "buttontext";
        public const String Text = "text";
        public const String IconGuid = "iconguid";
        public const String Description = "description";
    }
}
