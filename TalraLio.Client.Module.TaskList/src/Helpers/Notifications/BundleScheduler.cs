/*
 * Gates one timer behind three startup conditions: the recorder has been initialised, and an
 * incremental update has both started and completed. The timer callback is supplied once through
 * ScheduleAction. ResetTimer arms the timer for a single run only when all three flags are set,
 * and StopTimer disarms it. Update, session-state and recorder events set the flags or retry
 * ResetTimer, so whichever event completes the set arms the timer. After that the update and
 * session handlers are detached, and the flags stay set.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Threading;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
  public class BundleScheduler : IBundleScheduler
  {
    private readonly ISession _session;
    private readonly IThreadTimerWrapperFactory _threadTimerWrapperFactory;
    private IThreadTimerWrapper _timer;
    /// <summary>
    /// Used as the due time in milliseconds; with period Timeout.Infinite the timer fires once per
    /// arming.
    /// </summary>
    private const int BundlingTime = 5000;
    private bool _syncStarted;
    private bool _syncCompleted;
    private bool _recorderInitialised;
    /// <summary>
    /// Kept so OnRecorderInitialized can tell whether ReadyForWork was already reached.
    /// </summary>
    private State _sessionState;
    private IUpdateInformationService _updateInformationService;

    public BundleScheduler(ISession session, IThreadTimerWrapperFactory threadTimerWrapperFactory, IEventAggregator eventAggregator,
      IThreadOptionProvider threadOptionProvider)
    {

      _session = session;
      _threadTimerWrapperFactory = threadTimerWrapperFactory;
      _updateInformationService = session.GetService<IUpdateInformationService>();
      _updateInformationService.UpdateStarted += UpdateInformationServiceOnUpdateStarted;
      _updateInformationService.UpdateComplete += UpdateInformationServiceOnUpdateCompleted;
      _session.StateChanged += Session_StateChanged;
      eventAggregator.GetEvent<RecorderInitializedEvent>().Subscribe(OnRecorderInitialized, threadOptionProvider.Background);
    }

    /// <summary>
    /// Must run before ResetTimer or StopTimer; until then _timer is null and both calls do
    /// nothing. A second call replaces the stored timer reference.
    /// </summary>
    public void ScheduleAction(Action<object> dispatchAction)
    {
      _timer = _threadTimerWrapperFactory.Create(dispatchAction.Invoke);
    }

    /// <summary>
    /// When any flag is still false this is a no-op. A later incremental update completion, the
    /// ReadyForWork state or recorder initialisation calls it again. Once all three are set, every
    /// call re-arms the timer for BundlingTime.
    /// </summary>
    public void ResetTimer()
    {
      if(_recorderInitialised && _syncStarted && _syncCompleted)
      {
        _timer?.Change(BundlingTime, Timeout.Infinite);

        UnsubscirbeFromEvents();
      }
    }

    public void StopTimer()
    {
      _timer?.Change(Timeout.Infinite, Timeout.Infinite);
    }

    /// <summary>
    /// Nulling _updateInformationService makes this run only once; later calls from ResetTimer skip
    /// the block.
    /// </summary>
    private void UnsubscirbeFromEvents()
    {
      if(_updateInformationService != null)
      {
        _updateInformationService.UpdateStarted -= UpdateInformationServiceOnUpdateStarted;
        _updateInformationService.UpdateComplete -= UpdateInformationServiceOnUpdateCompleted;
        _updateInformationService = null;
        _session.StateChanged -= Session_StateChanged;
      }
    }

    private void UpdateInformationServiceOnUpdateCompleted(object sender, UpdatePayload update)
    {
      // Only incremental updates count. A completion seen before any incremental start leaves
      // _syncStarted false, so ResetTimer does not arm the timer.
      if(update.UpdateType == UpdateType.Incremental)
      {
        _syncCompleted = true;
        ResetTimer();
      }
    }

    private void UpdateInformationServiceOnUpdateStarted(object sender, UpdatePayload update)
    {
      if(update.UpdateType == UpdateType.Incremental)
      {
        _syncStarted = true;
      }
    }

    /// <summary>
    /// Detaches itself on ReadyForWork, so later state changes are ignored and _sessionState stays
    /// ReadyForWork.
    /// </summary>
    private void Session_StateChanged(State obj)
    {
      _sessionState = obj;

      if(obj == State.ReadyForWork)
      {
        _session.StateChanged -= Session_StateChanged;
        ResetTimer();
      }
    }

    /// <summary>
    /// Runs on a background thread, per the subscription in the constructor. ResetTimer is retried
    /// here only if ReadyForWork was already seen; otherwise Session_StateChanged will call it.
    /// </summary>
    private void OnRecorderInitialized(RecorderInitializedEventArgs obj)
    {
      _recorderInitialised = true;

      if(_sessionState == State.ReadyForWork)
      {
        ResetTimer();
      }
    }
  }
}
