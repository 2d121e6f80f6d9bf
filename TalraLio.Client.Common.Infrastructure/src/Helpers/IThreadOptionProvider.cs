using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// The thread options subscribers use, replaceable (e.g. all on the publisher's thread).
    /// </summary>
    public interface IThreadOptionProvider
    {
        ThreadOption UserInterface { get; }

        ThreadOption Publisher { get; }

        ThreadOption Background { get; }
    }
}
