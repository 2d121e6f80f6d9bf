/*
 * User search strategy that asks the user service for secretaries matching the search condition;
 * error handling and conversion to options come from the base classes.
 */
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Core;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.NetCommon;

namespace TalraLio.Client.Forms.DataProviders
{
   public class SecretaryDataProviderStrategy : UserDataProviderStrategy
   {
      public SecretaryDataProviderStrategy(ISession session)
         : base(session)
      { }

      protected override IEnumerable<User> GetUsers(
         UserSearchCondition searchCondition,
         object filterValue)
      {
         // The total match count reported by the service is discarded, and filterValue plays no
         // part in this search.
         int TotalNumberOfInstance;
         return UserService.GetUsers(
            searchCondition, 
            UserSearchType.Secretary,
            out TotalNumberOfInstance);
      }
   }
}
