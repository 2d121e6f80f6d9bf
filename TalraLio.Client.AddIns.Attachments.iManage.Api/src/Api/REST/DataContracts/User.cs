/*
 * Describes a user as the server returns it: customer number, email, id and name.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class", Justification = "Anti-Corruption file for external dependency, do not need to follow style rules.")]
  [SuppressMessage("StyleCop.CSharp.DocumentationRules:ElementsMustBeDocumented", "SA1600:ElementsMustBeDocumented", Justification = "Added for TAR for DocuceSign3")]
  [DataContract]
  [SuppressMessage("Self-Documenting code", "SA1600:Elements should be documented.", Justification = "These are data classes only.")]
  [ExcludeFromCodeCoverage]
  internal sealed class User
  {
    /// <summary>
    /// An int, so an absent key leaves 0 rather than null.
    /// </summary>
    [DataMember(Name = "customer_id")]
    public int CustomerId { get; set; }

    [DataMember(Name = "email")]
    public string Email { get; set; }

    /// <summary>
    /// The wire key is "id", bound to UserId through the DataMember name; it is a string, unlike
    /// the numeric CustomerId.
    /// </summary>
    [DataMember(Name = "id")]
    public string UserId { get; set; }

    [DataMember(Name = "name")]
    public string Name { get; set; }
  }
}
