namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Values of <see cref="TaskFile.Type"/>: the server's file types (TalraLio.Services.Common.Model.FileType:
    /// Audio = 0, Auxiliary = 1).
    /// </summary>
    public static class TaskFileTypes
    {
        public const int Audio = 0;
        public const int AuxiliaryFile = 1;
    }

    /// <summary>
    /// Values of <see cref="AuxFileData.Type"/>: the server's auxiliary file types (TalraLio.Core.AuxiliaryFileType).
    /// </summary>
    public static class AuxilaryTaskFileTypes
    {
        public const int Attachment = 0;
        public const int Reference = 1;
        public const int Transcription = 2;
        public const int TranscriptionIdx = 3;
        public const int Notes = 5;
        public const int Healthcare = 6;
    }
}
