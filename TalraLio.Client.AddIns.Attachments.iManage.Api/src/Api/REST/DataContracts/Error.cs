  /*
   * Holds the details of a server error: a code, its message, the server version, and transaction
   * and function text, all kept as strings. ErrorResponseBody carries one of these under its
   * "error" key.
   */
  namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts
  {
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class", Justification = "Anti-Corruption file for external dependency, do not need to follow style rules.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules:ElementsMustBeDocumented", "SA1600:ElementsMustBeDocumented", Justification = "Added for TAR for DocuceSign3")]
    [DataContract]
    [SuppressMessage("Self-Documenting code", "SA1600:Elements should be documented.", Justification = "These are data classes only.")]
    internal class Error
    {
      /// <summary>
      /// The properties are internal, but the DataMember attributes still bind them, so data
      /// contract serialization fills them; removing an attribute would leave that property null.
      /// </summary>
      [DataMember(Name = "code")]
      internal string Code { get; set; }

      [DataMember(Name = "code_message")]
      internal string CodeMessage { get; set; }

      [DataMember(Name = "dms_version")]
      internal string DmsVersion { get; set; }

      /// <summary>
      /// Transaction and function are kept as plain text and are not parsed.
      /// </summary>
      [DataMember(Name = "transaction")]
      internal string Transaction { get; set; }

      [DataMember(Name = "function")]
      internal string Function { get; set; }
    }
  }
