/*
 * A plain data record of one user activity, tying together a user, client instance, application
 * and session.
 */
namespace TalraLio.Client.API.Model
{
    using System;

    public class UserActivity
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public Guid ClientInstanceId { get; set; }
        public int ApplicationId { get; set; }
        /// <summary>
        /// The action code is kept as a plain integer.
        /// </summary>
        public int Action { get; set; }
        public DateTimeOffset ActionDate { get; set; }
        public Guid SessionId { get; set; }
    }
}
