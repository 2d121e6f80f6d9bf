/*
 * Registers callbacks by HTTP method and URL pattern. TryMatch's out value has the type a
 * MatchCallback builds from a RouteValueDictionary.
 */
using System;
using System.Net.Http;
using System.Web.Routing;

namespace TalraLio.Module.Tasks.Routing
{
    public delegate T MatchCallback<T>(RouteValueDictionary values);

    public interface IRouteMatcher<T>
    {
        void Register(HttpMethod method, string url, MatchCallback<T> callback);
        bool TryMatch(string method, Uri uri, out T output);
        bool TryMatch(HttpMethod method, Uri uri, out T output);
    }
}
