/*
 * A token that runs its cancellation action at most once, through either Cancel or Dispose, and
 * carries the subscription's identifier.
 */
namespace TalraLio.Client.Audio.Settings
{
    #region using directives

    using System;
    using Client.API.Common.Events;

    #endregion

    public class SettingsSubscriptionToken : ISettingsSubscriptionToken, IDisposable
    {
        public SettingsSubscriptionToken(Action cancellationAction, Guid identifier)
        {
            if(cancellationAction == null)
            {
                throw new ArgumentNullException("cancellationAction");
            }
            _cancellationAction = new DelegateReference(cancellationAction, true);
            _identifier = identifier;
        }

        public Guid Identifier
        {
            get { return _identifier; }
        }

        /// <summary>
        /// The lock and the _cancelled flag keep the action from running twice when Cancel and
        /// Dispose race. If the target is null, nothing runs and the token stays uncancelled.
        /// </summary>
        public void Cancel()
        {
            lock (_lock)
            {
                if (_cancellationAction.Target != null && !_cancelled)
                {
                    ((Action)_cancellationAction.Target).Invoke();
                    _cancelled = true;
                }
            }
        }

        public void Dispose()
        {
            Cancel();
        }

        private readonly Guid _identifier;
        private readonly DelegateReference _cancellationAction;
        private bool _cancelled;
        private readonly object _lock = new object();
    }
}
