/*
 * Contract for looking up a solid brush by colour name.
 */
using System.Windows.Media;

namespace TalraLio.Client.Module.Recorder.Converters
{
    public interface ICustomColourProvider
    {
        SolidColorBrush GetSolidBrush(string colorName);
    }
}
