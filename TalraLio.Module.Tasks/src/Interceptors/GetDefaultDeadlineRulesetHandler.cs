/*
 * Answers GET requests whose URI matches the defaultRuleSet pattern. It fetches the default
 * deadline rule set from the session's deadline service, converts it with the model converter, and
 * hands the result to CreateOkStream. Both dependencies are resolved once in the constructor, from
 * the Unity container and the session, and held for the handler's lifetime.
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
using System.Threading.Tasks;
using CommonHttpMethod = TalraLio.Shared.WebBrowserControl.HttpMethod;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetDefaultDeadlineRulesetHandler : RequestHandlerBase
    {
        private readonly IDeadlineService _deadlineService;
        private readonly IModelConverter _modelConverter;
        public override CommonHttpMethod[] Methods => new[] { CommonHttpMethod.Get };
        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*deadline/defaultRuleSet.*";

        public GetDefaultDeadlineRulesetHandler(IUnityContainer container) :
           base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new System.NullReferenceException(nameof(_modelConverter));
            _deadlineService = Session.GetService<IDeadlineService>();
        }

        public async override Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // The service call and the conversion run together on a thread-pool thread via
            // Task.Run, so the awaiting caller is not blocked while the rule set is fetched.
            var deadlineSet = await Task.Run(() =>
            {
                var defaultDeadline = _deadlineService.GetDefaultRuleSet();
                return _modelConverter.Convert(defaultDeadline);
            });

            return CreateOkStream(deadlineSet);
        }
    }
}
