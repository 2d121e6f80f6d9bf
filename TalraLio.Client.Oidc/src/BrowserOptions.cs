using System;

namespace TalraLio.Client.Oidc
{
    /// <summary>
    /// Settings for the system browser
    /// </summary>
    public class BrowserOptions
    {
        /// <summary>
        /// The redirect URI
        /// </summary>
        /// <value>
        /// The redirect URI.
        /// </value>
        public string RedirectUri { get; set; }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>
        /// The timeout.
        /// </value>
        public TimeSpan? Timeout { get; set; }

        /// <summary>
        /// Gets or sets the timeout message.
        /// </summary>
        /// <value>
        /// The timeout message.
        /// </value>
        public string DisplayText;

        /// <summary>
        ///   The optional URI to which the login flow will finally redirect,
        ///   after processing the login response
        /// </summary>
        /// <value>
        /// The final redirect URI.
        /// </value>
        public string SuccessfulLoginUri { get; set; }
    }
}
