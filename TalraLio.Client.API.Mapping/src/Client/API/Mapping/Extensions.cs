/*
 * Converts the client's user search types and role flags to the REST org service's models, and
 * REST role lists back to flags. Username, email, name and full name searches map one to one,
 * while the role, catch-all and form template searches all become the REST User search, so that
 * direction cannot be reversed. Roles are a single flags value locally and an array on the REST
 * side. The two role methods test the same seven roles, so a flags-to-array-to-flags round trip
 * keeps exactly those seven bits.
 */
using TalraLio.Rest.Client.Org.Models;
using System;
using System.Linq;
using System.Collections.Generic;

namespace TalraLio.Client.API.Mapping
{
    public static class Extensions
    {
        /// <summary>
        /// Unknown or newly added search types throw rather than map silently.
        /// </summary>
        public static UserSearchType ToRestApiModel(this NetCommon.UserSearchType userSearchType)
        {
            switch (userSearchType)
            {
                case NetCommon.UserSearchType.Username:
                    return UserSearchType.Username;
                case NetCommon.UserSearchType.Email:
                    return UserSearchType.Email;
                case NetCommon.UserSearchType.Name:
                    return UserSearchType.Name;
                case NetCommon.UserSearchType.FullName:
                    return UserSearchType.FullName;
                // These five search types lose their distinction here: all of them reach the REST
                // service as a plain User search.
                case NetCommon.UserSearchType.Authors:
                case NetCommon.UserSearchType.Transcriptionists:
                case NetCommon.UserSearchType.Secretary:
                case NetCommon.UserSearchType.All:
                case NetCommon.UserSearchType.FormTemplate:
                    return UserSearchType.User;
                default:
                    // A value cast from a number that no listed member has also lands here.
                    throw new NotSupportedException($"User search type '{userSearchType}' is not supported.");
            }
        }

        /// <summary>
        /// Splits a combined role flag value into one array entry per role present. Zero gives an
        /// empty array; bits outside these seven are dropped.
        /// </summary>
        public static UserRole[] ToRestApiModel(this NetCommon.UserRole flags)
        {
            var list = new List<UserRole>();
            
            // Each role is tested on its own, so a value holding several roles yields several
            // entries, in this fixed order.
            if ((flags & NetCommon.UserRole.Users) == NetCommon.UserRole.Users)
            {
                list.Add(UserRole.Users);
            }

            if ((flags & NetCommon.UserRole.SystemAdministrator) == NetCommon.UserRole.SystemAdministrator)
            {
                list.Add(UserRole.SystemAdministrator);
            }

            if ((flags & NetCommon.UserRole.TaskViewerEditor) == NetCommon.UserRole.TaskViewerEditor)
            {
                list.Add(UserRole.TaskViewerEditor);
            }

            if ((flags & NetCommon.UserRole.UserAdministrator) == NetCommon.UserRole.UserAdministrator)
            {
                list.Add(UserRole.UserAdministrator);
            }

            if ((flags & NetCommon.UserRole.Manager) == NetCommon.UserRole.Manager)
            {
                list.Add(UserRole.Manager);
            }

            if ((flags & NetCommon.UserRole.GeneralOffice) == NetCommon.UserRole.GeneralOffice)
            {
                list.Add(UserRole.GeneralOffice);
            }

            if ((flags & NetCommon.UserRole.Clinician) == NetCommon.UserRole.Clinician)
            {
                list.Add(UserRole.Clinician);
            }

            // Example: Manager | Users gives [Users, Manager], because the order comes from the
            // tests above and not from the bits.
            return list.ToArray();
        }

        /// <summary>
        /// Inverse of ToRestApiModel: null or empty gives zero, and duplicate roles in the input
        /// make no difference because flags are OR-ed.
        /// </summary>
        public static NetCommon.UserRole ToLocalModel(this IEnumerable<UserRole> roles)
        {
            // Any and each Contains below look through the input separately, so a deferred query
            // passed in is evaluated again for each check.
            if (roles == null || !roles.Any())
            {
                return 0;
            }

            // Starts with no roles set; each role found in the input is OR-ed in.
            var result = (NetCommon.UserRole)0;

            if (roles.Contains(UserRole.Users))
            {
                result |= NetCommon.UserRole.Users;
            }

            if (roles.Contains(UserRole.SystemAdministrator))
            {
                result |= NetCommon.UserRole.SystemAdministrator;
            }

            if (roles.Contains(UserRole.TaskViewerEditor))
            {
                result |= NetCommon.UserRole.TaskViewerEditor;
            }

            if (roles.Contains(UserRole.UserAdministrator))
            {
                result |= NetCommon.UserRole.UserAdministrator;
            }

            if (roles.Contains(UserRole.Manager))
            {
                result |= NetCommon.UserRole.Manager;
            }

            if (roles.Contains(UserRole.GeneralOffice))
            {
                result |= NetCommon.UserRole.GeneralOffice;
            }
            
            if (roles.Contains(UserRole.Clinician))
            {
                result |= NetCommon.UserRole.Clinician;
            }

            // Example: [Clinician, Users, Clinician] gives Users | Clinician.
            return result;
        }
    }
}
