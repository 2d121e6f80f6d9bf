/*
 * Declares asynchronously building a property name-to-value dictionary from a task and already
 * formatted attribute values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal interface IDocumentPropertyBuilder
    {
        Task<IDictionary<string, string>> BuildDocumentProperties(Models.Task task, IDictionary<string, string> formattedAttributes);
    }
}
