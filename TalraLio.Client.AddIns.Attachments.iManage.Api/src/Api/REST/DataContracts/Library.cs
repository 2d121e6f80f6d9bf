/*
 * One library entry from the array that WorkDetails carries, with its alias and type as the server
 * sends them.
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
  internal sealed class Library
  {
    /// <summary>
    /// Alias and type are raw strings; nothing here checks or normalises them.
    /// </summary>
    [DataMember(Name = "alias")]
    public string Alias { get; set; }

    [DataMember(Name = "type")]
    public string Type { get; set; }
  }
}
