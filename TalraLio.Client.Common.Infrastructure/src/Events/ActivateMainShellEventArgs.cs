/*
 * Empty payload class; subscribers receive it without any data.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ActivateMainShellEventArgs
    {
    }
}
