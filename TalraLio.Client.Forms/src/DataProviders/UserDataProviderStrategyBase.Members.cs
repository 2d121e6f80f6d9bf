using System;
using System.Linq;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Forms.DataProviders
{
    public abstract partial class UserDataProviderStrategyBase<T>
    {
        /// <summary>
        /// A typed user name is valid when a search for it finds a user with that display name
        /// (case ignored). Users have no parent source, so parentSourceId/parentValue are not used.
        /// </summary>
        public bool ValidateData(string value, Guid? parentSourceId, string parentValue = "")
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            var condition = (T)Activator.CreateInstance(typeof(T));
            condition.SearchTerm = value;

            return GetData(condition, null)
                .OfType<User>()
                .Any(user => string.Equals(user.DisplayName, value, StringComparison.OrdinalIgnoreCase));
        }
    }
}
