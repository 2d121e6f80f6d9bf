namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    using System;

    /// <summary>
    /// Wrapper for the <see cref="DateTime"/> Object.
    /// </summary>
    public interface IDateTimeWrapper
    {
        /// <inheritdoc cref="DateTime.Now"/>
        DateTime Now { get; }
        
        /// <inheritdoc cref="DateTime.UtcNow"/>
        DateTime UtcNow { get; }

        /// <inheritdoc cref="DateTime.ToLocalTime"/>
        DateTime ToLocalTime(DateTime dateTime);

         /// <inheritdoc cref="DateTime.ToUniversalTime"/>
        DateTime ToUniversalTime(DateTime dateTime);
    }
}
