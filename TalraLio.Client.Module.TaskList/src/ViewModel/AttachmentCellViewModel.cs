namespace TalraLio.Client.Module.TaskList.ViewModel
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;
  using API.Model;
  using Properties;

  /// <summary>
  /// Represents the state of the attachment presence for a given task.
  /// </summary>
  [SuppressMessage( "Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Implementing IComparable via interface." )]
  public class AttachmentCellViewModel : IAttachmentCellViewModel
  {
    private const string AttachmentClipIconPath = "pack://application:,,,/TalraLio.Client.Module.TaskList;component/Resources/AttachmentClip-16x16.png";

    /// <summary>
    /// Initializes a new instance of the <see cref="AttachmentCellViewModel"/> class.
    /// </summary>
    /// <param name="task">The task.</param>
    public AttachmentCellViewModel( Task task )
    {
      // A null task is rejected here, so HasAttachment is always taken from a real task.
      if( task == null )
      {
        throw new ArgumentNullException( "task" );
      }

      HasAttachment = task.HasAttachment;
    }

    /// <summary>
    /// Gets whether the task has an attachment
    /// </summary>
    public bool HasAttachment
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the paperclip icon path if the task has an attachment.
    /// </summary>
    public string IconPath
    {
      get
      {
        // Cells without an attachment show no icon, because a null path gives the image nothing to
        // load.
        if( !this.HasAttachment )
        {
          return null;
        }

        return AttachmentCellViewModel.AttachmentClipIconPath;
      }
    }

    /// <summary>
    /// Gets the tool tip if the task has an attachment. 
    /// </summary>
    public string ToolTip
    {
      get
      {
        // Null means no tooltip appears on cells without an attachment.
        if( !this.HasAttachment )
        {
          return null;
        }

        return Resources.AttachmentCellToolTip;
      }
    }

    #region IComparable<IAttachmentCellViewModel> Members

    /// <summary>
    /// Performs comparison.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns></returns>
    public int CompareTo( IAttachmentCellViewModel other )
    {
      if( other != null )
      {
        // Orders false before true, so ascending sorts put tasks without attachments first.
        return this.HasAttachment.CompareTo( other.HasAttachment );
      }

      // Any instance sorts after null.
      return 1;
    }

    #endregion

    #region ToString Override

    /// <summary>
    /// Returns a string indicating whether the task has an attachment.
    /// </summary>
    /// <returns>string indicating yes or no</returns>
    public override string ToString()
    {
      return this.HasAttachment ? Resources.Yes : Resources.No;
    }

    #endregion

    #region Object Overrides

    /// <summary>
    /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals( object obj )
    {
      // Equality depends only on HasAttachment, so two cells from different tasks are equal
      // whenever both have or both lack an attachment; GetHashCode uses the same value to stay
      // consistent.
      IAttachmentCellViewModel fake = obj as IAttachmentCellViewModel;

      if( fake == null )
      {
        return false;
      }

      return HasAttachment.Equals( fake.HasAttachment );
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
      return this.HasAttachment.GetHashCode();
    }

    #endregion
  }
}
