/*
 * Exposes the current local and UTC time through IDateTimeOffsetWrapper. Each property read
 * returns a fresh value, so two reads can differ.
 */
using System;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// Wrapper class for DateTimeOffset.
    /// </summary>
    public class DateTimeOffsetWrapper : IDateTimeOffsetWrapper
    {
        #region IDateTimeOffsetWrapper Members

        public DateTimeOffset Now
        {
            get { return DateTimeOffset.Now; }
        }

        public DateTimeOffset UtcNow
        {
            get { return DateTimeOffset.UtcNow; }
        }

        #endregion
    }
}
