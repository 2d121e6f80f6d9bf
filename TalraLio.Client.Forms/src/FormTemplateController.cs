/*
 * Gives the forms UI access to form templates through two services fetched once from the session
 * at construction. The listing call is passed straight to the template data service. The delete
 * call runs only when the current user holds the form template right.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Tasks.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.Forms
{
    public class FormTemplateController : IFormTemplateController
    {
        private readonly IFormTemplateDataService _formTemplateDataService;
        private readonly IUserRightService _userRightService;

        public FormTemplateController(ISession session)
        {
            _formTemplateDataService = session.GetService<IFormTemplateDataService>();
            _userRightService = session.GetService<IUserRightService>();
        }

        public async Task<IEnumerable<FormTemplateRef>> GetFormTemplateInfo(FilteredQueryParameters filteredQueryParams, Guid authorGuid, Guid worktypeId, Guid formId)
        {
            return await _formTemplateDataService.GetFormTemplateInfo(filteredQueryParams, authorGuid, worktypeId, formId);
        }

        public async Task DeleteFormTemplates(IEnumerable<Guid> formTemplateIds)
        {
            // Without the right, the call completes quietly and nothing is deleted, so the caller
            // gets no error that tells the two outcomes apart.
            if (this._userRightService.UserHasRight(PelriRo.UserRights.EnableFormTemplate))
            {
                await _formTemplateDataService.DeleteFormTemplates(formTemplateIds);
            }
        }
    }
}
