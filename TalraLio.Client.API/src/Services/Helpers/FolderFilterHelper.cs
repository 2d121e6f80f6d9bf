/*
 * Maps folder types to task-state filters, and task states back to local folder types. The filters
 * are expression trees, not delegates, so callers such as TaskSetProvider can pass them to Where
 * and have the query provider translate them. The two methods agree on the draft, sent, complete
 * and deleted groups, so a task's state determines which local folder it appears in.
 */
using System;
using TalraLio.Client.API.Data.Model;
using TalraLio.NetCommon;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Services.Helpers
{
    internal class FolderFilterHelper : IFolderFilterHelper
    {
        public Expression<Func<Task, bool>> GetPredicateForFolderType(TalraLioFolderType type)
        {
            Expression<Func<Task, bool>> folderTaskPredicate = null;

            switch (type)
            {
                case TalraLioFolderType.LocalDrafts:
                    folderTaskPredicate = x => x.State == PelriRo.DictationState.Draft;
                    break;
                case TalraLioFolderType.LocalSent:
                    folderTaskPredicate = x => x.State == PelriRo.DictationState.Sent || x.State == PelriRo.DictationState.Send;
                    break;
                case TalraLioFolderType.Incomplete:
                    folderTaskPredicate = x => x.State != PelriRo.DictationState.Send
                        && x.State != PelriRo.DictationState.Sent
                        && x.State != PelriRo.DictationState.Draft
                        && x.State != PelriRo.DictationState.Deleted;
                    break;
                case TalraLioFolderType.Complete:
                    folderTaskPredicate = x => x.State == PelriRo.DictationState.Complete;
                    break;
                case TalraLioFolderType.LocalDeleted:
                    folderTaskPredicate = x => x.State == PelriRo.DictationState.Deleted;
                    break;
                case TalraLioFolderType.SecretaryIncomplete:
                    // SecretaryIncomplete drops only Complete tasks, so draft, sent and deleted
                    // states still pass here; TaskSetProvider removes deleted ones with its own
                    // filter.
                    folderTaskPredicate = x => x.State != PelriRo.DictationState.Complete;
                    break;
                default:
                    // Any other folder type, including NULL, gets a filter that keeps every task,
                    // so folder membership alone decides what is shown.
                    folderTaskPredicate = x => true;
                    break;
            }

            return folderTaskPredicate;
        }

        public TalraLioFolderType GetLocalFolderTypeForTaskState(Guid state)
        {
            var localFolderType = TalraLioFolderType.NULL;

            // An empty Guid counts as Draft, so a task with no state yet is placed in LocalDrafts.
            if (state == PelriRo.DictationState.Draft || state == Guid.Empty)
            {
                localFolderType = TalraLioFolderType.LocalDrafts;
            }
            else if (state == PelriRo.DictationState.Sent || state == PelriRo.DictationState.Send)
            {
                localFolderType = TalraLioFolderType.LocalSent;
            }
            else if (state == PelriRo.DictationState.Complete)
            {
                localFolderType = TalraLioFolderType.Complete;
            }
            else if (state == PelriRo.DictationState.Deleted)
            {
                localFolderType = TalraLioFolderType.LocalDeleted;
            }
            else if (state != PelriRo.DictationState.Send
                && state != PelriRo.DictationState.Sent
                && state != PelriRo.DictationState.Draft
                && state != PelriRo.DictationState.Deleted
                && state != PelriRo.DictationState.Complete)
            {
                localFolderType = TalraLioFolderType.Incomplete;
            }

            return localFolderType;
        }
    }
}
