using System.Windows;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// A window handed around without tying callers to the Window type's statics.
    /// </summary>
    public interface IWindowWrapper
    {
        Window Window { get; }
    }
}
