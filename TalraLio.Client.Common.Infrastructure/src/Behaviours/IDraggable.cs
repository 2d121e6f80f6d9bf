namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    /// <summary>
    /// A control that DraggingBehavior can drag.
    /// </summary>
    public interface IDraggable
    {
    }
}
