// Stand-in for TalraLio.Api.Files.Client (the maker's files API client library, not served by any registry):
// creates the files client for a gateway address with a request timeout.
using System;
using System.Net.Http;

namespace TalraLio.Api.Files.Client.Infrastructure
{
    public interface IFileApiClientsFactory
    {
        IFilesClient CreateFilesClient(string baseAddress, int requestTimeoutInMinutes);
    }

    public class FileApiClientsFactory : IFileApiClientsFactory
    {
        public IFilesClient CreateFilesClient(string baseAddress, int requestTimeoutInMinutes)
        {
            if (string.IsNullOrEmpty(baseAddress)) throw new ArgumentNullException(nameof(baseAddress));

            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(baseAddress.TrimEnd('/') + "/"),
                Timeout = TimeSpan.FromMinutes(requestTimeoutInMinutes)
            };
            return new FilesClient(httpClient);
        }
    }
}
