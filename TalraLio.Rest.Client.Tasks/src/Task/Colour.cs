namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// Holds colour in RGB format   
    /// </summary>
    public class Colour
    {
        /// <summary>
        /// Red value ranging from 0 to 255.
        /// </summary>
        public int Red { get; set; }

        /// <summary>
        /// Green value ranging from 0 to 255.
        /// </summary>
        public int Green { get; set; }

        /// <summary>
        /// Blue value ranging from 0 to 255.
        /// </summary>
        public int Blue { get; set; }
    }
}
