/*
 * String constants naming property value attributes. Each value matches its field name exactly, so
 * casing differs between entries: for example Colour and isHighest keep capitals while sortorder
 * does not.
 */
#region Imports

using System;

#endregion

namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class PropertyValueAttributes
    {
        public const String value = "value";
        public const String description = "description";
        public const String propertyguid = "propertyguid";
        public const String sortorder = "sortorder";
        public const String Colour = "Colour";
        public const String iconguid = "iconguid";
        public const String defaultvalue = "defaultvalue";
        public const String deleted = "deleted";
        public const String isHighest = "isHighest";
        public const String escalateType = "escalateType";
        public const String defaultDueBy = "defaultDueBy";
    }
}
