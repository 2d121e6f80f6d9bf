/*
 * Empty payload, so the event carries no data beyond the fact that it happened.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ShowSplitOnRecorderOpenedEventArgs
    {
    }
}
