/*
 * Reads dictations from a connected recorder and serves them to the sync control by 1-based index.
 * On a connect notification it takes the device, queries its capabilities and fills one list of
 * details and device file objects, built-in media first and removable media after. It then reports
 * the count to the sync control. Later calls for titles, properties, conversion and deletion all
 * index into that list, so they rely on a connect having filled it. A disconnect for the same
 * handle releases the COM device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using TalraLio.Common.Devices.Accessors;
using TalraLio.Core.Wrappers;
using TalraLio.Devices.CommonInterfaces;
using TalraLio.Interop2.SoltaRel;

namespace TalraLio.Devices.Olympus.Sync
{
    internal partial class SyncWorker : ISyncWorker, IDisposable
    {
        private const string BarcodeOptionName = "BARCODE";
        /// <summary>
        /// Priority is reported as these strings: "8" for a high-priority file and "0" otherwise.
        /// </summary>
        private const string NormalPriorityMagicNumber = "0";
        private const string HighPriorityMagicNumber = "8";

        private readonly IDeviceManagerWrapper _deviceManagerWrapper;
        private readonly IMarshal _marshal;
        private readonly IBHSyncControl _syncControl;
        private readonly IDirectoryWrapper _directoryWrapper;
        private readonly IFileAccessor _fileAccessor;
        private readonly IConversionHelper _conversionHelper;
        public static Guid IID_IOADvrCapabilities = new Guid(0xDDAD6A81, 0x3E71, 0x41A4, 0xAB, 0xD3, 8, 8, 0x73, 0xFE, 0x51, 0xD0);
        /// <summary>
        /// Each entry pairs the details handed to callers with the device file object used for
        /// conversion; position i holds dictation index i+1.
        /// </summary>
        private readonly List<ValueTuple<DeviceSyncFileDetails, OAFile>> _dictationFiles;
        private IOADvrDevice _device;

        [ExcludeFromCodeCoverage]
        internal SyncWorker(DeviceType deviceType, IBHSyncControl syncControl, string encryptionPassword) : 
            this(new DeviceManagerWrapper(deviceType, true, new MarshalWrapper()), syncControl, new ConversionHelper(syncControl, encryptionPassword), new MarshalWrapper(), new DirectoryWrapper(),new FileAccessor())
        {}

        internal SyncWorker(IDeviceManagerWrapper deviceManagerWrapper, IBHSyncControl syncControl, IConversionHelper conversionHelper, IMarshal marshal, IDirectoryWrapper directoryWrapper, IFileAccessor fileAccessor)
        {
            _deviceManagerWrapper = deviceManagerWrapper;
            _syncControl = syncControl;
            _conversionHelper = conversionHelper;
            _marshal = marshal;
            _directoryWrapper = directoryWrapper;
            _fileAccessor = fileAccessor;
            _dictationFiles = new List<ValueTuple<DeviceSyncFileDetails, OAFile>>();
        }

        private void GetFileList()
        {
            // Clearing first means each connect rebuilds the list from scratch, so indices refer
            // only to the latest scan.
            _dictationFiles.Clear();
            var dvrCaps = GetDeviceSettings<IOADvrCapabilities>(IID_IOADvrCapabilities);
            var mediaTypes = dvrCaps.Menu_General_MediaTypes_Supported;
            var supportedFolderCount = dvrCaps.Advanced_FolderPropertyList_FolderCount;

            // Built-in media is scanned before removable media, which fixes the index order the
            // host sees.
            if (DeviceHasMedia(mediaTypes, oaMediaType.OA_MEDIATYPE_BUILTIN))
            {
                GetFilesForMediaType(oaMediaType.OA_MEDIATYPE_BUILTIN, supportedFolderCount);
            }


            if (DeviceHasMedia(mediaTypes, oaMediaType.OA_MEDIATYPE_REMOVABLE))
            {
                GetFilesForMediaType(oaMediaType.OA_MEDIATYPE_REMOVABLE, supportedFolderCount);
            }
            _syncControl.NewDictationsAvailable(_dictationFiles.Count);
        }

        private bool DeviceHasMedia(oaMediaType supportedMediaTypes, oaMediaType mediaToCheck)
        {
            // A media type counts only if the capabilities flag it and its root directory exists;
            // if the device indexer yields E, the path checked is E:\ on Windows.
            return supportedMediaTypes.HasFlag(mediaToCheck) && _directoryWrapper.Exists(_device[mediaToCheck] + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar);
        }

        private void OnDeviceNotify(oaDeviceEvent deviceevent, uint hdevice)
        {
            switch (deviceevent)
            {
                case oaDeviceEvent.OA_EVENT_DEVICE_CONNECT:
                    // The device must be stored before GetFileList runs, since every query in the
                    // scan goes through _device.
                    _device = (IOADvrDevice)_deviceManagerWrapper.GetDevice(hdevice);
                    GetFileList();
                    break;
                case oaDeviceEvent.OA_EVENT_DEVICE_DISCONNECT:
                    ReleaseDevice(hdevice);
                    break;
            }
        }

        private void GetFilesForMediaType(oaMediaType mediaType, ushort supportedFolderCount)
        {
            // Scans the first supportedFolderCount values of oaDeviceFolder in the order
            // Enum.GetValues returns them; a count of 3 takes the first three folders.
            var supportedFolders = Enum.GetValues(typeof(oaDeviceFolder))
                .OfType<oaDeviceFolder>()
                .Take(supportedFolderCount)
                .ToList();

            foreach (var folder in supportedFolders)
            {
                GetFilesFromMediaFolder(mediaType, folder);
            }
        }

        private void GetFilesFromMediaFolder(oaMediaType mediaType, oaDeviceFolder folder)
        {
            var files = _device.GetFileList(mediaType, folder);
            // A folder with no list is skipped. Files are read by calling Next once per counted
            // item.
            if(files == null) return;

            for (var j = 0; j < files.Count; j++)
            {
                var fileObj = files.Next() as OAFile;

                var dictationTitle = GetDictationTitle(folder, fileObj);

                var dictationFile = new DeviceSyncFileDetails { DictationTitle = dictationTitle, Filename = fileObj.FileFullPath};
                _dictationFiles.Add(new ValueTuple<DeviceSyncFileDetails, OAFile>(dictationFile, fileObj));
            }
        }

        private string GetDictationTitle(oaDeviceFolder folder, OAFile audioFile)
        {
            // The title joins the trimmed folder name, the file name without extension and, if
            // found, the barcode. Folder "Folder A " and file "DS0001.DS2" with barcode 123 give
            // "Folder A - DS0001 - Barcode:123".
            var dictationTitle = _device.get_FolderName(folder).Trim()
                                 + " - " + Path.GetFileNameWithoutExtension(audioFile.FileName);
            var barcode = GetBarcode(audioFile);

            if (!string.IsNullOrEmpty(barcode))
            {
                dictationTitle += " - Barcode:" + barcode;
            }
            return dictationTitle;
        }

        private static string GetBarcode(IOAFile audioFile)
        {
            var barcode = string.Empty;

            var dssOptionCountFile = audioFile.DssOptionItemMaxCount;
            // Option slots are scanned in order up to the reported maximum, and slots with no name
            // are skipped. The first slot named BARCODE in any letter case supplies the id;
            // without a match the result is empty.
            for (uint optionNumber = 0; optionNumber < dssOptionCountFile; optionNumber++)
            {
                var optionItem = audioFile[optionNumber];
                if (null != optionItem.name)
                {
                    if (optionItem.name.Equals(BarcodeOptionName, StringComparison.OrdinalIgnoreCase))
                    {
                        barcode = audioFile[optionNumber].id;
                        break;
                    }
                }
            }
            return barcode;
        }

        private T GetDeviceSettings<T>(Guid resourceId)
        {
            // Asks the device for the interface identified by resourceId, then wraps the returned
            // pointer as a managed object and casts it to T.
            _device.QueryDvrFunctionInterface(ref resourceId, out var pUnk);
            return (T)_marshal.GetObjectForIUnknown(pUnk);
        }

        public void DeleteDictation(string filename)
        {
            // Lookup is by temporary file name, but the file deleted is the device-side path. When
            // nothing matches, FirstOrDefault returns a default tuple whose Item1 is null, and
            // nothing is deleted.
            var file = _dictationFiles.FirstOrDefault(x => x.Item1.TemporaryFilename.Equals(filename));
            if (file.Item1 != null)
            {
                _fileAccessor.Delete(file.Item1.Filename);
            }
        }

        public void DownloadAcknowledged()
        {
            // Removes the temporary copies of every entry marked as downloaded; the device files
            // are left in place.
            _dictationFiles.Where(x => x.Item1.IsDownloaded).ToList().ForEach((x => _fileAccessor.Delete(x.Item1.TemporaryFilename)));
        }

        public void GetDictationTitle(int dictationIndex, out string dictationTitle)
        {
            // The index must be between 1 and the list count; index 1 maps to the first list
            // entry.
            var dictationFile = _dictationFiles[dictationIndex - 1];
            dictationTitle = dictationFile.Item1.DictationTitle;
        }

        public void RetrieveDictation(int dictationIndex, out string filename, out string length)
        {
            filename = null;
            length = null;

            // Indices outside 1 to the list count, including 0, leave both outputs null.
            if (dictationIndex <= 0 || dictationIndex > _dictationFiles.Count) return;

            var dictationFile = _dictationFiles[dictationIndex - 1];
            var conversionDetails = _conversionHelper.Convert(dictationIndex, dictationFile.Item1, dictationFile.Item2);
            filename = conversionDetails.Item1;
            // The duration is formatted as hours, minutes, seconds and hundredths, so 1 minute
            // 5.25 seconds gives "00:01:05.25".
            length = conversionDetails.Item2.ToString("hh\\:mm\\:ss\\.ff");
        }

        public void GetDictationProperty(int dictationIndex, int dictationProperty, out string pDictationProperty)
        {
            pDictationProperty = null;
            // Only property 1 is answered; any other property number leaves the output null.
            if (dictationProperty == 1) // 1=Priority
            {
                var priority = NormalPriorityMagicNumber;
                if (_dictationFiles[dictationIndex - 1].Item2.DssPriority == oaDssPriorityStatus.OA_DSS_PRIORITYSTATUS_HIGH)
                {
                    priority = HighPriorityMagicNumber;
                }
                pDictationProperty = priority;
            }
        }

        private void ReleaseDevice(uint handle)
        {
            // A disconnect for a different handle, or one that arrives when no device is held, is
            // ignored.
            if (_device != null && ((IOADevice)_device).Handle == handle)
            {
                ReleaseDevice();
            }
        }

        private void ReleaseDevice()
        {
            _marshal.ReleaseComObject(_device);
            _device = null;
        }
    }
}
