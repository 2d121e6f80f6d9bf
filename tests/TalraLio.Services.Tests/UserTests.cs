using TalraLio.Core.ActiveDirectory;
using Xunit;

namespace TalraLio.Services.Tests
{
    /// <summary>
    /// The equality operators of the directory user records.
    /// </summary>
    public class UserTests
    {
        [Fact]
        public void NullUserComparesEqualToNull()
        {
            TalraLioUser user = null;

            Assert.True(user == null);
            Assert.False(user != null);
        }
    }
}
