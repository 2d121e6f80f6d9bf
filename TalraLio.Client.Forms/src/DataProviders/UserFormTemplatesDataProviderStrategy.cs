/*
 * User search strategy that asks the user service for users of the form-template search type
 * matching the condition; error handling and conversion come from the base classes.
 */
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Core;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.NetCommon;

namespace TalraLio.Client.Forms.DataProviders
{
   public class UserFormTemplatesDataProviderStrategy : UserDataProviderStrategy
   {
      public UserFormTemplatesDataProviderStrategy(ISession session)
         : base(session)
      { }

      protected override IEnumerable<User> GetUsers(
         UserSearchCondition searchCondition,
         object filterValue)
      {
         // The reported total count is discarded, and filterValue is not used.
         int TotalNumberOfInstance;
         return UserService.GetUsers(
            searchCondition, 
            UserSearchType.FormTemplate, 
            out TotalNumberOfInstance);
      }
   }
}
