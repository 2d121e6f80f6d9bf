/*
 * Shows the Windows credential prompt through credui.dll and turns the returned authentication
 * buffer into a NetworkCredential. The caption is formatted with the service name, and the message
 * comes from resources. The prompt is called with no input buffer, and its output buffer is then
 * unpacked into user name, domain and password. On success the same credential is returned and
 * written to the out parameter; otherwise both are null.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    public static class WindowsCredentialsHelper
    {
        /// <summary>
        /// Sequential layout with Auto charset, so this struct marshals in the field order of the
        /// native structure passed by reference below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct CREDUI_INFO
        {
            public int cbSize;
            public IntPtr hwndParent;
            public string pszMessageText;
            public string pszCaptionText;
            public IntPtr hbmBanner;
        }

        /// <summary>
        /// Writes user name, domain and password into the three StringBuilders, limited by the
        /// counts passed by reference.
        /// </summary>
        [DllImport("credui.dll", CharSet = CharSet.Auto)]
        private static extern bool CredUnPackAuthenticationBuffer(int dwFlags,
            IntPtr pAuthBuffer,
            uint cbAuthBuffer,
            StringBuilder pszUserName,
            ref int pcchMaxUserName,
            StringBuilder pszDomainName,
            ref int pcchMaxDomainame,
            StringBuilder pszPassword,
            ref int pcchMaxPassword);

        /// <summary>
        /// Shows the prompt and hands back a native buffer and its size through the out parameters.
        /// </summary>
        [DllImport("credui.dll", CharSet = CharSet.Auto)]
        private static extern int CredUIPromptForWindowsCredentials(ref CREDUI_INFO credUi,
            int authError,
            ref uint authPackage,
            IntPtr InAuthBuffer,
            uint InAuthBufferSize,
            out IntPtr refOutAuthBuffer,
            out uint refOutAuthBufferSize,
            ref bool fSave,
            int flags);

        /// <summary>
        /// Frees the buffer that the prompt allocates for its output.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern void CoTaskMemFree(IntPtr ptr);

        public static NetworkCredential GetCredentials(string serviceName, out NetworkCredential networkCredential)
        {
            var credui = new CREDUI_INFO
            {
                pszCaptionText = string.Format(TalraLio.Client.AddIns.Attachments.iManage.UI.Properties.Resources.CredentialRequestTitle, serviceName),
                pszMessageText = TalraLio.Client.AddIns.Attachments.iManage.UI.Properties.Resources.CredentialRequestMessage
            };

            // The native call needs cbSize to hold the struct's marshaled size, so it is computed
            // from the filled struct before the call.
            credui.cbSize = Marshal.SizeOf(credui);
            uint authPackage = 0;
            var save = false;
            IntPtr refOutAuthBuffer = IntPtr.Zero;
            uint refOutAuthBufferSize = 0;

            // A result of zero means the prompt returned credentials. Any other value skips
            // unpacking.
            var result = CredUIPromptForWindowsCredentials(ref credui,
                0,
                ref authPackage,
                IntPtr.Zero,
                0,
                out refOutAuthBuffer,
                out refOutAuthBufferSize,
                ref save,
                1);

            // Each StringBuilder starts with a capacity of 100 characters, and these counts tell
            // the unpack call how much room it has.
            var maxUserName = 100;
            var maxDomain = 100;
            var maxPassword = 100;

            var username = new StringBuilder(maxUserName);
            var password = new StringBuilder(maxPassword);
            var domain = new StringBuilder(maxDomain);

            // Short-circuit: unpacking runs only when the prompt returned zero.
            if (result == 0 &&
                CredUnPackAuthenticationBuffer(
                    0,
                    refOutAuthBuffer,
                    refOutAuthBufferSize,
                    username,
                    ref maxUserName,
                    domain,
                    ref maxDomain,
                    password,
                    ref maxPassword
                ))
            {
                // The native output buffer is released once its contents have been copied into the
                // StringBuilders.
                CoTaskMemFree(refOutAuthBuffer);

                return networkCredential = new NetworkCredential
                {
                    UserName = username.ToString(),
                    Password = password.ToString(),
                    Domain = domain.ToString()
                };
            }

            // Cancelling, a prompt failure or an unpack failure all give null, both as the return
            // value and in the out parameter.
            return networkCredential = null;
        }
    }
}
