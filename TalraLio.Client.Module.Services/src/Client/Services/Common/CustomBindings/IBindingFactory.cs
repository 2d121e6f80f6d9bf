using System.ServiceModel.Channels;

namespace TalraLio.Client.Services.Common.CustomBindings
{
    /// <summary>
    /// Makes the binding the local services are hosted with (and that callers on this machine use).
    /// </summary>
    public interface IBindingFactory
    {
        Binding CreateSecureBinding();
    }
}
