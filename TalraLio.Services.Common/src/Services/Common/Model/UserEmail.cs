namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Used to represent a user's email address and if it is from an external source
    /// </summary>
    public class UserEmail
    {
        /// <summary>
        /// No DataContract attribute, so the serializer includes every public property by default.
        /// </summary>
        public string Address { get; set; }
        public bool IsSynchronised { get; set; }
    }
}
