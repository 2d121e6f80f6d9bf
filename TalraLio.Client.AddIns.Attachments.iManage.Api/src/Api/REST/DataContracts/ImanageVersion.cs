/*
 * Holds a name, a url and a version string, each bound to its wire key. It has the same keys as
 * Version, but here the version key maps to a property named Version.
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
  internal sealed class ImanageVersion
  {
    [DataMember(Name = "name")]
    public string Name { get; set; }

    [DataMember(Name = "url")]
    public string Url { get; set; }

    /// <summary>
    /// The version stays a string, so any comparison works on its text unless a caller parses it.
    /// </summary>
    [DataMember(Name = "version")]
    public string Version { get; set; }
  }
}
