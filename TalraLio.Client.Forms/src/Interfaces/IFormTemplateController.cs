/*
 * Asynchronous form-template access: deletes a batch by id, and fetches template references
 * filtered by query parameters, author, work type and form.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormTemplateController
    {
        Task DeleteFormTemplates(IEnumerable<Guid> formTemplateIds);
        Task<IEnumerable<FormTemplateRef>> GetFormTemplateInfo(FilteredQueryParameters filteredQueryParams, Guid authorGuid, Guid worktypeId, Guid formId);
    }
}
