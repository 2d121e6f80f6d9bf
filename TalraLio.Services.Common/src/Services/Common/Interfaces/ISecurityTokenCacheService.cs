using System.ServiceModel;

using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
    /// <summary>
    /// Defines the interface of a shared cache of <see cref="SecurityToken">tokens</see>.  
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ISecurityTokenCacheService
    {
        /// <summary>
        /// Adds the <see cref="SecurityToken"/> to the cache if it does not exist, otherwise updates the value associated with the token key.
        /// </summary>
        /// <param name="token">A <see cref="SecurityToken"/>.</param>
        [OperationContract]
        void AddOrUpdate(SecurityToken token);

        /// <summary>
        /// Retrieves the <see cref="SecurityToken"/> with the specified key from the cache. 
        /// </summary>
        /// <param name="key">The unique identifier of the security token to retrieve.</param>
        /// <returns>A <see cref="SecurityToken"/>.</returns>
        [OperationContract]
        SecurityToken Retrieve(string key);

        /// <summary>
        /// Deletes the <see cref="SecurityToken"/> with the specified key from the cache.
        /// </summary>
        /// <param name="key">The unique identifier of the security token to retrieve.</param>
        [OperationContract]
        void Delete(string key);
    }
}
