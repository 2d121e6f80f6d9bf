namespace TalraLio.Enums
{
    /// <summary>Kinds of folder the folder counts tell apart: a main (work in progress) folder.</summary>
    public enum FolderTypes
    {
        Main = (int)TalraLio.NetCommon.TalraLioFolderType.WIP
    }
}
