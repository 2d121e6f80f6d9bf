namespace TalraLio.Client.Common.Infrastructure.Controls
{
    /// <summary>
    /// Size of a recorder comment marker.
    /// </summary>
    public enum MarkerSize
    {
        Large,
        Small
    }
}
