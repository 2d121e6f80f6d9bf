/*
 * Wraps a single has-comments flag for a task grid cell. It gives an icon path and tooltip only
 * when the flag is true and shows Yes or No as text. Comparison, equality and hash code all use
 * the flag alone, so two instances with the same flag are equal and cells sort with false before
 * true.
 */
using System;
using TalraLio.Client.Module.TaskList.Properties;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class HasCommentsViewModel : BindableBase, IHasCommentsViewModel, IComparable<IHasCommentsViewModel>
    {
        private const string CommentIconPath = "pack://application:,,,/TalraLio.Client.Module.TaskList;component/Resources/Comment_16x16.png";
        public bool HasComments { get; }
        public HasCommentsViewModel(bool hasComments)
        {
            HasComments = hasComments;
        }
        public string IconPath => HasComments ? CommentIconPath : null;
        public string ToolTip => HasComments ? Resources.CommentsCellToolTip : null;
        public int CompareTo(IHasCommentsViewModel other)
        {
            return HasComments.CompareTo(other.HasComments);
        }
        public override bool Equals(object obj) =>
            obj is IHasCommentsViewModel viewModel && Equals(viewModel);
        protected bool Equals(IHasCommentsViewModel viewModel) =>
            HasComments.Equals(viewModel.HasComments);
        public override int GetHashCode() => HasComments.GetHashCode();
        public override string ToString() => HasComments ? Resources.Yes : Resources.No;
    }
}
