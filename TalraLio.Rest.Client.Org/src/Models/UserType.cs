namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>The kind of account (its name is what the UserTypes query filter takes).</summary>
    public enum UserType
    {
        Full,
        Boss,
        Profnet,
        Service
    }
}
