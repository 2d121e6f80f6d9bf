namespace TalraLio.Client.Infrastructure.Helpers
{
    /// <summary>
    ///   Default size of the main shell window.
    /// </summary>
    public static class ShellDefaults
    {
        /// <summary>
        /// Public mutable fields, so any caller can change the size used by later windows.
        /// </summary>
        public static double DefaultHeight = 650d;

        public static double DefaultWidth = 1050d;
    }
}
