/*
 * Checks that the task grid toolbar's delete command follows the grid's selection. A real
 * EventAggregator carries the TaskSelectionChanged publication to the toolbar view model. The test
 * counts CanExecuteChanged raises and then asks CanExecute again.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using Xunit;

namespace TalraLio.TaskList.Tests
{
    /// <summary>
    /// Job 3: the task grid toolbar's buttons follow the grid's task selection.
    /// </summary>
    public class ToolbarTests
    {
        [Fact]
        public void A_selection_that_can_be_deleted_enables_the_toolbar_delete_command()
        {
            var events = new EventAggregator();
            var toolbar = new TaskGridToolbarViewModel(FolderTreeTests.Session().Object, new Mock<ITaskVerificationFactory>().Object,
                events, new Mock<ISplitVoiceTaskHelper>().Object);
            var changed = 0;
            toolbar.DeleteCommand.CanExecuteChanged += (s, e) => changed++;
            // With no selection published yet, delete starts disabled.
            Assert.False(toolbar.DeleteCommand.CanExecute(null));

            events.GetEvent<TaskSelectionChanged>().Publish(new TaskSelectionChangedArgs { CanDeleteTask = true });

            // One publication must raise CanExecuteChanged exactly once.
            Assert.Equal(1, changed);
            Assert.True(toolbar.DeleteCommand.CanExecute(null));
        }
    }
}
