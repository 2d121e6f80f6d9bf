/*
 * Runs the document picker as a separate UI process. The configuration and the requested action go
 * out as quoted command-line arguments, the call blocks until the process exits, and the exit code
 * decides the outcome. On success, the picker's result is read back from the file at
 * DialogResultPath. _browserProcess, guarded by _lock, marks a picker that is in progress. A call
 * made while one is open brings that window forward and throws OperationCanceledException instead
 * of starting another.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Utility;

namespace TalraLio.Client.AddIns.Attachments.iManage.iManage.WebHost
{
    [ExcludeFromCodeCoverage]
    internal sealed class ImanageBrowser : IiManageBrowser
    {
        /// <summary>
        /// This value is sent when the configuration has no Timeout.
        /// </summary>
        private const int DefaultTimeout = 2;
        private const string DefaultRedirectUri = "https://localhost";
        private const string DefaultAuthServerWhitelist = "";
        private const string DefaultAuthNegotiateDelegateWhitelist = "";
        private readonly IImanageConfiguration _configuration;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        internal ImanageBrowser(IImanageConfiguration configuration)
        {
            _configuration = configuration;
        }

        private System.Diagnostics.Process _browserProcess;
        private readonly object _lock = new object();

        public ImanageDialogResultInfo SelectFiles(SelectAction action)
        {
            bool isRunning;
            lock (_lock)
            {
                isRunning = _browserProcess != null;
            }

            if (!isRunning)
            {
                try
                {
                    lock (_lock)
                    {
                        // The arguments are positional, so their order must match what the UI
                        // process reads. Nulls become empty strings so that no slot shifts.
                        var arguments = new[]
                        {
                            _configuration.Server ?? "",
                            _configuration.ClientId ?? "",
                            _configuration.ClientSecret ?? "",
                            _configuration.DialogResultPath ?? "",
                            _configuration.CacheLocation ?? "",
                            _configuration.ClientProcessPath ?? "",
                            $"{_configuration.Timeout ?? DefaultTimeout}",
                            Enum.GetName(typeof(SelectAction), action) ?? "",
                            _configuration.RedirectUri ?? DefaultRedirectUri,
                            _configuration.AuthServerWhitelist ?? "",
                            _configuration.AuthNegotiateDelegateWhitelist ?? "",
                        };
                        var quotedArguments = string.Join(" ", arguments.Select(QuoteArgument));
                        _browserProcess = System.Diagnostics.Process.Start(_configuration.BrowserProcessPath, quotedArguments);
                    }
                    
                    // Blocks the caller until the picker process exits.
                    _browserProcess.WaitForExit();
                    lock (_lock)
                    {
                        // Success reads the result file, which can itself report a cancellation or
                        // an error message. Cancelled and ErrorConnectingToServer each map to
                        // their own exception, and any other code maps to a generic error.
                        var result = (BrowserProcessResult)_browserProcess.ExitCode;
                        if (result == BrowserProcessResult.Success)
                        {
                            var response = new Deserializer().Deserialize<ImanageDialogResultInfo>(_configuration.DialogResultPath);
                            if (response.Result == ImanageDialogResult.Cancelled)
                            {
                                throw new OperationCanceledException();
                            }

                            if (!string.IsNullOrEmpty(response.ErrorMessage))
                            {
                                throw new Exception(response.ErrorMessage);
                            }

                            return response;
                        }

                        if (result == BrowserProcessResult.Cancelled)
                        {
                            throw new OperationCanceledException();
                        }

                        if (result == BrowserProcessResult.ErrorConnectingToServer)
                        {
                            throw new Exception(TalraLio.Client.AddIns.Attachments.iManage.Properties.Resources.CouldNotConnectToServer);
                        }

                        throw new Exception(TalraLio.Client.AddIns.Attachments.iManage.Properties.Resources.UnspecifiedError);
                    }
                }
                finally
                {
                    // Clears the marker whether the picker succeeded, failed or threw, so the next
                    // call starts a new process.
                    _browserProcess = null;
                }
            }

            // Reached only when a picker was already running.
            SetForegroundWindow(_browserProcess.MainWindowHandle);
            throw new OperationCanceledException();
        }

        /// <summary>
        /// Applies Windows command-line quoting. Backslashes before a quote are doubled and the
        /// quote is escaped, and trailing backslashes are doubled so the closing quote survives.
        /// For example, a"b becomes "a\"b", C:\dir\ becomes "C:\dir\\", and an empty value becomes
        /// a pair of quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return "\"" + Regex.Replace(escaped, @"(\\+)$", @"$1$1") + "\"";
        }
    }
}
