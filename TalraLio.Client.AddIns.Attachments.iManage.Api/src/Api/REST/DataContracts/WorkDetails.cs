/*
 * Holds the libraries array and the preferred library string from a reply.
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
  internal sealed class WorkDetails
  {
    /// <summary>
    /// Null rather than empty when the key is absent, so check it before iterating.
    /// </summary>
    [DataMember(Name = "libraries")]
    public Library[] Libraries { get; set; }

    /// <summary>
    /// A plain string that is not linked to any Library entry here; matching it to an alias is left
    /// to callers.
    /// </summary>
    [DataMember(Name = "preferred_library")]
    public string PreferredLibrary { get; set; }
  }
}
