/*
 * Carries only the user id for a worktype favourite request.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Rest.Client.Tasks.Queries
{
    [ExcludeFromCodeCoverage]
    public class WorktypeFavouriteRequest
    {
        public Guid UserId { get; set; }
    }
}
