namespace TalraLio.Client.Module.Devices.Helpers
{
    using TalraLio.Client.API.Common.Events;

    /// <summary>
    /// Concrete implementation of <see cref="IWaitEventProvider"/>.
    /// </summary>
    public class WaitEventProvider : IWaitEventProvider
    {
        /// <summary>
        /// The auto reset wait event.
        /// </summary>
        private IAutoResetWaitEvent _autoResetWaitEvent;

        /// <summary>
        /// Gets a <see cref="IAutoResetWaitEvent"/> object.
        /// </summary>
        /// <returns>The <see cref="IAutoResetWaitEvent"/> instance.</returns>
        public IAutoResetWaitEvent GetAutoResetWaitEvent()
        {
            // Created once on first request; later calls return the same event, so waiters share a
            // single auto-reset signal.
            return this._autoResetWaitEvent ?? (this._autoResetWaitEvent = new AutoResetWaitEvent());
        }
    }
}
