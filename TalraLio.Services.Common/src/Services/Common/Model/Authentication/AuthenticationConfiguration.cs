/*
 * Abstract data-contract base for authentication configurations. KnownType lets the two listed
 * subclasses deserialize through members typed as this base.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [KnownType(typeof(ActiveDirectoryConfiguration))]
    [KnownType(typeof(AzureADConfiguration))]
    [DataContract]
    public abstract class AuthenticationConfiguration
    {
    }
}
