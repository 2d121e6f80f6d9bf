using System;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// Wrapper class for the .NET TimeZone class.
    /// </summary>
    public class TimeZoneWrapper : ITimeZoneWrapper
    {
        #region Implementation of ITimeZoneWrapper

        /// <inheritdoc />
        public IBHTimeZone CurrentTimeZone
        {
            // Each access creates a new wrapper around TimeZone.CurrentTimeZone.
            get { return new BHTimeZone(TimeZone.CurrentTimeZone); }
        }

        #endregion
    }
}
