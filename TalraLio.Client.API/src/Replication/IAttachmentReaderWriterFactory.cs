/*
 * Wraps streams for a site's attachments: readers and reader streams can be forced unencrypted,
 * off by default, while writers take no such flag.
 */
using System.IO;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Replication
{
    public interface IAttachmentReaderWriterFactory
    {
        IAttachmentReader CreateReader(SiteData siteData, Stream inputStream, bool forceUnencrypted = false);
        Stream CreateReaderStream(SiteData siteData, Stream inputStream, bool forceUnencrypted = false);
        IAttachmentWriter CreateWriter(SiteData siteData, Stream outputStream);
    }
}
