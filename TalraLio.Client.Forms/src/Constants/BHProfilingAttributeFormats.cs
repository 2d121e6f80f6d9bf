namespace TalraLio.Client.Forms.Constants
{
    public static class BHProfilingAttributeFormats
    {
        /// <summary>
        /// Year, month and day separated by slashes, for example 2024/03/07.
        /// </summary>
        public const string DateFormat = "yyyy/MM/dd";
    }
}
