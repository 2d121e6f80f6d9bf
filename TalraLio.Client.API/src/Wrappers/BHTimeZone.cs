/*
 * Adapts a System.TimeZone instance to IBHTimeZone, forwarding GetUtcOffset directly to the
 * wrapped zone.
 */
using System;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// Wrapper class for the .NET TimeZone class.
    /// </summary>
    public class BHTimeZone : IBHTimeZone
    {
        private readonly TimeZone _concreteTimeZone;

        public BHTimeZone(TimeZone timeZone)
        {
            _concreteTimeZone = timeZone;
        }
        
        #region Implementation of IBHTimeZone
        /// <inheritdoc />
        public TimeSpan GetUtcOffset(DateTime time)
        {
            return _concreteTimeZone.GetUtcOffset(time);
        }
        #endregion
    }
}
