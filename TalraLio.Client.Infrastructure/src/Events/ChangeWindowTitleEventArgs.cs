/*
 * Payload for ChangeWindowTitleEvent. The title is fixed at construction because its setter is
 * private.
 */
namespace TalraLio.Client.Infrastructure.Events
{
    public class ChangeWindowTitleEventArgs
    {
        public string Title { get; private set; }
        public ChangeWindowTitleEventArgs(string title)
        {
            Title = title;
        }
    }
}
