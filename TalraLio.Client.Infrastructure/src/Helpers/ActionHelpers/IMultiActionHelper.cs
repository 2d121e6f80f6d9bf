/*
 * Extends the action helper with an overload acting on several tasks at once.
 */
namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    using System.Collections.Generic;

    using TalraLio.Client.API.Model;
    using TalraLio.Core;

    public interface IMultiActionHelper : IActionHelper
    {
        ErrorCode? Action(IEnumerable<Task> tasks);
    }
}
