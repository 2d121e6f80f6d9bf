/*
 * Outer shape of an error reply: a JSON object whose "error" key holds the Error details, read by
 * deserializing the whole body into this class.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class", Justification = "Anti-Corruption file for external dependency, do not need to follow style rules.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules:ElementsMustBeDocumented", "SA1600:ElementsMustBeDocumented", Justification = "Added for TAR for DocuceSign3")]
    [DataContract]
    [SuppressMessage("Self-Documenting code", "SA1600:Elements should be documented.", Justification = "These are data classes only.")]
    internal class ErrorResponseBody
    {
      /// <summary>
      /// Null when the body has no "error" key, so check it before reading Code or CodeMessage.
      /// </summary>
      [DataMember(Name = "error")]
      internal Error Error { get; set; }
    }
}
