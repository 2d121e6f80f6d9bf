namespace TalraLio.Client.API.Common.Constants
{
    /// <summary>
    /// The values are fixed explicitly, so stored numbers keep their meaning if members are
    /// reordered.
    /// </summary>
    public enum TalraLioApplication
    {
        Hub = 1,
        CapMan = 2,
        Now = 3,
        NowDesigner = 4,
        SystemAdministration = 5,
        // 018 TaskWorker: the translation application keeps created tasks out of the local folder.
        Translation = 6,
        // 043 FileValidator: chooses the title of its notices by it.
        Recorder = 7,
        // 066 PostTaskHandler: tasks created from the ePad application take the ePad dictation source.
        ePad = 8,
        // 006 AddInManager: the main client (hub) application, whose notifications take the client's title.
        Pentana = Hub,
        // 010 LoginWorker/LoginViewModel: the other client applications that sign in through OpenID Connect.
        TaskManager = 9,
        FormsDesigner = 10,
        ServerConfiguration = 11,
        ExcelAddIn = 12,
        CommSc80 = 13
    }
}
