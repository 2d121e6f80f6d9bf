/*
 * String constants naming the attribute keys of a column record, so every reader and writer uses
 * the same spelling. The column identifier is stored under "id".
 */
namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class ColumnAttributes
    {
        public const string sourceId = "sourceId";
        public const string columnId = "id";
        public const string maxVersion = "maxVersion";
        public const string minVersion = "minVersion";
        public const string productCode = "productCode";
        public const string right = "right";
        public const string columnOrder = "columnOrder";
        public const string visible = "visible";
        public const string minWidth = "minWidth";
        public const string columnType = "columnType";
        public const string defaultWidth = "defaultWidth";
        /// <summary>
        /// The value is all lower case while most other values here are camel case, so lookups must
        /// use this exact spelling.
        /// </summary>
        public const string defaultColumn = "defaultcolumn";
        public const string folderType = "folderType";
        public const string guid = "guid";
        public const string description = "description";
    }
}
