namespace TalraLio.Client.Models
{
    /// <summary>
    /// Auxiliary file kinds a task view model looks for among the task's files (compared with
    /// AuxiliaryFile.Type). Proof: the draft transcription that is proofread, so a task holding one
    /// opens in proofing mode.
    /// </summary>
    public enum AdditionalFileType
    {
        Proof = TalraLio.Core.AuxiliaryFileType.Draft
    }
}
