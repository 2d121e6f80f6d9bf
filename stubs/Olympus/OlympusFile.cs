// Stand-in for an audio file on an Olympus recorder (SoltaRel OAFile) and for a folder's file list
// (OAEnumDvrFile): the file's content is a file on disk that the caller provides.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2.SoltaRel
{
    [ComVisible(true)]
    public class OlympusFile : OAFile
    {
        private readonly List<OA_OPTIONITEM> _options = new List<OA_OPTIONITEM>();

        public OlympusFile(string fileFullPath, oaAudioQuality audioQuality, uint audioDurationMilliseconds)
        {
            FileFullPath = fileFullPath;
            AudioQuality = audioQuality;
            AudioDuration = audioDurationMilliseconds;
            DssPriority = oaDssPriorityStatus.OA_DSS_PRIORITYSTATUS_NORMAL;
        }

        public string FileFullPath { get; }
        public string FileName => Path.GetFileName(FileFullPath);
        public uint AudioDuration { get; }
        public oaAudioQuality AudioQuality { get; }
        public oaDssPriorityStatus DssPriority { get; set; }

        /// <summary>Adds a DSS option item (a barcode is an item named BARCODE).</summary>
        public void AddOptionItem(string name, string id)
        {
            _options.Add(new OA_OPTIONITEM { name = name, id = id });
        }

        public uint DssOptionItemMaxCount => (uint)_options.Count;

        public OA_OPTIONITEM this[uint uIndex]
        {
            get { return _options[(int)uIndex]; }
            set { _options[(int)uIndex] = value; }
        }
    }

    [ComVisible(true)]
    public class OlympusFileList : OAEnumDvrFile
    {
        private readonly List<OlympusFile> _files;
        private int _position;

        internal OlympusFileList(List<OlympusFile> files)
        {
            _files = new List<OlympusFile>(files);
        }

        public int Count => _files.Count;

        public object Next()
        {
            return _position < _files.Count ? _files[_position++] : null;
        }

        public void Reset()
        {
            _position = 0;
        }
    }
}
