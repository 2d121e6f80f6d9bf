/*
 * Turns HTML transcription text into an RTF task file. The text is converted to RTF, encoded into
 * bytes, stored locally through IFileService and wrapped in a TaskFile. The security and logger
 * services are resolved once in the constructor; the file service is resolved on every call. Any
 * failure is logged and surfaced as an ApiException with InvalidFileFormat.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Module.Tasks.Converters;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Helpers
{
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Legacy code.")]
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Legacy code.")]
    internal class TranscriptionHelper : ITranscriptionHelper
    {
        private readonly ISession _session;
        private readonly ISecurityService _securityService;
        private readonly ILoggerService _loggerService;
        private readonly ITranscriptionDocumentConverter _transcriptionDocumentConverter;

        public TranscriptionHelper(
            ISession session,
            ITranscriptionDocumentConverter transcriptionDocumentConverter)
        {
            // Both dependencies are required; a null throws before the services are resolved.
            _session = session ?? throw new ArgumentNullException(nameof(session)); ;
            _transcriptionDocumentConverter = transcriptionDocumentConverter ?? throw new ArgumentNullException(nameof(transcriptionDocumentConverter)); ;

            _securityService = _session.GetService<ISecurityService>();
            _loggerService = _session.GetService<ILoggerService>();
        }

        public async System.Threading.Tasks.Task<TaskFile> CreateTranscriptionFile(string html)
        {
            try
            {
                var siteData = _securityService.GetSiteData();

                // Convert the html to rtf format.
                var rtf = _transcriptionDocumentConverter.ConvertToRtf(html);

                // Move the trancstiption rtf to the correct location.
                var fileService = _session.GetService<IFileService>();
                // The same Guid appears in the stored file name and as the TaskFile Id, which ties
                // the two together.
                var fileId = Guid.NewGuid();
                // The stored name has no extension, for example
                // "Transcription_<guid>_<timestamp>"; ".rtf" is added only to the AuxiliaryFile
                // Name.
                var fileName = $"Transcription_{fileId}_{DateTime.UtcNow:yyyyMMdd_HHmmss}";
                var filePath = string.Empty;
                // Encoding.Default depends on the runtime and the machine, so the stored bytes can
                // differ for characters outside ASCII.
                using (var stream = new MemoryStream(Encoding.Default.GetBytes(rtf)))
                {
                    // A fresh Progress and a default token mean no progress is observed and the
                    // copy cannot be cancelled.
                    filePath = await fileService.CopyFileLocalAsync(stream, fileName, siteData, new System.Progress<int>(), new System.Threading.CancellationToken());
                }

                return CreateTranscriptionTaskFile(fileId, fileName, filePath);
            }
            catch (Exception exception)
            {
                _loggerService.Error(exception, "Failed to create transcription file");
                throw new ApiException(ErrorCode.InvalidFileFormat);
            }
        }

        private TaskFile CreateTranscriptionTaskFile(Guid fileId, string fileName, string filePath)
        {
            // ClientCreatedAt takes local time while CreatedAt takes UTC, so the two timestamps
            // differ by the local offset.
            return new TaskFile()
            {
                Id = fileId,
                Type = 1,
                FilePath = filePath,
                Version = 1,
                Action = 1,
                OwnerId = _session.UserId,
                SourceId = Guid.Empty,
                Order = 0,
                MessageId = null,

                AuxiliaryFile = new AuxiliaryFile()
                {
                    Type = (byte)AuxiliaryFileType.Draft,
                    Name = fileName + ".rtf",
                    Description = string.Empty,
                    Imported = false,
                    Printed = false,
                    ClientCreatedAt = DateTime.Now,
                    CreatedAt = DateTime.UtcNow,
                    AuxSubType = (byte)AuxiliaryFileSubType.RichEditDocument,
                }
            };
        }
    }
}
