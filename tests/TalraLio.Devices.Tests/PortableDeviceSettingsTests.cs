/*
 * Tests PortableDeviceSettingsService, which stores device import settings in the registry through
 * RegistryAccessor and protects the password with a DataProtectorFactory. One service instance
 * writes a full configuration and a second one reads it back, so every value must come back from
 * the registry. The stored password bytes are then checked for the plain text. A second test
 * writes AutoSubmit 7 and expects the import type to read as Prompt.
 */
using System;
using System.Text;
using Microsoft.Win32;
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.Configuration.Encryption;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;
using Xunit;

namespace TalraLio.Devices.Tests
{
    public class PortableDeviceSettingsTests
    {
        private static PortableDeviceSettingsService CreateService()
        {
            // Builds a new service on each call. Separate instances share nothing but the
            // registry.
            return new PortableDeviceSettingsService(new RegistryAccessor(), new DataProtectorFactory(), TalraLio.Client.Logging.Logger.Log);
        }

        [Fact]
        public void SettingsWrittenAreReadBackWithThePasswordStoredEncrypted()
        {
            var deviceId = Guid.NewGuid();
            var written = new PortableDeviceConfiguration
            {
                SelectedDeviceId = deviceId,
                AutoDelete = false,
                ImportType = PortableDeviceImportType.DefaultDestination,
                Password = "dvr-secret",
                FolderWatchDirectory = "/tmp/watch",
                FolderWatchSearchSubfolders = true
            };

            CreateService().UpdateSettings(written);
            var read = CreateService().RetrieveSettings();

            Assert.Equal(deviceId, read.SelectedDeviceId);
            Assert.False(read.AutoDelete);
            Assert.Equal(PortableDeviceImportType.DefaultDestination, read.ImportType);
            Assert.Equal("dvr-secret", read.Password);
            Assert.Equal("/tmp/watch", read.FolderWatchDirectory);
            Assert.True(read.FolderWatchSearchSubfolders);
            // The folder watch entry is always offered, whatever the machine's device list holds.
            Assert.Contains(read.PortableDevices, d => d.Name == "FolderWatch");

            // Reads the raw bytes of value "4" under the enc2 key, where the protected password is
            // stored.
            byte[] stored = new RegistryAccessor().ReadBinary(Registry.CurrentUser, @"SOFTWARE\TalraLio\TotalSpeech\enc2", "4");
            Assert.NotNull(stored);
            // Decodes the bytes as UTF-16 (Encoding.Unicode) and checks that "dvr-secret" does not
            // appear in the text.
            Assert.DoesNotContain("dvr-secret", Encoding.Unicode.GetString(stored));
        }

        [Fact]
        public void AnUndefinedImportTypeInTheRegistryReadsAsPrompt()
        {
            // The test reads AutoSubmit as the import type. Per the test name, 7 is not a defined
            // PortableDeviceImportType.
            new RegistryAccessor().WriteDword(Registry.CurrentUser, @"SOFTWARE\TalraLio\TotalSpeech", "AutoSubmit", 7);

            Assert.Equal(PortableDeviceImportType.Prompt, CreateService().RetrieveSettings().ImportType);
        }
    }
}
