/*
 * Lets managed code subscribe to the recorder control's COM events as .NET events. Each add_
 * accessor wraps the delegate in a new sink helper, advises it on the connection point, and keeps
 * it in a list with its cookie. Each remove_ accessor finds the first sink holding an equal
 * delegate, unadvises it and drops it. The connection point is looked up on the first subscription
 * from the container given to the constructor and released when the last sink is removed, so the
 * next subscription looks it up again; all accessors lock on the instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace TalraLio.Interop2;
/// <summary>
/// Management class to help organize the help sinks that implement _IBHRecorderCtrlEvents_Event.
/// </summary>
internal sealed partial class _IBHRecorderCtrlEvents_EventProvider : _IBHRecorderCtrlEvents_Event, IDisposable
{
    // Methods.
    public void add_OnCommand(_IBHRecorderCtrlEvents_OnCommandEventHandler a)
    {
        // Locking on this means no two accessors can change the list and the connection point at
        // the same time.
        Monitor.Enter(this);
        try
        {
            // A null connection point means no sink is live, either before the first subscription
            // or after the last one was removed; Init looks it up again and starts an empty list.
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            // Each subscription gets its own sink and its own Advise cookie, so adding the same
            // delegate twice yields two sinks and two callbacks per event.
            _IBHRecorderCtrlEvents_SinkHelper sinkHelper = new();
            int pdwCookie = 0;
            // If Advise throws, the sink is never added to the list and the finally block still
            // releases the lock.
            m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
            sinkHelper.m_dwCookie = pdwCookie;
            // The delegate is stored after Advise; the sink skips null delegates, so an event
            // arriving in between is dropped rather than failing.
            sinkHelper.m_OnCommandDelegate = a;
            m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public void remove_OnCommand(_IBHRecorderCtrlEvents_OnCommandEventHandler a)
    {
        Monitor.Enter(this);
        try
        {
            // Null here means nothing is subscribed, so removing an unknown or already removed
            // handler does nothing.
            if (m_aEventSinkHelpers != null)
            {
                int len = m_aEventSinkHelpers.Count;
                for (int i = 0; i < len; i++)
                {
                    _IBHRecorderCtrlEvents_SinkHelper sink = (_IBHRecorderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Delegate equality compares target and method, so a handler built from the
                    // same method on the same object matches; only the first matching sink is
                    // removed.
                    if (sink.m_OnCommandDelegate != null && sink.m_OnCommandDelegate.Equals(a))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        // len is the count before RemoveAt, so len <= 1 means the list is now
                        // empty: with one sink, len is 1, so the connection point is released and
                        // both fields are cleared, and the next add calls Init.
                        if (len <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // The break is needed because the list has shrunk and len is stale; going
                        // on could index past the end or hit a null list.
                        break;
                    }
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Same pattern as add_OnCommand, storing the delegate in the length-changed slot of its own
    /// sink.
    /// </summary>
    public void add_OnLengthChanged(_IBHRecorderCtrlEvents_OnLengthChangedEventHandler a)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            _IBHRecorderCtrlEvents_SinkHelper sinkHelper = new();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
            sinkHelper.m_dwCookie = pdwCookie;
            sinkHelper.m_OnLengthChangedDelegate = a;
            m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public void remove_OnLengthChanged(_IBHRecorderCtrlEvents_OnLengthChangedEventHandler a)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int len = m_aEventSinkHelpers.Count;
                for (int i = 0; i < len; i++)
                {
                    _IBHRecorderCtrlEvents_SinkHelper sink = (_IBHRecorderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Only sinks whose length-changed delegate is set can match, so sinks made for
                    // other events are skipped even though they share the list and the connection
                    // point.
                    if (sink.m_OnLengthChangedDelegate != null && sink.m_OnLengthChangedDelegate.Equals(a))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        if (len <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public void add_OnPositionChanged(_IBHRecorderCtrlEvents_OnPositionChangedEventHandler a)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            _IBHRecorderCtrlEvents_SinkHelper sinkHelper = new();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
            sinkHelper.m_dwCookie = pdwCookie;
            sinkHelper.m_OnPositionChangedDelegate = a;
            m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public void remove_OnPositionChanged(_IBHRecorderCtrlEvents_OnPositionChangedEventHandler a)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int len = m_aEventSinkHelpers.Count;
                for (int i = 0; i < len; i++)
                {
                    _IBHRecorderCtrlEvents_SinkHelper sink = (_IBHRecorderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (sink.m_OnPositionChangedDelegate != null && sink.m_OnPositionChangedDelegate.Equals(a))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        if (len <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public void add_StateChange(_IBHRecorderCtrlEvents_StateChangeEventHandler a)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            _IBHRecorderCtrlEvents_SinkHelper sinkHelper = new();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
            sinkHelper.m_dwCookie = pdwCookie;
            sinkHelper.m_StateChangeDelegate = a;
            m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public void remove_StateChange(_IBHRecorderCtrlEvents_StateChangeEventHandler a)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int len = m_aEventSinkHelpers.Count;
                for (int i = 0; i < len; i++)
                {
                    _IBHRecorderCtrlEvents_SinkHelper sink = (_IBHRecorderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (sink.m_StateChangeDelegate != null && sink.m_StateChangeDelegate.Equals(a))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        if (len <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Constructor for the _IBHRecorderCtrlEvents_EventProvider class.
    /// </summary>
    public _IBHRecorderCtrlEvents_EventProvider(object container)
    {
        // The container is cast at once, so an object that does not implement
        // IConnectionPointContainer throws InvalidCastException here rather than at the first
        // subscription.
        m_ConnectionPointContainer = (IConnectionPointContainer)container;
    }

    /// <summary>
    /// Destroy all of the sink helpers.
    /// </summary>
    public void Dispose()
    {
        typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Initialize the event provider.
    /// </summary>
    private void Init()
    {
        IConnectionPoint cp = null;
        // The event interface's ID is built from a fixed 16-byte array; FindConnectionPoint uses
        // it to pick the connection point that all sinks are advised on.
        Guid iid = new(new byte[] { 0x42, 0x0A, 0x99, 0xE7, 0x54, 0x80, 0xEC, 0x47, 0x9D, 0x30, 0x4C, 0xDB, 0x0F, 0xA2, 0x9A, 0x10 });
        // If the lookup throws, neither field is set, so the provider stays uninitialised and the
        // next add tries again.
        m_ConnectionPointContainer.FindConnectionPoint(ref iid, out cp);
        m_ConnectionPoint = cp;
        // The list is created together with the connection point, so the two are null or non-null
        // together.
        m_aEventSinkHelpers = new ArrayList();
    }

    // Variables.
    private IConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// Holds one sink per live subscription for all four events together; it is null whenever no
    /// connection point is held.
    /// </summary>
    private ArrayList m_aEventSinkHelpers;
    private IConnectionPoint m_ConnectionPoint;
}
