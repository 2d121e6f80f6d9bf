using System;
using System.ServiceModel.Channels;

namespace TalraLio.Services.Common.Configuration.Factories
{
    /// <summary>
    /// A factory interface to create a binding to initialise interface service proxies.   
    /// </summary>
    public interface IBindingFactory
    {
        /// <summary>
        /// Creates a binding to configure the channel factory with.
        /// </summary>
        /// <typeparam name="T">A contract type.</typeparam>
        Func<Type, string, Binding> Create<T>() where T : class;
    }
}
