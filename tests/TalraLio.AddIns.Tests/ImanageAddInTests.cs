/*
 * Drives ImanageAddIn with a JSON serializer and a browser factory whose browser returns a fixed
 * choice instead of running the iManage UI program. Initialise must come before AddFiles, AddLinks
 * or AddNrlLinks: it parses the JSON settings and checks that the required ones are present. The
 * factory records the configuration the add-in hands to CreateBrowser, and the browser records the
 * SelectAction it was asked for. The tests can therefore check what the add-in passed on as well
 * as the attachments it returns.
 */
using System;
using System.Globalization;
using TalraLio.Client.AddIns.Attachments.iManage;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization;
using TalraLio.Client.AddIns.Attachments.iManage.iManage;
using TalraLio.Client.AddIns.Common;
using Xunit;

namespace TalraLio.AddIns.Tests
{
    /// <summary>
    /// The iManage add-in (046): the configuration the host hands to Initialise, and the attachments made from
    /// what the user chose in the iManage UI program (stood in by the browser its factory creates).
    /// </summary>
    public class ImanageAddInTests
    {
        /// <summary>
        /// Each backslash is escaped once for C# and once for JSON, so the JSON text holds
        /// C:\\cache\\ and the parsed CacheLocation is C:\cache\ with a trailing backslash. Server
        /// is a bare host name with no scheme.
        /// </summary>
        private const string Config =
            "{\"ClientId\":\"talralio\",\"Server\":\"imanage.local\",\"CacheLocation\":\"C:\\\\cache\\\\\",\"ClientProcessPath\":\"C:\\\\TalraLio\\\\TalraLio.exe\"}";

        [Fact]
        public void AddFiles_attaches_the_documents_chosen_in_the_iManage_UI()
        {
            var browser = new ChoosingBrowser(new ImanageFileInfo("Report.docx", "/tmp/Report.docx"));
            var factory = new BrowserFactory(browser);
            var addIn = new ImanageAddIn(factory, new JsonSerializer());
            addIn.Initialise(CultureInfo.InvariantCulture, Config);

            var file = Assert.Single(addIn.AddFiles(Guid.NewGuid()));

            // AddFiles asks the browser for a Download, not for a link.
            Assert.Equal(SelectAction.Download, browser.Action);
            Assert.Equal("Report.docx", file.FileName);
            Assert.Equal("/tmp/Report.docx", file.FilePath);
            Assert.Equal(".docx", file.Extension);
            Assert.Equal("https://imanage.local", factory.Configuration.Server);
            Assert.Equal("C:\\cache", factory.Configuration.CacheLocation);
        }

        [Fact]
        public void Initialise_names_the_required_settings_that_are_missing()
        {
            // A null browser is enough here, because the settings check fails inside Initialise
            // and no browser is ever used.
            var addIn = new ImanageAddIn(new BrowserFactory(null), new JsonSerializer());

            var error = Assert.Throws<AddInException>(() => addIn.Initialise(CultureInfo.InvariantCulture, "{\"Server\":\"imanage.local\"}"));

            Assert.Equal("iManage Plugin", error.AddInName);
            // Only Server is present, so the message names the other three required keys,
            // comma-separated, in the order ClientId, CacheLocation, ClientProcessPath.
            Assert.Equal("Please make sure the following are present in the configuration: ClientId, CacheLocation, ClientProcessPath", error.Message);
        }

        [Fact]
        public void A_choice_cancelled_in_the_iManage_UI_attaches_nothing()
        {
            // Passing null to a params parameter binds the null as the array itself, so _chosen is
            // null and SelectFiles throws a cancel.
            var addIn = new ImanageAddIn(new BrowserFactory(new ChoosingBrowser(null)), new JsonSerializer());
            addIn.Initialise(CultureInfo.InvariantCulture, Config);

            // The add-in turns the browser's OperationCanceledException into a null result instead
            // of letting it escape.
            Assert.Null(addIn.AddLinks(Guid.NewGuid()));
        }

        [Fact]
        public void Nrl_links_are_offered_only_when_the_configuration_enables_them()
        {
            var browser = new ChoosingBrowser(new ImanageFileInfo("Brief.nrl", "/tmp/Brief.nrl"));
            var addIn = new ImanageAddIn(new BrowserFactory(browser), new JsonSerializer());

            addIn.Initialise(CultureInfo.InvariantCulture, Config);
            // Without EnableAttachNrl the add-in reports no NRL support. AddNrlLinks then returns
            // null without asking the browser, so Action stays null.
            Assert.False(addIn.IsNrlAttachmentSupported);
            Assert.Null(addIn.AddNrlLinks(Guid.NewGuid()));
            Assert.Null(browser.Action);

            // Config holds only one closing brace, at its end, so the Replace appends
            // EnableAttachNrl:true. A second Initialise on the same instance takes the new
            // settings.
            addIn.Initialise(CultureInfo.InvariantCulture, Config.Replace("}", ",\"EnableAttachNrl\":true}"));
            Assert.True(addIn.IsNrlAttachmentSupported);
            Assert.Equal("/tmp/Brief.nrl", Assert.Single(addIn.AddNrlLinks(Guid.NewGuid())).FilePath);
            Assert.Equal(SelectAction.NrlLink, browser.Action);
        }

        private sealed class BrowserFactory : IiManageBrowserFactory
        {
            private readonly IiManageBrowser _browser;

            public BrowserFactory(IiManageBrowser browser)
            {
                _browser = browser;
            }

            /// <summary>
            /// Set by CreateBrowser, so it stays null until the add-in asks for a browser.
            /// </summary>
            public IImanageConfiguration Configuration { get; private set; }

            public IiManageBrowser CreateBrowser(IImanageConfiguration configuration)
            {
                Configuration = configuration;
                return _browser;
            }
        }

        /// <summary>What the iManage UI program reports: the chosen files, or a cancel when there are none.</summary>
        private sealed class ChoosingBrowser : IiManageBrowser
        {
            private readonly ImanageFileInfo[] _chosen;

            public ChoosingBrowser(params ImanageFileInfo[] chosen)
            {
                _chosen = chosen;
            }

            /// <summary>
            /// Stays null until SelectFiles is called, so a test can tell whether the add-in
            /// reached the browser at all.
            /// </summary>
            public SelectAction? Action { get; private set; }

            public ImanageDialogResultInfo SelectFiles(SelectAction action)
            {
                Action = action;
                if (_chosen == null)
                {
                    // A cancel in the UI program arrives as this exception, not as a result value.
                    throw new OperationCanceledException();
                }

                return new ImanageDialogResultInfo { Result = ImanageDialogResult.FilesSelected, SelectedFiles = _chosen };
            }
        }
    }
}
