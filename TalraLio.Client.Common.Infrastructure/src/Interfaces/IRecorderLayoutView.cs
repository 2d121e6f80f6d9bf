namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Interface that is used to denote a view which is a part of what composes
    /// the recorder view. Used by the <see cref="IRecorderContextManager"/>
    /// to determine whether the view should be updated.
    /// </summary>
    public interface IRecorderLayoutView
    {
        /// <summary>
        /// The current instance of the <see cref="RecorderContext"/> that the view represents.
        /// </summary>
        RecorderContext LayoutMode { get; set; }
    }
}
