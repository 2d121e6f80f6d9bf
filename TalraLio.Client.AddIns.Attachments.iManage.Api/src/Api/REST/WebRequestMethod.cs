/*
 * HTTP methods for the REST layer, stored as a byte. Get is the only member and has the value 0,
 * so default(WebRequestMethod) is Get.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST
{
  using System.Diagnostics.CodeAnalysis;

  [SuppressMessage("StyleCop.CSharp.DocumentationRules:ElementsMustBeDocumented", "SA1600:ElementsMustBeDocumented", Justification = "Added for TAR for DocuceSign3")]
  internal enum WebRequestMethod : byte { Get }
}
