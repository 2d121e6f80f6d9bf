using System;
using System.Collections.Generic;
using System.ServiceModel.Description;

namespace TalraLio.Services.Common.Configuration.Factories
{
    /// <summary>
    /// A factory interface to create behaviours to initialise interface service proxies.   
    /// </summary>
    public interface IBehavioursFactory
    {
        /// <summary>
        /// Creates a behaviours to configure the channel factory with.
        /// </summary>
        /// <typeparam name="T">A contract type.</typeparam>
        Func<IList<IEndpointBehavior>> Create<T>() where T : class;
    }
}
