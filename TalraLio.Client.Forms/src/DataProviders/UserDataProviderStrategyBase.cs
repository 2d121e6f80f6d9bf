/*
 * Turns User objects into UserSearchFieldOption entries and exposes an Error event that derived
 * strategies raise through OnError. GetData is left to subclasses, and ConvertRetrievedData
 * accepts their items one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Core;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.DataProviders.Interfaces;

namespace TalraLio.Client.Forms.DataProviders
{
   public abstract partial class UserDataProviderStrategyBase<T> : IDataProviderStrategy<T>
      where T : SearchCondition
   {
      public abstract IEnumerable<object> GetData(T searchCondition, object filterValue);
      /// <summary>
      /// Starts with an empty handler, so OnError can invoke it without a null check even when no
      /// one has subscribed.
      /// </summary>
      public event Action<ErrorCode> Error = c => { };

      public FormFieldOption ConvertRetrievedData(object data)
      {
         if (data == null)
            throw new ArgumentNullException("data");

         var user = data as User;
         if (user == null)
            throw new ArgumentException("Invalid data type", "data");

         // Email takes the first entry of UserEmails, or the default when there is none;
         // SearchTerm copies CurrentSearchCondition as it stands at conversion time.
         return new UserSearchFieldOption
         {
            Id = user.UserGuid,
            FirstName = user.FirstName,
            LastName = user.LastName,
            DisplayName = user.DisplayName,
            Email = user.UserEmails.FirstOrDefault(),
            Department = TrimDepartmentNameIfRequired(user),
            SearchTerm = CurrentSearchCondition,
            OfficeId = user.OfficeId
         };
      }

      public string CurrentSearchCondition { get; set; }

      protected void OnError(ErrorCode errorCode)
      {
         Error(errorCode);
      }

      private string TrimDepartmentNameIfRequired(User user)
      {
         if (string.IsNullOrEmpty(user.DepartmentName))
         {
            return string.Empty;
         }
         // A name longer than 40 characters is cut to 37 plus "...": a 45-character name becomes
         // 40 characters, while one of exactly 40 is kept as it is.
         if (user.DepartmentName.Length > 40)
         {
            return user.DepartmentName.Substring(0, 37).Insert(37, "...");
         }
         return user.DepartmentName;
      }
   }
}
