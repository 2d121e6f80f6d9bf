namespace TalraLio.Client.Oidc
{
    /// <summary>
    /// Possible result values
    /// </summary>
    public enum BrowserResultType
    {
        /// <summary>
        /// Indicates a succesful login, logout and so on
        /// </summary>
        Success,
        /// <summary>
        /// Indicates a timeout
        /// </summary>
        Timeout,
    }
	
    /// <summary>
    /// System browser result
    /// </summary>
    public class BrowserResult
    {
        /// <summary>
        /// Gets or sets the type of the result.
        /// </summary>
        /// <value>
        /// The type of the result.
        /// </value>
        public BrowserResultType ResultType { get; set; }
        /// <summary>
        /// Gets or sets the response URL.
        /// </summary>
        /// <value>
        /// The response URL.
        /// </value>
        public string Response { get; set; }
    }
}
