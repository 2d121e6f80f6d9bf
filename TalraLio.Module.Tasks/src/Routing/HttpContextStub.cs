using System;
using System.Web;
using System.Web.Routing;


namespace TalraLio.Module.Tasks.Routing
{
    /// <summary>
    /// Implements http context stub to be used for routing.
    /// </summary>
    internal class HttpContextStub : HttpContextBase
    {
        /// <summary>
        /// Only Request is filled in; other HttpContextBase members keep their base behaviour.
        /// </summary>
        public HttpContextStub(Uri uri) : base()
        {
            this.Request = new RequestContextStub(uri);
        }

        public override HttpRequestBase Request { get; }
    }

    /// <summary>
    /// Implements http request context stub to be used for routing.
    /// </summary>
    internal class RequestContextStub : HttpRequestBase
    {
        public RequestContextStub(Uri uri) : base()
        {
            // Routing reads the app-relative path, so "/tasks/5" becomes "~/tasks/5". The query
            // string is not carried over.
            this.AppRelativeCurrentExecutionFilePath = "~" + uri.AbsolutePath;
        }

        public override string AppRelativeCurrentExecutionFilePath { get; }

        public override string PathInfo { get; }
    }

    /// <summary>
    /// Implements route handler stub to be used for routing.
    /// </summary>
    /// <remarks>
    /// Needed for registering routes that this class does not actually handle.
    /// </remarks>
    internal class RouteHandlerStub : IRouteHandler
    {
        /// <summary>
        /// Routes are used only for matching here, never for handling, so asking for a handler
        /// always throws.
        /// </summary>
        public System.Web.IHttpHandler GetHttpHandler(System.Web.Routing.RequestContext requestContext)
        {
            throw new NotSupportedException();
        }
    }
}
