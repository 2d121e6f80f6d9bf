/*
 * Runs DeviceSync's download sequence against a nested class that acts as both the sync factory
 * and the sync component. Initialise keeps the callback, StartDownload reports two dictations, and
 * each RequestDictation reports progress and then a ready file. The request with order 2 also
 * finishes the download. The test checks the events DeviceSync raised, a title lookup and a
 * deletion passed through to the component.
 */
using System.Collections.Generic;
using TalraLio.Client.Module.Devices.Helpers;
using TalraLio.Interop2.DeviceSync;
using Xunit;

namespace TalraLio.DevicesModule.Tests
{
    /// <summary>Job 8: portable device import through 021's DeviceSync over the device sync component.</summary>
    public class PortableDeviceImportTests
    {
        /// <summary>A portable recorder dock holding two dictations, answering as the sync component does.</summary>
        private sealed class DockedRecorder : IBHDeviceSync1, ICBHDeviceSyncFactory
        {
            private IBHDeviceSyncCallback _callback;
            public readonly List<string> Deleted = new List<string>();

            public IBHDeviceSync1 Create() => this;
            /// <summary>
            /// The callback kept here is what every later call reports through, so Initialise must
            /// run before StartDownload or RequestDictation, or those calls dereference a null
            /// callback.
            /// </summary>
            public void Initialise(string DeviceComponentGuid, string DictationPath, IBHDeviceSyncCallback pI) => _callback = pI;
            public void StartDownload() => _callback.NewDictationsAvailable(2);
            public void RequestDictation(uint Index, uint DictationOrder)
            {
                ((IBHDeviceSyncCallback2)_callback).ProgressUpdate(Index, 100, 0);
                _callback.DictationReady($"/tmp/import/DICT{Index}.dss", $"DICT{Index}.DSS", "00:00:12", Index);
                // Only the request with order 2 finishes the download. The test asks with order i
                // + 1, so for two dictations the orders are 1 and 2, and FinishDownload follows
                // the second ready file.
                if (DictationOrder == 2) _callback.FinishDownload(1);
            }
            public void GetDictationTitle(uint Index, out string pTitle) => pTitle = $"Dictation {Index}";
            public void DeleteDictation(string DeleteDictation) => Deleted.Add(DeleteDictation);
            public void Open() { }
            public void Close() { }
            public void DownloadAcknowledged() { }
            public void SetConfiguration(bool bShowProgress) { }
            public void ApplicationShutdown() { }
            public void ResetDeviceSyncOnFailure() { }
            public void GetDictationProperty(uint Index, uint Property, out string pPropertyValue) => pPropertyValue = string.Empty;
        }

        [Fact]
        public void DownloadReportsEachDictationThenFinishes()
        {
            var dock = new DockedRecorder();
            var sync = new DeviceSync(dock);
            int available = 0;
            var ready = new List<string>();
            bool? finished = null;
            sync.OnNewDictationsAvailable += (s, e) => available = e.DictationCount;
            sync.OnDictationReady += (s, e) => ready.Add($"{e.Index}:{e.OriginalFilename}:{e.Length}");
            sync.OnFinished += (s, e) => finished = e.Success;

            sync.Initialise("{device}", "/tmp/import");
            sync.StartDownload();
            // available is set by the OnNewDictationsAvailable handler while StartDownload runs,
            // here to 2, so the loop requests index 0 with order 1 and index 1 with order 2.
            for (var i = 0; i < available; i++)
            {
                sync.RequestDictation(i, i + 1);
            }
            sync.DeleteDictation("DICT0.DSS");

            Assert.Equal(2, available);
            Assert.Equal(new[] { "0:DICT0.DSS:00:00:12", "1:DICT1.DSS:00:00:12" }, ready);
            Assert.True(finished);
            Assert.Equal("Dictation 1", sync.GetDictationTitle(1));
            Assert.Equal(new[] { "DICT0.DSS" }, dock.Deleted);
        }
    }
}
