/*
 * Horizontal alignment choices.
 */
namespace TalraLio.Client.Forms.View
{
    public enum Alignment
    {
        Left,
        Center
    }
}
