using System;
using TalraLio.Services.Common.Model.Search;
using Xunit;

namespace TalraLio.Services.Tests
{
    /// <summary>
    /// Task searches by field name: each name is a column of the task search row.
    /// </summary>
    public class SearchFieldTests
    {
        [Fact]
        public void A_search_on_the_completed_by_field_names_the_rows_completed_by_column()
        {
            var id = Guid.NewGuid().ToString();

            var search = Search<TaskSearch>.Where(TaskFields.CompletedById).IsMappedTo(id).ToString();

            Assert.StartsWith(nameof(TaskSearch.CompletedByUserId) + " ", search);
        }
    }
}
