/*
 * One warning entry from a reply, naming the field involved and the error text, both as strings.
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
  internal sealed class Warning
  {
    /// <summary>
    /// Lower-case names match the wire keys, but binding still goes through the DataMember names.
    /// </summary>
    [DataMember(Name = "field")]
    public string field { get; set; }

    [DataMember(Name = "error")]
    public string error { get; set; }
  }
}
