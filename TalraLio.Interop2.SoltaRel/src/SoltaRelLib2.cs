/*
 * Bridges .NET delegate subscriptions to COM connection points. Each provider wraps a COM object
 * cast to IConnectionPointContainer and finds its connection point only when the first handler is
 * added. Every add creates a new sink helper, advises it on the connection point, and keeps it
 * with its cookie in a list. Every remove finds the first helper holding an equal delegate,
 * unadvises it, and releases the connection point once the last helper is gone. All adds and
 * removes lock on the provider instance itself.
 */
using System.Runtime.InteropServices;
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
namespace TalraLio.Interop2.SoltaRel
{
	#region IOADeviceEvent_EventProvider
	/// <summary>
	/// Provider for the device-notify event; the connection point, the sink list and the container
	/// are its only state.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal sealed class IOADeviceEvent_EventProvider : IOADeviceEvent_Event, IDisposable
	{
		/// <summary>
		/// Null until the first add, and null again after the last remove releases it; the add
		/// methods test it to decide whether Init must run.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per add call, so adding the same delegate twice advises two sinks.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Looks up the connection point for the IID built here and creates an empty sink list;
		/// both fields are overwritten, so this runs only while the connection point is null.
		/// </summary>
		private void Init()
		{
			IConnectionPoint cp;
			Guid iid = new Guid(new byte[] 
				{  56, 146, 123, 121, 
					60, 4, 51, 69, 
					163, 147, 0, 195, 
					217, 91, 217, 201 } );
			// Whatever FindConnectionPoint writes to cp is stored directly, and Advise below is
			// then called on it.
			m_ConnectionPointContainer.FindConnectionPoint(ref iid, out cp);
			m_ConnectionPoint = cp;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public void add_OnDeviceNotify(IOADeviceEvent_OnDeviceNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				// Lazy setup lets the provider be built cheaply and reconnect after a full
				// teardown.
				if (m_ConnectionPoint == null)
					Init();

				IOADeviceEvent_SinkHelper pSinkHelper = new IOADeviceEvent_SinkHelper();
				int nCookie = 0;
				// The cookie returned by Advise is kept on the helper because Unadvise needs it
				// later.
				m_ConnectionPoint.Advise(pSinkHelper, out nCookie);
				pSinkHelper.m_dwCookie = nCookie;
				pSinkHelper.m_OnDeviceNotifyDelegate = pDelegate;

				m_aEventSinkHelpers.Add(pSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Removes only the first matching helper, so a delegate added twice must be removed twice.
		/// </summary>
		public void remove_OnDeviceNotify(IOADeviceEvent_OnDeviceNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				if (null != m_aEventSinkHelpers)
				{
					int nCount = m_aEventSinkHelpers.Count;
					for (int nPos = 0; nPos < nCount; ++nPos)
					{
						IOADeviceEvent_SinkHelper pSinkHelper = (IOADeviceEvent_SinkHelper)m_aEventSinkHelpers[nPos];
						
						if (null != pSinkHelper.m_OnDeviceNotifyDelegate)
							if (pSinkHelper.m_OnDeviceNotifyDelegate.Equals(pDelegate))
							{
								m_aEventSinkHelpers.RemoveAt(nPos);
								m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);
								// nCount is the count before RemoveAt. With two helpers, removing
								// one gives nCount 2 and keeps the connection; removing the last
								// gives nCount 1 and releases it.
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								} // if
								break;
							} // if
					} // for
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException if the object is not an IConnectionPointContainer.
		/// </summary>
		public IOADeviceEvent_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		/// <summary>
		/// Calls only GC.SuppressFinalize and does not touch the connection point or the sink list.
		/// </summary>
		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
		}
	}
	#endregion
	#region IOAButtonEvent_EventProvider
	/// <summary>
	/// Provider for three button-related events that share one connection point and one sink list.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal sealed class IOAButtonEvent_EventProvider : IOAButtonEvent_Event, IDisposable
	{
		private IConnectionPoint m_ConnectionPoint;
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Mixes helpers for button, motion and settings-changed handlers; each helper has only the
		/// one delegate field set by the add that created it.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		private void Init()
		{
			IConnectionPoint cp;
			Guid iid = new Guid(new byte[] 
				{  87, 78, 198, 90, 
					52, 77, 189, 66, 
					187, 236, 205, 176, 
					126, 72, 249, 246 } );
			m_ConnectionPointContainer.FindConnectionPoint(ref iid, out cp);
			m_ConnectionPoint = cp;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each subscription gets its own advised sink, even when the other event kinds already
		/// have sinks on the same connection point.
		/// </summary>
		public void add_OnButtonNotify(IOAButtonEvent_OnButtonNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();

				IOAButtonEvent_SinkHelper pSinkHelper = new IOAButtonEvent_SinkHelper();
				int nCookie = 0;
				m_ConnectionPoint.Advise(pSinkHelper, out nCookie);
				pSinkHelper.m_dwCookie = nCookie;
				pSinkHelper.m_OnButtonNotifyDelegate = pDelegate;

				m_aEventSinkHelpers.Add(pSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		public void remove_OnButtonNotify(IOAButtonEvent_OnButtonNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				if (null != m_aEventSinkHelpers)
				{
					int nCount = m_aEventSinkHelpers.Count;
					for (int nPos = 0; nPos < nCount; ++nPos)
					{
						IOAButtonEvent_SinkHelper pSinkHelper = (IOAButtonEvent_SinkHelper)m_aEventSinkHelpers[nPos];
						
						// The null check skips helpers created for the motion or settings events,
						// whose button delegate was never set.
						if (null != pSinkHelper.m_OnButtonNotifyDelegate)
							if (pSinkHelper.m_OnButtonNotifyDelegate.Equals(pDelegate))
							{
								m_aEventSinkHelpers.RemoveAt(nPos);
								m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);
								// Since the list is shared, the connection point is released only
								// when this removal leaves no helper of any of the three kinds.
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								} // if
								break;
							} // if
					} // for
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same pattern as the button add, filling only the motion delegate.
		/// </summary>
		public void add_OnMotionNotify(IOAButtonEvent_OnMotionNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();

				IOAButtonEvent_SinkHelper pSinkHelper = new IOAButtonEvent_SinkHelper();
				int nCookie = 0;
				m_ConnectionPoint.Advise(pSinkHelper, out nCookie);
				pSinkHelper.m_dwCookie = nCookie;
				pSinkHelper.m_OnMotionNotifyDelegate = pDelegate;

				m_aEventSinkHelpers.Add(pSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		public void remove_OnMotionNotify(IOAButtonEvent_OnMotionNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				if (null != m_aEventSinkHelpers)
				{
					int nCount = m_aEventSinkHelpers.Count;
					for (int nPos = 0; nPos < nCount; ++nPos)
					{
						IOAButtonEvent_SinkHelper pSinkHelper = (IOAButtonEvent_SinkHelper)m_aEventSinkHelpers[nPos];
						
						// Skips helpers created for the other two event kinds.
						if (null != pSinkHelper.m_OnMotionNotifyDelegate)
							if (pSinkHelper.m_OnMotionNotifyDelegate.Equals(pDelegate))
							{
								m_aEventSinkHelpers.RemoveAt(nPos);
								m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								} // if
								break;
							} // if
					} // for
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same pattern again, filling only the settings-changed delegate.
		/// </summary>
		public void add_OnDeviceSettingsChangedNotify(IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();

				IOAButtonEvent_SinkHelper pSinkHelper = new IOAButtonEvent_SinkHelper();
				int nCookie = 0;
				m_ConnectionPoint.Advise(pSinkHelper, out nCookie);
				pSinkHelper.m_dwCookie = nCookie;
				pSinkHelper.m_OnDeviceSettingsChangedNotifyDelegate = pDelegate;

				m_aEventSinkHelpers.Add(pSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		public void remove_OnDeviceSettingsChangedNotify(IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler pDelegate)
		{
			//Thread safe
			System.Threading.Monitor.Enter(this);
			try
			{
				if (null != m_aEventSinkHelpers)
				{
					int nCount = m_aEventSinkHelpers.Count;
					for (int nPos = 0; nPos < nCount; ++nPos)
					{
						IOAButtonEvent_SinkHelper pSinkHelper = (IOAButtonEvent_SinkHelper)m_aEventSinkHelpers[nPos];
						
						// Skips helpers whose settings-changed delegate is null because they were
						// added for another kind.
						if (null != pSinkHelper.m_OnDeviceSettingsChangedNotifyDelegate)
							if (pSinkHelper.m_OnDeviceSettingsChangedNotifyDelegate.Equals(pDelegate))
							{
								m_aEventSinkHelpers.RemoveAt(nPos);
								m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								} // if
								break;
							} // if
					} // for
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Stores the container as the device provider does; no connection point is looked up until
		/// the first add.
		/// </summary>
		public IOAButtonEvent_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
		}
	}
	#endregion
}
