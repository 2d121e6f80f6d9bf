namespace TalraLio.Rest.Client.Files.Models
{
    /// <summary>The HTTP verb with which an owner's AccessUrl is called to check access to its files.</summary>
    public enum HttpMethod
    {
        Get,
        Head,
        Post,
        Put,
        Patch,
        Delete
    }
}
