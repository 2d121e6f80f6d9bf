/*
 * Upload contract tied to a session. SessionId, File metadata and destination path are SOAP
 * headers, and the content streams as the body. File here is the model type, not System.IO.File.
 */
using System.ServiceModel;
using System.IO;
using TalraLio.Services.Common.Model.Files;
using File = TalraLio.Services.Common.Model.Files.File;
using System;

namespace TalraLio.Services.Common.Interfaces
{
   [MessageContract]
   public class FileUploadMessage
   {
      [MessageHeader]
      public Guid SessionId;

      [MessageHeader]
      public File File;

      [MessageHeader]
      public string DestFilePath;

      [MessageBodyMember]
      public Stream FileData;
   }
}
