/*
 * Each constant's value is its own identifier spelled out, so a policy keyed on Actions.Recall
 * compares the plain string "Recall". The list is alphabetical, and that order has no effect on
 * any lookup.
 */
namespace TalraLio.Security.Identity.Configuration
{
    /// <summary>
    /// The actions on a resource that permission policies guard, by name. PolicyBuilder keys its resource and action pairs with these.
    /// </summary>
    public static class Actions
    {
        /// <summary>
        /// Being const, these strings are copied into each assembly that uses them when that
        /// assembly is built. A changed value therefore takes effect there only after that assembly
        /// is rebuilt.
        /// </summary>
        public const string Administer = "Administer";
        public const string AdministerCompany = "AdministerCompany";
        public const string Authenticate = "Authenticate";
        public const string CancelSplit = "CancelSplit";
        public const string CommitSplit = "CommitSplit";
        public const string Copy = "Copy";
        public const string Create = "Create";
        public const string Delete = "Delete";
        public const string Edit = "Edit";
        public const string FailSplit = "FailSplit";
        public const string LegacyView = "LegacyView";
        public const string Merge = "Merge";
        public const string PrepareSplit = "PrepareSplit";
        public const string Preview = "Preview";
        public const string Process = "Process";
        public const string Recall = "Recall";
        public const string Search = "Search";
        public const string Split = "Split";
        public const string Unlock = "Unlock";
        public const string View = "View";
        public const string ViewBasic = "ViewBasic";
        public const string ViewOwn = "ViewOwn";
        public const string ViewSplitStatus = "ViewSplitStatus";
    }
}
