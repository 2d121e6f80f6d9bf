namespace TalraLio.Rest.Client.Tasks.Models.Priority
{
    /// <summary>
    /// Class that holds the structure of a colour scheme.
    /// </summary>
    public class TextColour
    {
        /// <summary>
        /// The amount of Red has in the Colour.
        /// </summary>
        public int Red { get; set; }

        /// <summary>
        /// The amount of Green has in the Colour.
        /// </summary>
        public int Green { get; set; }

        /// <summary>
        /// The amount of Blue has in the Colour.
        /// </summary>
        public int Blue { get; set; }
    }
}
