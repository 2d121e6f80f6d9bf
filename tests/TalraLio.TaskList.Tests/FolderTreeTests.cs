/*
 * Builds the folder tree from real parts (FolderMap inside FolderStructure, ObservableFolderTree
 * with its view model factory, the generator and a state cache) and mocks only the session,
 * dispatcher, notification dispatcher and cursor manager. Folders enter through
 * GenerateTreeStructure or Update on FolderTree, or through AddFolder on ObservableFolderTree
 * alone, and the tests read back root order, parentage, selection, expansion, visibility and
 * counts. One TreeViewItemStateCache instance is handed to both the factory and the FolderTree,
 * and one EventAggregator to both the rights manager and the factory.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using TalraLio.NetCommon;
using Xunit;

namespace TalraLio.TaskList.Tests
{
    /// <summary>
    /// Job 3: the folder tree of the task list, built as the module builds it (structure, map, generator,
    /// view model factory, state cache), filled from the server's folders and given their counts.
    /// </summary>
    public class FolderTreeTests
    {
        /// <summary>
        /// Internal so TaskListFilterTests can reuse it. The rights service answers every right
        /// Guid with canSubscribe; DefaultValue.Mock makes each other session member with a
        /// mockable return type hand back a mock instead of null.
        /// </summary>
        internal static Mock<ISession> Session(bool canSubscribe = true)
        {
            var rights = new Mock<IUserRightService>();
            rights.Setup(r => r.UserHasRight(It.IsAny<Guid>())).Returns(canSubscribe);
            var session = new Mock<ISession> { DefaultValue = DefaultValue.Mock };
            session.Setup(s => s.GetService<IUserRightService>()).Returns(rights.Object);
            return session;
        }

        static FolderTree CreateTree(ISession session)
        {
            // The dispatcher mock runs each action at once on the calling thread, so any work the
            // tree passes to it is done before the assertions run.
            var dispatcher = new Mock<IApplicationDispatcherWrapper>();
            dispatcher.Setup(d => d.Invoke(It.IsAny<Action>())).Callback<Action>(a => a());
            var eventAggregator = new EventAggregator();
            var stateCache = new TreeViewItemStateCache();
            var factory = new TreeViewItemViewModelFactory(stateCache, new FolderRightsManager(session, eventAggregator), eventAggregator,
                session, new Mock<INotificationDispatcher>().Object, new Mock<ICursorManager>().Object);
            return new FolderTree(dispatcher.Object, new ObservableFolderTree(factory), new FolderStructure(new FolderMap()),
                new ObservableFolderTreeGenerator(), stateCache);
        }

        /// <summary>
        /// Each call makes a fresh Guid; the default parent, Guid.Empty, is what the root folders
        /// in these tests carry.
        /// </summary>
        static Folder Folder(string name, TalraLioFolderType type, Guid parent = default(Guid), int order = 0, bool visible = true) =>
            new Folder { Id = Guid.NewGuid(), Name = name, FolderType = type, ParentId = parent, Order = order, Visible = visible };

        [Fact]
        public void Counts_reach_the_folder_shown_in_the_tree()
        {
            // The folders are passed out of order (child, outbox, inbox), so the assertions show
            // roots sorted by Order and the child attached although its parent came later.
            var inbox = Folder("Inbox", TalraLioFolderType.Inbox, order: 1);
            var child = Folder("Clients", TalraLioFolderType.Personal, inbox.Id);
            var outbox = Folder("Outbox", TalraLioFolderType.Outbox, order: 2);
            var tree = CreateTree(Session().Object);

            tree.GenerateTreeStructure(new[] { child, outbox, inbox });
            // Count, Duration and HasErrors reach the folder's view model; Duration 25 comes back
            // as LengthInMilliseconds 2500, a factor of 100.
            tree.UpdateCount(new FolderCount { Count = 7, Duration = 25, HasErrors = true }, child.Id);

            var shown = tree.GetFolder(child.Id);
            Assert.Equal(7, shown.Count);
            Assert.Equal(2500L, shown.LengthInMilliseconds);
            Assert.True(shown.FolderContainsErrors);
            // The outbox got no count update and stays at 0.
            Assert.Equal(0, tree.GetFolder(outbox.Id).Count);
            // Roots in their order, the child under its parent, and the inbox selected when nothing was.
            Assert.Equal(new[] { inbox.Id, outbox.Id }, tree.ObservableTree.Select(f => f.Id).ToArray());
            Assert.Same(tree.GetFolder(inbox.Id), shown.Parent);
            // No folder was selected before generation, and the inbox is the one found selected
            // after it.
            Assert.True(tree.GetFolder(inbox.Id).IsSelected);
        }

        [Fact]
        public void Hidden_folders_are_left_out_of_the_visible_ones_and_count_updates_for_unknown_folders_change_nothing()
        {
            var inbox = Folder("Inbox", TalraLioFolderType.Inbox);
            var hidden = Folder("Old", TalraLioFolderType.Personal, visible: false);
            var tree = CreateTree(Session().Object);

            tree.GenerateTreeStructure(new[] { inbox, hidden });
            // A count for a Guid that is in no tree and a null count for a known folder must both
            // pass without error and leave the inbox at 0.
            tree.UpdateCount(new FolderCount { Count = 3 }, Guid.NewGuid());
            tree.UpdateCount(null, inbox.Id);

            // VisibleFolders leaves out the folder with Visible false, yet GetFolder still finds
            // that folder in the tree.
            Assert.Equal(new[] { inbox.Id }, tree.VisibleFolders.Select(f => f.Id).ToArray());
            Assert.Equal(0, tree.GetFolder(inbox.Id).Count);
            // A hidden folder is shown expanded so its children stay reachable.
            Assert.True(tree.GetFolder(hidden.Id).IsExpanded);
        }

        [Fact]
        public void A_root_folder_moved_under_another_leaves_the_roots()
        {
            var inbox = Folder("Inbox", TalraLioFolderType.Inbox, order: 1);
            var clients = Folder("Clients", TalraLioFolderType.Personal, order: 2);
            var tree = CreateTree(Session().Object);
            tree.GenerateTreeStructure(new[] { inbox, clients });

            // Update gets a new Folder object with the same Id; only ParentId differs, moving from
            // Guid.Empty to the inbox.
            tree.Update(new Folder { Id = clients.Id, Name = "Clients", FolderType = TalraLioFolderType.Personal, ParentId = inbox.Id, Order = 2, Visible = true });

            Assert.Equal(new[] { inbox.Id }, tree.ObservableTree.Select(f => f.Id).ToArray());
            // The moved view model is the same instance as before the update, and it is the
            // inbox's only child.
            Assert.Same(tree.GetFolder(clients.Id), Assert.Single(tree.GetFolder(inbox.Id).Children));
        }

        [Fact]
        public void A_subfolder_added_before_its_parent_is_kept_under_it()
        {
            // Uses ObservableFolderTree on its own, without FolderTree or the generator, so the
            // folders arrive exactly in AddFolder order.
            var session = Session().Object;
            var eventAggregator = new EventAggregator();
            var stateCache = new TreeViewItemStateCache();
            var tree = new ObservableFolderTree(new TreeViewItemViewModelFactory(stateCache, new FolderRightsManager(session, eventAggregator),
                eventAggregator, session, new Mock<INotificationDispatcher>().Object, new Mock<ICursorManager>().Object));
            var inbox = Folder("Inbox", TalraLioFolderType.Inbox);
            var child = Folder("Clients", TalraLioFolderType.Personal, inbox.Id);
            var grandchild = Folder("Smith", TalraLioFolderType.Personal, child.Id);

            // Deepest first: the grandchild arrives before either ancestor and the child before
            // the inbox; the assertions expect both linked once their parents come, with only the
            // inbox left at the root.
            tree.AddFolder(grandchild);
            tree.AddFolder(child);
            tree.AddFolder(inbox);

            Assert.Equal(new[] { inbox.Id }, tree.Select(f => f.Id).ToArray());
            Assert.Same(tree.FindById(inbox.Id), tree.FindById(child.Id).Parent);
            Assert.Same(tree.FindById(child.Id), tree.FindById(grandchild.Id).Parent);
        }
    }
}
