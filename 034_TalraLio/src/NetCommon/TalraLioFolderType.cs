namespace TalraLio.NetCommon
{
    /// <summary>
    /// Values are explicit with no 25, and LocalFolder is set apart at 99.
    /// </summary>
    public enum TalraLioFolderType
    {
        WIP = 1,
        DeptAdmin = 2,
        CompanyWIPs = 3,
        Alerts = 4,
        Reports = 5,
        Servers = 6,
        Departments = 7,
        Department = 8,
        Users = 9,
        Usergroup = 10,
        User = 11,
        Workgroups = 12,
        Rules = 13,
        States = 14,
        Priorities = 15,
        Workflows = 16,
        Workflow = 17,
        Drafts = 18,
        Outbox = 19,
        CompletedItems = 20,
        DeletedItems = 21,
        SecretaryFolders = 22,
        SysAdmin = 23,
        PersonalDest = 24,
        SubmittedTasks = 26,
        AuthorsTasksForAuthor = 27,
        AuthorsTasksForSecretary = 28,
        LocalFolder = 99 // Not known to the server.
    }
}
