/*
 * Disposable sync worker with an Initialize step; dictations are read by index for title, property
 * and retrieval, with every result passed back through out parameters, while deletion works by
 * filename and DownloadAcknowledged takes no arguments.
 */
using TalraLio.Devices.CommonInterfaces;
using System;

namespace TalraLio.Devices.Olympus.Sync
{
    internal interface ISyncWorker: IDisposable
    {
        void Initialize();
        void DeleteDictation(string filename);
        void DownloadAcknowledged();
        void GetDictationTitle(int dictationIndex, out string dictationTitle);
        void RetrieveDictation(int dictationIndex, out string filename, out string length);
        void GetDictationProperty(int dictationIndex, int dictationProperty, out string pDictationProperty);
    }
}
