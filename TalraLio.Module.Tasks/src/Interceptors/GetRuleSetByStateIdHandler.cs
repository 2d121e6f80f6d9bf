/*
 * Answers GET requests of the form .../deadline/ruleSetByStateId/{state}. It reads the state id
 * from the fourth URI segment, fetches that state's rule set from the session's deadline service,
 * converts it and hands it to CreateOkStream. Match narrows the pattern check to URIs with at
 * least four segments, and Handle repeats that check, returning null when it fails.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Task = System.Threading.Tasks.Task;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CommonHttpMethod = TalraLio.Shared.WebBrowserControl.HttpMethod;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetRuleSetByStateIdHandler : RequestHandlerBase
    {
        private readonly IDeadlineService _deadlineService;
        private readonly IModelConverter _modelConverter;
        public override CommonHttpMethod[] Methods => new[] { CommonHttpMethod.Get };
        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*deadline/ruleSetByStateId.*";

        /// <summary>
        /// Returns this handler only when all three conditions hold: the method is GET, the regex
        /// matches the full URI string, and there are at least four segments; otherwise it returns
        /// null.
        /// </summary>
        public override IWebViewRequestInterceptor Match(Uri uriToMatch, CommonHttpMethod webMethodMatch)
        {
            //Match the Uri with /ruleSetByStateId/{state}
            if (webMethodMatch == Methods.First() && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 4)
            {
                return this;
            }

            return null;
        }

        public GetRuleSetByStateIdHandler(IUnityContainer container) :
           base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new System.NullReferenceException(nameof(_modelConverter));
            _deadlineService = Session.GetService<IDeadlineService>();
        }

        public async override Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Count() < 4)
            {
                return null;
            }

            var stateId = request.Uri.Segments[3].TrimEnd('/');

            var deadline = await Task.Run(() =>
            {
                // Int32.Parse throws a FormatException for a non-numeric segment, and that
                // exception surfaces through the awaited task.
                return _deadlineService.GetRuleSetByStateId(Int32.Parse(stateId));
            });

            var deadlines = _modelConverter.Convert(deadline);

            return CreateOkStream(deadlines);
        }
    }
}
