/*
 * Chooses which users can be picked as owner of an imported voice task, based on the current
 * user's rights. GetUsers reads three rights from the user right service, narrows the search
 * condition to match, and runs either a search over all users or an author search. A user with
 * neither on-behalf right gets an exception.
 */
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Models;
using TalraLio.NetCommon;
using System;

namespace TalraLio.Client.Forms.DataProviders
{
   public class VoiceImportBehalfOfUserDataProviderStrategy : UserDataProviderStrategy
   {
      private readonly IUserRightService _userRightService;

      public VoiceImportBehalfOfUserDataProviderStrategy(ISession session)
         : base(session)
      {
         _userRightService = Session.GetService<IUserRightService>();
      }

      protected override IEnumerable<User> GetUsers(
         UserSearchCondition searchCondition,
         object filterValue)
      {
         int TotalNumberOfInstance;
         var hasFileImportRight = _userRightService.UserHasRight(PelriRo.UserRights.FileImport);
         var hasImportOnBehalfOfRight = _userRightService.UserHasRight(PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser);
         var hasSubmitOnBehalfOfRight = _userRightService.UserHasRight(PelriRo.UserRights.SubmitOnBehalfOf);
         // The search condition is a class instance, so these assignments change the caller's
         // object: disabled users are excluded on every path that runs a query, and the id lists
         // stay set afterwards.
         searchCondition.ExcludeDisabledUsers = true;
         if(hasImportOnBehalfOfRight)
         {
            // current user doesn't requite to be in the list if doesn't have the import right
            if(hasFileImportRight==false)
            {
               searchCondition.ExcludedUserIds = new Guid[] { Session.UserId };
            }
            return UserService.GetUsers(
            searchCondition,
            UserSearchType.All,
            out TotalNumberOfInstance);
         }
         // Reached only without the import-on-behalf right; with the file import right, the
         // current user's id goes into IncludedUserIds, and filterValue becomes a null TaskType
         // when it holds anything else.
         if (hasSubmitOnBehalfOfRight)
         {
            if(hasFileImportRight)
            {
               searchCondition.IncludedUserIds = new Guid[] { Session.UserId };
            }
            return UserService.GetAuthors(
            searchCondition, 
            filterValue as TaskType?,
            out TotalNumberOfInstance);
         }
         // GetData in the base class catches only ApiException, so this exception reaches its
         // caller.
         throw new InvalidOperationException(
            string.Format("User [{0}] must have one of the Import voice task on behalf of rights", Session.UserId));
      }
   }
}
