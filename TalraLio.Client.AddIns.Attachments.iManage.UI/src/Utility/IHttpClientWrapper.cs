/*
 * PostAsync sends name-value pairs and returns the response body as a string, while GetAsync
 * returns the whole response message.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal interface IHttpClientWrapper
    {
        Task<string> PostAsync(string url, IEnumerable<KeyValuePair<string, string>> nameValueCollection);

        Task<HttpResponseMessage> GetAsync(string url);
    }
}
