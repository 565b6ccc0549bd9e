/*
 * Maps each event of _DDPVActiveXEvents_Event onto the provider's add_ and remove_ methods, so
 * code holding the provider as that interface subscribes with += and -=. It also tears down every
 * subscription at once: under the provider's lock it unadvises every sink from the control's
 * connection point and drops the point.
 */
namespace DPVActiveXLib {
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _DDPVActiveXEvents_EventProvider {

        /// <summary>
        /// These are explicit interface events, reachable only through an _DDPVActiveXEvents_Event
        /// reference as Program and the tests use it; each accessor just forwards its delegate.
        /// </summary>
        event _DDPVActiveXEvents_zoomChangedEventHandler _DDPVActiveXEvents_Event.zoomChanged {
            add { add_zoomChanged(value); }
            remove { remove_zoomChanged(value); }
        }

        event _DDPVActiveXEvents_pageChangedEventHandler _DDPVActiveXEvents_Event.pageChanged {
            add { add_pageChanged(value); }
            remove { remove_pageChanged(value); }
        }

        event _DDPVActiveXEvents_pageCountChangedEventHandler _DDPVActiveXEvents_Event.pageCountChanged {
            add { add_pageCountChanged(value); }
            remove { remove_pageCountChanged(value); }
        }

        event _DDPVActiveXEvents_vScrollbarChangedEventHandler _DDPVActiveXEvents_Event.vScrollbarChanged {
            add { add_vScrollbarChanged(value); }
            remove { remove_vScrollbarChanged(value); }
        }

        event _DDPVActiveXEvents_hScrollbarChangedEventHandler _DDPVActiveXEvents_Event.hScrollbarChanged {
            add { add_hScrollbarChanged(value); }
            remove { remove_hScrollbarChanged(value); }
        }

        event _DDPVActiveXEvents_FocusGainedEventHandler _DDPVActiveXEvents_Event.FocusGained {
            add { add_FocusGained(value); }
            remove { remove_FocusGained(value); }
        }

        event _DDPVActiveXEvents_FocusLostEventHandler _DDPVActiveXEvents_Event.FocusLost {
            add { add_FocusLost(value); }
            remove { remove_FocusLost(value); }
        }

        event _DDPVActiveXEvents_pageMouseDownEventHandler _DDPVActiveXEvents_Event.pageMouseDown {
            add { add_pageMouseDown(value); }
            remove { remove_pageMouseDown(value); }
        }

        /// <summary>
        /// Not the runtime's finalizer: Dispose calls it directly. Unadvises every sink still
        /// listed and releases the connection point, leaving the provider as the final remove
        /// does, so a later add calls Init again.
        /// </summary>
        public void Finalize() {
            int I;
            // Locks on the provider instance, so the unadvise loop and the field resets form one
            // step against any other code locking the same object.
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint != null)) {
                    // Each listed helper holds the cookie from its Advise call; with ViewerControl
                    // the first two sinks get cookies 1 and 2, and unadvising both empties its
                    // sink dictionary. The list is not shrunk here, only dropped afterwards.
                    for (I = 0; (I < m_aEventSinkHelpers.Count); I = (I + 1)) {
                        m_ConnectionPoint.Unadvise(((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I])).m_dwCookie);
                    }
                    // Releasing the wrapper and nulling the field makes a second call find the
                    // field null and do nothing.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally {
                // The lock is released even if an Unadvise call throws; the release and the resets
                // are then skipped and the fields stay set.
                Monitor.Exit(this);
            }
        }
    }
}
