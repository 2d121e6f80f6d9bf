#region Using Namespaces

using System;
using System.Diagnostics;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Services.Common;
using Microsoft.Practices.Prism.Commands;

#endregion

namespace TalraLio.Client.Module.Settings.ViewModel
{
    /// <summary>
    /// Supplies the About page: upper-cased name, version, current year, API host and a command
    /// that opens links.
    /// </summary>
    public class AboutViewModel : IAboutViewModel
    {
        #region Private Variables

        private readonly IClientApplication _clientApplication;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IConfigEditor _configEditor;
        private readonly IProcessHelper _processHelper;



        private ICommand _openUriCommand;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutViewModel" /> class.
        /// </summary>
        /// <param name="clientApplication">The client application.</param>
        /// <param name="dateTimeWrapper">The date time wrapper</param>
        /// <param name="configEditor">The config editor.</param>
        /// <param name="processHelper">Use Process directly is a little hard for unit test</param>
        public AboutViewModel(IClientApplication clientApplication, IDateTimeWrapper dateTimeWrapper, IConfigEditor configEditor, IProcessHelper processHelper)
        {
            _clientApplication = clientApplication;
            _dateTimeWrapper = dateTimeWrapper;
            _configEditor = configEditor;
            _processHelper = processHelper;
        }
        #endregion


        /// <summary>
        /// Gets the command that opens a uri.
        /// </summary>
        /// <value>The open uri command.</value>
        public ICommand OpenUriCommand
        {
            // Created on first access and cached, so bindings always receive the same command
            // instance.
            get { return _openUriCommand ?? (_openUriCommand = new DelegateCommand<string>(OpenUri)); }
        }


        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        public string ApplicationName
        {
            get { return _clientApplication.Name.ToUpper(); }
        }

        /// <summary>
        /// Gets the application version.
        /// </summary>
        /// <value>The application version.</value>
        public string ClientVersion
        {
            get { return _clientApplication.Version; }
        }

        /// <summary>
        /// Gets the current year.
        /// </summary>
        /// <value>The current year.</value>
        public string CurrentYear
        {
            // Read through the wrapper so tests can fix the year.
            get { return _dateTimeWrapper.Now.Year.ToString(); }
        }

        /// <summary>
        /// Get the host name of the api gateway.
        /// </summary>
        public string ApiHostName
        {
            get 
            {
                // The Uri constructor throws if the setting is missing or not an absolute URI, so
                // the binding gets an exception rather than a host.
                var apiGatewayBaseAddress = _configEditor.GetAppSetting("ApiGatewayBaseAddress");
                return new Uri(apiGatewayBaseAddress).Host;
            }
        }


        private void OpenUri(string uri)
        {
            Uri link;
            // Relative or malformed strings are ignored silently; only absolute URIs are started.
            if (Uri.TryCreate(uri, UriKind.Absolute, out link))
            {
                // UseShellExecute lets the system's default handler open the URI, such as a
                // browser for http links.
                var info = new ProcessStartInfo(link.AbsoluteUri) { UseShellExecute = true };
                _processHelper.Start(info);
            }
        }
    }
}
