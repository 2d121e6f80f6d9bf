/*
 * Receives log entries posted by page script to /logs and writes them into the application log. On
 * a thread-pool thread, Handle deserialises the body as a LogItem and calls Logger.Log with the
 * numeric level, message and extended properties. It then answers 204.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using System;
using Task = System.Threading.Tasks.Task;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PostLogHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods { get; } = new[] { HttpMethod.Post };

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/logs.*";

        public PostLogHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
        }

        public override async Task<WebResourceResponse?> Handle(
            IWebResourceRequest request,
            Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            // Errors from deserialisation or logging surface through the await, so 204 is returned
            // only after the entry was written without an exception.
            await Task.Run(() =>
                           {
                               var logItem = JsonSerializer.Deserialize<LogItem>(request.Body);
                               Logger.Log((int)logItem.Level, logItem.Message, logItem.ExtendedProperties);
                           });

            return NoContent();
        }
    }
}
