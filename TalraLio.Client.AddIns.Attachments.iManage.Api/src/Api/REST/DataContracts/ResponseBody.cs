/*
 * Generic envelope for replies whose payload sits under a "data" key. The type argument picks the
 * contract class to deserialize that payload into, so one wrapper serves every such endpoint.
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
  internal sealed class ResponseBody<TData>
  {
    /// <summary>
    /// Left at default(TData) when the key is absent, which is null for any reference type
    /// argument.
    /// </summary>
    [DataMember(Name = "data")]
    internal TData Data { get; set; }
  }
}
