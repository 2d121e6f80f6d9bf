/*
 * Download request contract: the file Guid, an optional Version and a source path all travel as
 * SOAP headers, with no body.
 */
using System;
using System.ServiceModel;

namespace TalraLio.Services.Common.Interfaces
{
   [MessageContract]
   public class FileDownloadRequest
   {
      [MessageHeader]
      public Guid FileGuid;

      [MessageHeader]
      public short? Version;

      [MessageHeader]
      public string SourceFilePath;
   }
}
