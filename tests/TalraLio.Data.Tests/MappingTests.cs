using System;
using TalraLio.Client.API.Mapping;
using TalraLio.Rest.Client.Org.Models;
using Xunit;
using DataModel = TalraLio.Client.API.Data.Model;

namespace TalraLio.Data.Tests
{
    public class MappingTests
    {
        /// <summary>
        /// A user record from the Org REST API becomes the cached user through the project's type mapper: its role
        /// array collapses into the role flags and a clinician-only user is a Clinical site user.
        /// </summary>
        [Fact]
        public void TypeMapperMapsServerUserToCachedUser()
        {
            var response = new UserResponse
            {
                Id = Guid.NewGuid(),
                DisplayName = "Dr Jane Doe",
                Roles = new[] { UserRole.Users, UserRole.Clinician },
                Emails = new[] { new UserEmailReference { Address = "jane@example.org" } },
                Flags = new UserFlags { IsClinicianOnly = true },
            };

            var user = TypeMapper.Instance.Map<UserResponse, DataModel.User>(response);

            Assert.Equal("Dr Jane Doe", user.DisplayName);
            Assert.Equal(TalraLio.NetCommon.UserRole.Users | TalraLio.NetCommon.UserRole.Clinician, user.Roles);
            Assert.Equal((int)DataModel.Staff.UserSiteType.Clinical, user.UserSiteType);
            Assert.Equal(new[] { "jane@example.org" }, user.UserEmails);
        }

        /// <summary>
        /// A server task created at 10:00 UTC by a client two hours ahead keeps its instant and shows the source offset.
        /// </summary>
        [Fact]
        public void TypeMapperKeepsTheCreatedInstantOfAServerTaskInItsSourceTimezone()
        {
            var source = new TalraLio.Services.Common.Model.v2.Task
            {
                Created = new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc),
                SourceTimezone = 120,
            };

            var task = TypeMapper.Instance.Map<TalraLio.Services.Common.Model.v2.Task, TalraLio.Client.API.Model.Task>(source);

            Assert.Equal(new DateTimeOffset(2026, 3, 2, 12, 0, 0, TimeSpan.FromHours(2)), task.Created);
            Assert.Equal(TimeSpan.FromHours(2), task.Created.Offset);
        }
    }
}
