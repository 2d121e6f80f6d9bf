using TalraLio.Client.Audio;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Core;
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public class ImportManagerV2 : IImportManagerV2
    {
        private readonly IImportFIleHelper _importFileHelper;
        private readonly IEventAggregator _eventAggregator;

        public ImportManagerV2(IImportFIleHelper importFileHelper, IEventAggregator eventAggregator)
        {
            _importFileHelper = importFileHelper ?? throw new ArgumentNullException("importFileHelper");
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException("eventAggregator");
        }

        public string SelectFileForImport()
        {
            return _importFileHelper.SelectFileForImport();
        }

        /// <summary>
        /// Returns early on the first failing step; only a conversion result can carry a selmeria path,
        /// length and confidential flag.
        /// </summary>
        public ImportAudioResult ImportAudio(string filePath)
        {
            //Validate file type is a supported audio file type..
            if (!_importFileHelper.ValidateFileType(filePath, out string fileType))
            {
                return new ImportAudioResult { ErrorCode = ErrorCode.UnsupportedAudioType };
            }

            //Copy the original file into the working directory where it will remain until confident selmeria has been created...
            if (!_importFileHelper.CopyAudioFileToWorkingDirectory(filePath, out string workingDirectoryFilePath))
            {
                return new ImportAudioResult { ErrorCode = ErrorCode.CouldntCopyFileToWorkingDirectory };
            }

            //Convert and extract summary stream...
            var result = _importFileHelper.ConvertToSelmeria(workingDirectoryFilePath, out string selmeriaFilePath, out int dictationLength, out bool confidential);

            // The result is built before cleanup so the caller gets the conversion outcome even if
            // the working copy is then deleted.
            var importAudioResult = new ImportAudioResult
            {
                ErrorCode = result,
                SelmeriaFilePath = selmeriaFilePath,
                DictationLength = dictationLength,
                Confidential = confidential
            };

            //Delete file from working directory location when it is not the resulting selmeria file...
            if (workingDirectoryFilePath != selmeriaFilePath)
            {
                _importFileHelper.DeleteWorkingDirectoryFile(workingDirectoryFilePath);
            }

            //Publish event if we import audio...
            if (result == ErrorCode.Ok)
            {
                //Inform the application we have created a dictation so it can proactivly update timesheets, etc
                _eventAggregator.GetEvent<ImportFileEvent>()
                                .Publish(new ImportFileEventArgs(dictationLength, fileType, confidential));
            }

            return importAudioResult;
        }

        public void DeleteWorkingDirectoryFile(string workingDirectoryFilePath)
        {
            _importFileHelper.DeleteWorkingDirectoryFile(workingDirectoryFilePath);
        }
    }
}
