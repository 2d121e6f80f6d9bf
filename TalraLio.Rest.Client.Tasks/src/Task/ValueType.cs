namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>The type of an attribute's value.</summary>
    public enum ValueType
    {
        String,
        Integer,
        Boolean
    }
}
