/*
 * Reads and writes the portable device and folder watch settings as registry values, mostly under
 * the current user's TotalSpeechKeyPath key; the device list itself comes from the local machine.
 * RetrieveSettings calls one getter per setting and UpdateSettings calls one setter per setting.
 * Each getter and setter catches and logs its own exceptions, so a failing value yields its
 * default or stays unsaved while the rest still go through. The password is kept as
 * DPAPI-protected binary data, and the returned device list always includes a folder watch entry.
 */
using TalraLio.Client.Logging;
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.Configuration.Encryption;
using TalraLio.Devices.Configuration.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace TalraLio.Devices.Configuration.Services
{
    public class PortableDeviceSettingsService : IPortableDeviceSettingsService
    {
        private readonly IRegistryAccessor _registryAccessor;
        private readonly IDataProtector _dataProtector;
        private readonly ILogger _logger;

        /// <summary>
        /// Current-user key holding the selected device, auto delete, import type and folder watch
        /// values.
        /// </summary>
        private const string TotalSpeechKeyPath = @"SOFTWARE\TalraLio\TotalSpeech";
        /// <summary>
        /// Local-machine key whose value names are device names and whose values are their GUID
        /// strings.
        /// </summary>
        private const string DeviceSyncDevicesKeyPath = @"SOFTWARE\TalraLio\DeviceSync\Devices";
        /// <summary>
        /// Local-machine key whose DWORD values, named by each device's GUID string, mark
        /// encryption support when non-zero.
        /// </summary>
        private const string EncryptionKeyPath = @"SOFTWARE\TalraLio\DeviceSync\Devices\SupportsEncryption";

        private const string SelectedDeviceKeyName = "RemoteDevice";
        private const string AutoDeleteKeyName = "AutoDelete";
        private const string ImportTypeKeyName = "AutoSubmit";
        /// <summary>
        /// The password lives in its own current-user key, as a binary value named by PasswordKey.
        /// </summary>
        private const string PasswordKeyPath = @"SOFTWARE\TalraLio\TotalSpeech\enc2";
        private const string PasswordKey = "4";
        private const string FolderWatchKeyName = "FolderWatchDirectory";
        private const string FolderWatchSubDirKeyName = "FolderWatchSearchSubfolders";

        /// <summary>
        /// Fixed id of the folder watch entry that GetPortableDevices appends when the registry
        /// list lacks it.
        /// </summary>
        private readonly Guid _folderWatchGuid = new Guid("A2B17047-EB73-4016-9BEC-A287E13CDFF8");

        public PortableDeviceSettingsService(IRegistryAccessor registryAccessor, IDataProtectorFactory dataProtectorFactory, ILogger logger)
        {
            _logger = logger;
            _registryAccessor = registryAccessor;
            // Created once for the current-user DPAPI scope. Data protected in that scope is tied
            // to the current Windows user, and both password methods go through this instance.
            _dataProtector = dataProtectorFactory.CreateDPAPI(DataProtectionScope.CurrentUser, null);
        }

        /// <summary>
        /// Settings are read independently, so a failure on one leaves its default while the others
        /// still load.
        /// </summary>
        public IPortableDeviceConfiguration RetrieveSettings()
        {
            return new PortableDeviceConfiguration
            {
                PortableDevices = GetPortableDevices(),
                SelectedDeviceId = GetSelectedDevice(),
                AutoDelete = GetAutoDelete(),
                ImportType = GetImportType(),
                Password = GetEncryptionPassword(),
                FolderWatchDirectory = GetFolderWatchDirectory(),
                FolderWatchSearchSubfolders = GetFolderWatchSearchSubfolders()
            };
        }

        /// <summary>
        /// Setters run independently and swallow their own errors, so apart from the log the caller
        /// gets no sign of a partial save. PortableDevices is not written back.
        /// </summary>
        public void UpdateSettings(IPortableDeviceConfiguration configuration)
        {
            SetSelectedDevice(configuration.SelectedDeviceId);
            SetAutoDelete(configuration.AutoDelete);
            SetImportType(configuration.ImportType);
            SetEncryptionPassword(configuration.Password);
            SetFolderWatchDirectory(configuration.FolderWatchDirectory);
            SetFolderWatchSearchSubfolders(configuration.FolderWatchSearchSubfolders);
        }

        private List<IPortableDevice> GetPortableDevices()
        {
            List<IPortableDevice> portableDevices = new List<IPortableDevice>();
            try
            {
                // Each value under the devices key is one device. A null result from the accessor
                // skips the loop, leaving only the folder watch entry.
                var valueNames = _registryAccessor.GetValueNames(Registry.LocalMachine, DeviceSyncDevicesKeyPath);
                if (valueNames != null)
                {
                    foreach (var valueName in valueNames)
                    {
                        var guidString = _registryAccessor.Read(Registry.LocalMachine, DeviceSyncDevicesKeyPath, valueName);
                        // A GUID string that fails to parse leaves Guid.Empty, so the next check
                        // skips that entry, just as it skips a stored empty GUID.
                        Guid.TryParse(guidString, out Guid guid);
                        if (guid != Guid.Empty)
                        {
                            // SupportsEncryption is looked up using the raw registry string as the
                            // value name, with 0 (false) passed as the default.
                            portableDevices.Add(new PortableDevice
                            {
                                Id = guid,
                                Name = valueName,
                                SupportsEncryption = _registryAccessor.ReadDword(Registry.LocalMachine, EncryptionKeyPath, guidString, 0) != 0
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Devices added before the exception are kept, and the folder watch entry is still
                // appended below.
                _logger.Error(ex, "Exception thrown when accessing portable devices list from registry, default value returned instead.");
            }

            // This sits outside the try block so the entry is added even when the registry read
            // fails.
            AddFolderWatch(portableDevices);

            return portableDevices;
        }

        private void AddFolderWatch(List<IPortableDevice> portableDevices)
        {
            // The check prevents a duplicate when the registry already lists the folder watch
            // GUID.
            if (!portableDevices.Exists(x => x.Id == _folderWatchGuid))
            {
                portableDevices.Add(new PortableDevice
                {
                    Id = _folderWatchGuid,
                    Name = "FolderWatch",
                    SupportsEncryption = false
                });
            }
        }

        private Guid GetSelectedDevice()
        {
            // Guid.Empty is returned when the stored string is null or unparsable, or when the
            // read throws.
            Guid portableDevice = Guid.Empty;
            try
            {
                var guidString = _registryAccessor.Read(Registry.CurrentUser, TotalSpeechKeyPath, SelectedDeviceKeyName);
                Guid.TryParse(guidString, out portableDevice);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when accessing selected portable device from registry, default value returned instead.");
            }
            return portableDevice;
        }

        private void SetSelectedDevice(Guid deviceId)
        {
            try
            {
                // Format "B" writes the GUID as lowercase hex groups with hyphens inside braces.
                _registryAccessor.Write(Registry.CurrentUser, TotalSpeechKeyPath, SelectedDeviceKeyName, deviceId.ToString("B"));
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when saving selected portable device to registry.");
            }
        }

        private bool GetAutoDelete()
        {
            // Defaults to on (1). This value is both the registry default and the result if the
            // read throws.
            var autoDelete = 1;
            try
            {
                autoDelete = _registryAccessor.ReadDword(Registry.CurrentUser, TotalSpeechKeyPath, AutoDeleteKeyName, autoDelete);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when accessing auto delete for portable device from registry, default value returned instead.");
            }

            // Any non-zero DWORD counts as true.
            return autoDelete != 0;
        }

        private void SetAutoDelete(bool autoDelete)
        {
            try
            {
                _registryAccessor.WriteDword(Registry.CurrentUser, TotalSpeechKeyPath, AutoDeleteKeyName, autoDelete ? 1 : 0);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when saving auto delete for portable device to registry.");
            }
        }

        private PortableDeviceImportType GetImportType()
        {
            // Prompt is the result when the stored number is not a defined member or the read
            // throws. The read passes 2 as its default, which is kept only if 2 is a defined
            // member.
            PortableDeviceImportType importType = PortableDeviceImportType.Prompt;
            try
            {
                int dwordValue = _registryAccessor.ReadDword(Registry.CurrentUser, TotalSpeechKeyPath, ImportTypeKeyName, 2);
                // IsEnumDefined guards the cast, so a stored number that matches no member leaves
                // Prompt.
                if (typeof(PortableDeviceImportType).IsEnumDefined(dwordValue))
                {
                    importType = (PortableDeviceImportType)dwordValue;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when accessing import type for portable device from registry, default value returned instead.");
            }
            return importType;
        }

        private void SetImportType(PortableDeviceImportType importType)
        {
            try
            {
                // The enum is stored as its underlying integer, the same number GetImportType
                // checks when reading.
                _registryAccessor.WriteDword(Registry.CurrentUser, TotalSpeechKeyPath, ImportTypeKeyName, (int)importType);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when saving import type for portable device to registry.");
            }
        }

        private string GetEncryptionPassword()
        {
            // The empty string is returned when nothing is stored, the stored bytes are empty, or
            // reading or decryption throws.
            string password = "";
            try
            {
                byte[] encryptedPassword = _registryAccessor.ReadBinary(Registry.CurrentUser, PasswordKeyPath, PasswordKey);
                if (encryptedPassword != null && encryptedPassword.Length > 0)
                {
                    byte[] unencryptedData = _dataProtector.Decrypt(encryptedPassword);
                    // The decrypted bytes are decoded as UTF-16, matching how
                    // SetEncryptionPassword encodes them.
                    password = Encoding.Unicode.GetString(unencryptedData);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when accessing password for portable device from registry, default value returned instead.");
            }
            return password.TrimEnd('\0'); // Must trim the 'null' WCHAR otherwise authentication check will fail
        }

        private void SetEncryptionPassword(string password)
        {
            try
            {
                // A null password leaves the stored value untouched, while an empty string is
                // saved as an encrypted lone terminator.
                if (password != null)
                {
                    byte[] unencryptedData = Encoding.Unicode.GetBytes(password + '\0'); // Must add '\0' to end of string for compatibility with original C++ implementation
                    // For example, "abc" becomes 8 bytes (four UTF-16 code units including the
                    // terminator) before it is protected.
                    byte[] encryptedData = _dataProtector.Encrypt(unencryptedData);
                    _registryAccessor.WriteBinary(Registry.CurrentUser, PasswordKeyPath, PasswordKey, encryptedData);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when saving password for portable device to registry.");
            }
        }

        private string GetFolderWatchDirectory()
        {
            // The empty string is the fallback only when the read throws. Otherwise the accessor's
            // result is returned as is.
            string folderWatchDirectory = string.Empty;
            try
            {
                folderWatchDirectory = _registryAccessor.Read(Registry.CurrentUser, TotalSpeechKeyPath, FolderWatchKeyName);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when accessing folder watch directory from registry, default value returned instead.");
            }
            return folderWatchDirectory;
        }

        private void SetFolderWatchDirectory(string directory)
        {
            try
            {
                // Null leaves the stored directory untouched, while an empty string is written as
                // an empty value.
                if (directory != null)
                {
                    _registryAccessor.Write(Registry.CurrentUser, TotalSpeechKeyPath, FolderWatchKeyName, directory);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when saving folder watch directory to registry.");
            }
        }

        private bool GetFolderWatchSearchSubfolders()
        {
            // Defaults to off (0), both as the registry default and when the read throws. Any
            // non-zero value means subfolders are searched.
            int searchSubfolders = 0;
            try
            {
                searchSubfolders = _registryAccessor.ReadDword(Registry.CurrentUser, TotalSpeechKeyPath, FolderWatchSubDirKeyName, 0);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when accessing folder watch search sub-directory key from registry, default value returned instead.");
            }
            return searchSubfolders != 0;
        }

        private void SetFolderWatchSearchSubfolders(bool searchSubfolders)
        {
            try
            {
                _registryAccessor.WriteDword(Registry.CurrentUser, TotalSpeechKeyPath, FolderWatchSubDirKeyName, searchSubfolders ? 1 : 0);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception thrown when saving folder watch search sub-directory key to registry.");
            }
        }
    }
}
