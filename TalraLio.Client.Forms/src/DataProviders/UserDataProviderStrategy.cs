/*
 * Base for user search strategies: it takes the user service from the session and wraps each
 * subclass's GetUsers query, so that service errors become Error events instead of exceptions.
 * Subclasses supply only the query itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Core;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.DataProviders.Interfaces;

namespace TalraLio.Client.Forms.DataProviders
{
   public abstract class UserDataProviderStrategy : UserDataProviderStrategyBase<UserSearchCondition>
   {
      protected readonly ISession Session;
      protected readonly IUserService UserService;

      public UserDataProviderStrategy(ISession session)
      {
         // A null session is rejected before any service lookup.
         Session = session ?? throw new ArgumentNullException("session");
         UserService = session.GetService<IUserService>();
      }

      /// <summary>
      /// Sealed so that every subclass shares this handling: an ApiException raises Error with its
      /// code and yields an empty sequence, while any other exception propagates.
      /// </summary>
      public sealed override IEnumerable<object> GetData(UserSearchCondition searchCondition, object filterValue)
      {
         try
         {
            return GetUsers(searchCondition, filterValue);
         }
         catch (ApiException ex)
         {
            OnError(ex.ErrorCode);
         }
         return Enumerable.Empty<User>();
      }

      protected abstract IEnumerable<User> GetUsers(
         UserSearchCondition searchCondition,
         object filterValue);
   }
}
