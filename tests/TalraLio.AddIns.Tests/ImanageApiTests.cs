/*
 * Runs the REST client's Downloader and ApiCommunicator against ImanageServerStandIn on a loopback
 * port, so requests, replies and failures all travel over real HTTP. The communicator's
 * constructor already contacts the server. That is why a refused token or an absent server makes
 * construction itself fail. Exceptions are checked by their type name, and StatusCode is read
 * through reflection, not through the exception types.
 */
using System;
using System.IO;
using System.Net;
using TalraLio.Client.AddIns.Attachments.iManage.Api;
using TalraLio.Client.AddIns.Attachments.iManage.Api.REST;
using Xunit;

namespace TalraLio.AddIns.Tests
{
    /// <summary>
    /// The iManage add-in's REST client (042) against a local stand-in server, joined as the iManage UI
    /// program (008 App.CreateIManageHost) joins it: a Downloader over an ApiCommunicator and the FileAccessor.
    /// </summary>
    public class ImanageApiTests
    {
        /// <summary>
        /// The client sends this token, and the server compares it with each request's X-Auth-Token
        /// header.
        /// </summary>
        private const string Token = "token-123";

        [Fact]
        public void Downloader_reads_a_documents_profile_and_downloads_it_to_the_temp_folder()
        {
            // The Guid keeps the downloaded temp file name unique, and the slash checks how
            // Downloader maps a character that a file name cannot hold.
            var name = "Q3/Report " + Guid.NewGuid().ToString("N");
            using (var server = new ImanageServerStandIn(Token, 42))
            {
                server.AddDocument("ACTIVE!1234", name, "docx", "the document's bytes");
                var downloader = new Downloader(new ApiCommunicator(server.Address, Token, 1), new FileAccessor());

                // Download is given the profile that GetDocumentInfo returned, not the raw id.
                var document = downloader.GetDocumentInfo("ACTIVE!1234");
                var file = downloader.Download(document);

                try
                {
                    // For ACTIVE!1234 the server's profile sets database to the library from the
                    // request path and document_number to 1234, the digits after '!'.
                    Assert.Equal("ACTIVE", document.Library);
                    Assert.Equal("ACTIVE", document.LibraryId);
                    Assert.Equal(1234, document.DocumentNumber);
                    Assert.Equal(name + ".docx", document.NameExt);
                    // '/' cannot stand in a file name: Downloader writes '_' in its place.
                    Assert.Equal(name.Replace('/', '_') + ".docx", file.FileName);
                    Assert.Equal(".docx", file.Extension);
                    Assert.Equal(Path.Combine(Path.GetTempPath(), file.FileName), file.FilePath);
                    Assert.Equal("the document's bytes", File.ReadAllText(file.FilePath));
                }
                finally
                {
                    // The download lands in the shared temp folder, so it is removed even when an
                    // assertion fails.
                    File.Delete(file.FilePath);
                }
            }
        }

        [Fact]
        public void An_iManage_error_reply_surfaces_with_its_message_and_status()
        {
            using (var server = new ImanageServerStandIn(Token, 42))
            {
                var communicator = new ApiCommunicator(server.Address, Token, 1);

                // ACTIVE!999 was never added, so the server answers 404 with code_message
                // "Document not found", which becomes the exception's message.
                var error = Record.Exception(() => communicator.GetDocumentInfo("ACTIVE", "ACTIVE!999"));

                Assert.Equal("ImanageRestException", error.GetType().Name);
                Assert.Equal("Document not found", error.Message);
                Assert.Equal(HttpStatusCode.NotFound, error.GetType().GetProperty("StatusCode").GetValue(error));
            }
        }

        [Fact]
        public void A_token_the_server_refuses_fails_when_the_customer_is_fetched()
        {
            using (var server = new ImanageServerStandIn(Token, 42))
            {
                // The server checks the token before anything else, so the first request the
                // constructor makes gets a 401.
                var error = Record.Exception(() => new ApiCommunicator(server.Address, "stale-token", 1));

                Assert.Equal("ImanageRestException", error.GetType().Name);
                Assert.Equal(HttpStatusCode.Unauthorized, error.GetType().GetProperty("StatusCode").GetValue(error));
            }
        }

        [Fact]
        public void No_server_listening_gives_a_connection_failure_naming_the_address()
        {
            // Nothing listens on that port, so the connection is refused instead of answered.
            var address = "http://127.0.0.1:" + UnusedPort();

            var error = Record.Exception(() => new ApiCommunicator(address, Token, 1));

            Assert.Equal("ConnectionFailureException", error.GetType().Name);
            Assert.Contains(address, error.Message);
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose a free port, and stopping the listener releases it,
        /// leaving a port nobody listens on.
        /// </summary>
        private static int UnusedPort()
        {
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
