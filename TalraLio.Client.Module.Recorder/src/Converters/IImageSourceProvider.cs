/*
 * Supplies the image for a recorder state in active and inactive forms;
 * StateToImageSourceConverter picks between them.
 */
using System.Windows.Media;
using TalraLio.Client.Infrastructure.States;

namespace TalraLio.Client.Module.Recorder.Converters
{
    internal interface IImageSourceProvider
    {
        ImageSource GetActiveImage(RecorderState state);

        ImageSource GetInactiveImage(RecorderState state);
    }
}
