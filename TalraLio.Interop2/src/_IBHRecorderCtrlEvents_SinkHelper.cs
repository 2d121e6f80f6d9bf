using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// Definition of the member of the _IBHRecorderCtrlEvents_SinkHelper class.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FHidden)]
[ClassInterface(ClassInterfaceType.None)]
public sealed class _IBHRecorderCtrlEvents_SinkHelper : _IBHRecorderCtrlEvents
{
    // Variables.
    public int m_dwCookie;
    /// <summary>
    /// Each sink carries at most one non-null delegate, set by the provider's add method for that
    /// event; the other three stay null.
    /// </summary>
    public _IBHRecorderCtrlEvents_OnCommandEventHandler m_OnCommandDelegate;
    public _IBHRecorderCtrlEvents_OnLengthChangedEventHandler m_OnLengthChangedDelegate;
    public _IBHRecorderCtrlEvents_OnPositionChangedEventHandler m_OnPositionChangedDelegate;
    public _IBHRecorderCtrlEvents_StateChangeEventHandler m_StateChangeDelegate;

    /// <summary>
    /// Raises the event to the delegate set for it, if any.
    /// </summary>
    public void OnCommand(CommandType a)
    {
        // A null delegate means this sink serves a different event, so the call does nothing
        // instead of failing.
        m_OnCommandDelegate?.Invoke(a);
    }

    /// <summary>
    /// Raises the event to the delegate set for it, if any.
    /// </summary>
    public void OnLengthChanged(int a)
    {
        m_OnLengthChangedDelegate?.Invoke(a);
    }

    /// <summary>
    /// Raises the event to the delegate set for it, if any.
    /// </summary>
    public void OnPositionChanged(int a)
    {
        m_OnPositionChangedDelegate?.Invoke(a);
    }

    /// <summary>
    /// Raises the event to the delegate set for it, if any.
    /// </summary>
    public void StateChange(int a, int b, int c, RecordingState d)
    {
        m_StateChangeDelegate?.Invoke(a, b, c, d);
    }

    /// <summary>
    /// Only the event provider creates sinks. The cookie stays zero until Advise returns one.
    /// </summary>
    internal _IBHRecorderCtrlEvents_SinkHelper()
    {
        m_dwCookie = 0;
        m_OnCommandDelegate = null;
        m_OnLengthChangedDelegate = null;
        m_OnPositionChangedDelegate = null;
        m_StateChangeDelegate = null;
    }
}
