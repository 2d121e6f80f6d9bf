/*
 * Fixed text keys that match the DataFieldSearch property names; each property returns its own
 * name as a string.
 */
namespace TalraLio.Services.Common.Model.Search
{
    public static class DataFieldFields
    {
        public static string Id => "Id";

        public static string CompanyId => "CompanyId";

        public static string Namespace => "Namespace";

        public static string DataType => "DataType";

        public static string Name => "Name";
    }
}
