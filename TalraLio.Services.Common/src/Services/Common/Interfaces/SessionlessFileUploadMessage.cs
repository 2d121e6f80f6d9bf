/*
 * Upload contract shaped like FileUploadMessage but keyed by TaskId instead of a session id.
 * Metadata and path are SOAP headers, and the content streams as the body.
 */
using System.ServiceModel;
using System.IO;
using TalraLio.Services.Common.Model.Files;
using File = TalraLio.Services.Common.Model.Files.File;
using System;

namespace TalraLio.Services.Common.Interfaces
{
   [MessageContract]
   public class SessionlessFileUploadMessage
   {
      [MessageHeader]
      public Guid TaskId;

      [MessageHeader]
      public File File;

      [MessageHeader]
      public string DestFilePath;

      [MessageBodyMember]
      public Stream FileData;
   }
}
