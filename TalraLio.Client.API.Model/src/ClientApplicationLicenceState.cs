using System;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// Used to determine which application the licence state belongs to;
    /// </summary>
    public class ClientApplicationLicenceState
    {
        public int ApplicationId { get; set; }
        public bool IsLicensed { get; set; }
        public bool IsAuthorised { get; set; }

        /// <summary>
        /// Equality uses ApplicationId only, so two states with different licence flags still
        /// compare equal. A set or dictionary therefore holds at most one entry per application.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ClientApplicationLicenceState comparer && comparer.ApplicationId == ApplicationId;
        }
        /// <summary>
        /// Hashes only ApplicationId so that it stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return ApplicationId.GetHashCode();
        }
    }
}
