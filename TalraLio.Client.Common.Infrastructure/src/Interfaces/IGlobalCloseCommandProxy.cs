using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// The application-wide close and restart commands that windows register with.
    /// </summary>
    public interface IGlobalCloseCommandProxy
    {
        CompositeCommand CloseCommand { get; }

        CompositeCommand RestartCommand { get; }
    }
}
