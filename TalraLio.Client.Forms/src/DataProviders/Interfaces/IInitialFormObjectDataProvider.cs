using System.Collections.Generic;
using TalraLio.Client.Models.InitialObject;

namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    /// <summary>
    /// Interface to store the properties of IinitialFormObject
    /// </summary>
    public interface IInitialFormObjectDataProvider
    {
        /// <summary>
        /// Gets the properties of IInitialFormObject
        /// </summary>
        Dictionary<string, string> ObjectProperties { get; }

        /// <summary>
        /// Clear the instance values 
        /// </summary>
        void Clear();

        /// <summary>
        /// Stores all the properties 
        /// </summary>
        void LoadObjectProperties(IInitialFormObject initialObject);
    }
}
