/*
 * Reports whether the current user holds the batch processing right and the rights to edit in
 * other folders, and offers a command that opens the batch process view in a popup. Both rights
 * properties query the session's IUserRightService on every read. LoggedInEvent and the service's
 * RightsModified event raise property-changed for both so that bindings query again. The command
 * sets the view's FolderId, then raises the popup request with a title.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
  using System;
  using System.Windows.Input;
  using API;
  using API.Services.Interfaces;
  using Common.Infrastructure.Helpers;
  using Microsoft.Practices.Prism.Commands;
  using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
  using Microsoft.Practices.Prism.Mvvm;
  using Microsoft.Practices.Prism.PubSubEvents;
  using View;
  using Common.Infrastructure.Events;
  using NetCommon;

  /// <summary>
  /// Launches the batch process view for users who hold the batch processing right.
  /// </summary>
  public class BatchLauncherViewModel : BindableBase, IBatchLauncherViewModel
  {
    #region Private Members

    /// <summary>
    /// Obtained once from the session in the constructor.
    /// </summary>
    private readonly IUserRightService _userRightService;
   
    #endregion Private Members

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="BatchLauncherViewModel" /> class.
    /// </summary>
    public BatchLauncherViewModel(ISession session, IBatchView batchView, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider)
    {
      this.BatchProcessView = batchView;
      _eventAggregator = eventAggregator;
      this._userRightService = session.GetService<IUserRightService>();

      // Delivered on the background thread option supplied by threadOptionProvider.
      _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(_ =>
      {
        //refresh userright because you might get a different session when the user signs in/out
        this.UpdateProperties();
      }, threadOptionProvider.Background);

      _userRightService.RightsModified += sender =>
      {
        this.UpdateProperties();
      };
    }
    #endregion Constructor

    
    #region Public Properties
    public bool UserHasBatchRight
    {
      get
      {
        try
        {
          // Any exception from the service makes the property false, so the UI treats the right as
          // absent.
          return _userRightService.UserHasRight(PelriRo.UserRights.EnableBatchProcess);
        }
        catch (Exception e)
        {
          return false;
        }
      }
    }

    public bool UserHasRightsToEditInOtherFolders
    {
      get
      {
        try
        {
          // Queried with the shared-folder and other-users' task edit rights together; a failure
          // also yields false.
          return _userRightService.UserHasSubsetOfRights(new[] { PelriRo.UserRights.EditItemsInSharedFolders, PelriRo.UserRights.EditOtherUsersTasks });
        }
        catch (Exception e)
        {
          return false;
        }
      }
    }
    public IBatchView BatchProcessView { get; private set; }


    private ICommand _batchProcessCommand;
    public ICommand BatchProcessCommand
    {
      get
      {
        // Created on first read and cached, so every binding gets the same command instance.
        return _batchProcessCommand ?? (_batchProcessCommand =
          new DelegateCommand<object>((folderId) => OpenBatchProcessView(folderId)));
      }
    }

    #endregion Public Properties

    #region Private Methods

    private void OpenBatchProcessView(object folderId)
    {
      // The parameter is unboxed directly, so a null or non-Guid argument throws here before any
      // popup is raised.
      BatchProcessView.FolderId = (Guid)folderId;
      // FolderId is assigned before Raise so the view already has the folder when the popup shows
      // it.
      BatchProcessPopupRequest.Raise(new Notification { Title = Properties.Resources.BatchProcessTitle });
    }

    #endregion //Private Methods

    
    #region Private Members

    private InteractionRequest<INotification> _batchProcessPopupRequest;
    private readonly IEventAggregator _eventAggregator;

    private void UpdateProperties()
    {
      // Property-changed is raised only to make bindings read the getters again, because no rights
      // value is stored here.
      OnPropertyChanged(() => UserHasBatchRight);
      OnPropertyChanged(() => UserHasRightsToEditInOtherFolders);
    }
    #endregion Private Members

    #region Public Methods

    public InteractionRequest<INotification> BatchProcessPopupRequest
    {
      // Created lazily once, so the view's interaction trigger and OpenBatchProcessView use the
      // same request object.
      get { return _batchProcessPopupRequest ?? (_batchProcessPopupRequest = new InteractionRequest<INotification>()); }
    }
    #endregion // Public Methods
  }
}
