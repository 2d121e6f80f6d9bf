/*
 * Download reply contract: Length travels as a SOAP header and the file content streams as the
 * message body.
 */
using System.IO;
using System.ServiceModel;

namespace TalraLio.Services.Common.Interfaces
{
   [MessageContract]
   public class FileDownloadMessage
   {
      [MessageHeader]
      public long Length;

      [MessageBodyMember]
      public Stream FileData;
   }
}
