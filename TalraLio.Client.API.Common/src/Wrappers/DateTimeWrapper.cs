using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Common.Wrappers
{
    /// <summary>
    /// The system clock behind <see cref="IDateTimeWrapper"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DateTimeWrapper : IDateTimeWrapper
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;
    }
}
