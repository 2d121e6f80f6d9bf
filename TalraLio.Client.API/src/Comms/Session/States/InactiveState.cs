namespace TalraLio.Client.API.Comms.Session.States
{
    /// <summary>
    /// No session: where every session starts and where LogOff ends. Logon connects to the server.
    /// </summary>
    internal sealed class InactiveState : SessionStateBase
    {
        public InactiveState(ISessionContext context) : base(context)
        {
        }

        public override State State => State.Inactive;

        public override void Logon()
        {
            ConnectOrGoOffline();
        }
    }
}
