/*
 * Wraps the JSON reply for a single document: its metadata under "data" and any field-level
 * problems under "warnings".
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
  internal sealed class DocumentResponse
  {
    [DataMember(Name = "data")]
    public DocumentData data { get; set; }

    /// <summary>
    /// Null rather than empty when the reply has no warnings key, so test it before looping.
    /// </summary>
    [DataMember(Name = "warnings")]
    public Warning[] warnings { get; set; }
  }
}
