using System.IdentityModel.Tokens;

namespace TalraLio.Security.Identity.Factories
{
    /// <summary>
    /// Builds security tokens of a specific type.
    /// </summary>
    public interface ISecurityTokenFactory
    {
        /// <summary>
        /// Creates a <see cref="SecurityToken"/> with the specified (as required) construction parameters.
        /// </summary>
        /// <param name="constructorParams">Parameters required by the type of SecurityToken to be constructed</param>
        /// <returns>Created SecurityToken</returns>
        SecurityToken Create(params object[] constructorParams);
    }
}
