/*
 * Text keys naming the UserId and Type properties of FolderSearch.
 */
namespace TalraLio.Services.Common.Model.Search
{
    public static class FolderFields
    {
        public static string UserId => "UserId";

        public static string Type => "Type";
    }
}
