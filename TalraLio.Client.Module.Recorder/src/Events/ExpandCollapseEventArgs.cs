namespace TalraLio.Client.Module.Recorder.Events
{
    /// <summary>
    /// Represents an event argument for when the ribbon's expand/collapse state has changed.
    /// </summary>
    public class ExpandCollapseEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandCollapseEventArgs" /> class.
        /// </summary>
        /// <param name="direction">The state.</param>
        /// <param name="area">The area the ribbon/s are operating in.</param>
        public ExpandCollapseEventArgs(Direction direction, Area area)
        {
            // No checks are made here; both values are stored as given.
            Direction = direction;
            Area = area;
        }

        /// <summary>
        /// Gets or sets the direction of the state direction.
        /// </summary>
        /// <value>
        /// The direction of the state.
        /// </value>
        public Direction Direction { get; set; }

        /// <summary>
        /// Gets or sets the area of the ribbons.
        /// </summary>
        /// <value>
        /// The area of the ribbons.
        /// </value>
        public Area Area { get; set; }
    }
}
