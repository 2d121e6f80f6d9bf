/*
 * Maps a folder type to a task predicate as an expression tree, and a task state id back to a
 * local folder type.
 */
using System;
using System.Linq.Expressions;
using TalraLio.Client.API.Constants;
using TalraLio.Client.API.Data.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IFolderFilterHelper
    {
        Expression<Func<Task, bool>> GetPredicateForFolderType(TalraLioFolderType type);
        TalraLioFolderType GetLocalFolderTypeForTaskState(Guid state);
    }
}
