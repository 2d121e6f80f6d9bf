namespace TalraLio.Client.API.Data.Model
{
    using System;

    /// <summary>
    /// Represents a record in the UserActivity table.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("UserActivity")]
    public class UserActivity : BaseModel
    {
        /// <summary>
        /// User activity id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Client user id
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Application id, used to would identify that this is really being called by TalraLio application
        /// </summary>
        public int ApplicationId { get; set; }

        /// <summary>
        /// Client instance id
        /// </summary>
        public Guid ClientInstanceId { get; set; }

        /// <summary>
        /// User action
        /// </summary>
        public int Action { get; set; }

        /// <summary>
        /// Action date
        /// </summary>
        public DateTimeOffset ActionDate { get; set; }

        /// <summary>
        /// user session id
        /// </summary>
        public Guid SessionId { get; set; }

        //ctor

        /// <summary>
        /// Initialize instance of <see cref="UserActivity"/>.
        /// </summary>
        public UserActivity() : base()
        { }

        /// <summary>
        /// Returns the values that identify this row; it holds only Id, matching the single [Key]
        /// column, so a change to the key must change both places.
        /// </summary>
        public override object[] GetKey()
        {
            // The array has one element, Id. A record left with Guid.Empty here shares that key
            // with every other record that never had its Id set.
            return new object[] { Id };
        }
    }
}
