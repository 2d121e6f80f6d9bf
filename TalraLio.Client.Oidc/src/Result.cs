namespace TalraLio.Client.Oidc
{
    /// <summary>
    /// Base for outcomes that report failure through IsError and ErrorMessage.
    /// </summary>
    public abstract class Result
    {
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
    }
}
