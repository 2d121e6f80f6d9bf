using System;
using System.Linq;
using System.Linq.Expressions;

namespace TalraLio.Core
{
    /// <summary>
    /// This class holds all the field names that can be used to get information from a folder.
    /// </summary>
    public class FolderColumns
    {
        ///<summary>
        ///"BH_FolderGuid"
        ///</summary>
        public static readonly string FolderGuid = "BH_FolderGuid";
        ///<summary>
        ///"BH_Foldername"
        ///</summary>
        public static readonly string FolderName = "BH_Foldername";
        ///<summary>
        ///"BH_FolderIsUser"
        ///</summary>
        public static readonly string FolderIsUser = "BH_FolderIsUser";
        ///<summary>
        ///"BH_Count"
        ///</summary>
        public static readonly string Count = "BH_Count";
    }
    /// <summary>
    /// This class holds all the field names that can be used to get information from a task.
    /// </summary>
    public class TaskColumns
    {
        ///<summary>
        ///"BH_Author"
        ///</summary>
        public static readonly string Author = "BH_Author";
        ///<summary>
        ///"BH_AuthorName"
        ///</summary>
        public static readonly string AuthorName = "BH_AuthorName";
        ///<summary>
        ///"BH_ClientSide"
        ///</summary>
        public static readonly string ClientSide = "BH_ClientSide";
        ///<summary>
        ///"BH_CompletionDate"
        ///</summary>
        public static readonly string CompletionDate = "BH_CompletionDate";
        ///<summary>
        ///"BH_ConfidentialSend"
        ///</summary>
        public static readonly string ConfidentialSend = "BH_ConfidentialSend";
        ///<summary>
        ///"BH_ConfidentialTitle"
        ///</summary>
        public static readonly string ConfidentialTitle = "BH_ConfidentialTitle";
        ///<summary>
        ///"BH_CreationDate"
        ///</summary>
        public static readonly string CreationDate = "BH_CreationDate";
        ///<summary>
        ///"BH_FileRequired"
        ///</summary>
        public static readonly string FileRequired = "BH_FileRequired";
        ///<summary>
        ///"BH_FolderGuid"
        ///</summary>
        public static readonly string FolderGuid = "BH_FolderGuid";
        ///<summary>
        ///"BH_Cost"
        ///</summary>
        public static readonly string Cost = "BH_Cost";
        ///<summary>
        ///"BH_LockUser"
        ///</summary>
        public static readonly string LockUser = "BH_LockUser";
        ///<summary>
        ///"BH_LockUserGuid"
        ///</summary>
        public static readonly string LockUserGuid = "BH_LockUserGuid";
        ///<summary>
        ///"BH_Position"
        ///</summary>
        public static readonly string Position = "BH_Position";
        ///<summary>
        ///"BH_PriorityColour"
        ///</summary>
        public static readonly string PriorityColour = "BH_PriorityColour";
        ///<summary>
        ///"BH_PriorityEscalate"
        ///</summary>
        public static readonly string PriorityEscalate = "BH_PriorityEscalate";
        ///<summary>
        ///"BH_PriorityGuid"
        ///</summary>
        public static readonly string PriorityGuid = "BH_PriorityGuid";
        ///<summary>
        ///"BH_PriorityName"
        ///</summary>
        public static readonly string PriorityName = "BH_PriorityName";
        ///<summary>
        ///"BH_RequiredBy"
        ///</summary>
        public static readonly string RequiredBy = "BH_RequiredBy";
        ///<summary>
        ///"BH_SourceTimezone"
        ///</summary>
        public static readonly string SourceTimezone = "BH_SourceTimezone";
        ///<summary>
        ///"BH_StateGuid"
        ///</summary>
        public static readonly string StateGuid = "BH_StateGuid";
        ///<summary>
        ///"BH_StateName"
        ///</summary>
        public static readonly string StateName = "BH_StateName";
        ///<summary>
        ///"BH_StepGuid"
        ///</summary>
        public static readonly string StepGuid = "BH_StepGuid";
        ///<summary>
        ///"BH_StepName"
        ///</summary>
        public static readonly string StepName = "BH_StepName";
        ///<summary>
        ///"BH_TaskGuid"
        ///</summary>
        public static readonly string TaskGuid = "BH_TaskGuid";
        ///<summary>
        ///"BH_Title"
        ///</summary>
        public static readonly string Title = "BH_Title";
        ///<summary>
        ///"BH_WorkflowGuid"
        ///</summary>
        public static readonly string WorkflowGuid = "BH_WorkflowGuid";
        ///<summary>
        ///"BH_WorkflowName"
        ///</summary>
        public static readonly string WorkflowName = "BH_WorkflowName";
        ///<summary>
        ///"BH_SessionId"
        ///</summary>
        public static readonly string SessionId = "BH_SessionId";
        ///<summary>
        ///"BH_ItemId"
        ///</summary>
        public static readonly string ItemId = "BH_ItemId";
        ///<summary>
        ///"BH_WorkType"
        ///</summary>
        public static readonly string WorkType = "BH_WorkType";
        ///<summary>
        ///"BH_Location"
        ///</summary>
        public static readonly string LocationGuid = "BH_Location";
    }
    /// <summary>
    /// This class holds all the field names that can be used to get information from a workflow.
    /// </summary>
    public class WorkflowColumns
    {
        ///<summary>
        ///"BH_WorkflowGuid"
        ///</summary>
        public static readonly string Guid = "BH_WorkflowGuid";
        ///<summary>
        ///"BH_WorkflowName"
        ///</summary>
        public static readonly string Name = "BH_WorkflowName";
        ///<summary>
        ///"BH_ButtonText"
        ///</summary>
        public static readonly string Caption = "BH_ButtonText";
        ///<summary>
        ///"BH_WorkflowDesc"
        ///</summary>
        public static readonly string Description = "BH_WorkflowDesc";
        ///<summary>
        ///"BH_SortOrder"
        ///</summary>
        public static readonly string SortOrder = "BH_SortOrder";
        ///<summary>
        ///"BH_IconGuid"
        ///</summary>
        public static readonly string IconGuid = "BH_IconGuid";
    }
}
