namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>Which field a legacy user search matches the search term against.</summary>
    public enum UserSearchType
    {
        User,
        Username,
        Email,
        Name,
        FullName
    }
}
