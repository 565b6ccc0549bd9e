/*
 * Connects .NET event subscriptions for the control's _DDPVActiveXEvents events to COM
 * connection-point Advise and Unadvise calls. Each add_ method looks up the connection point
 * through Init on first use. It then creates a fresh _DDPVActiveXEvents_SinkHelper holding only
 * that one delegate, advises it, and keeps it in m_aEventSinkHelpers together with its cookie.
 * Each remove_ method finds the first sink whose matching delegate field equals the given handler
 * and unadvises it by cookie. When that sink was the last one, it releases the connection point
 * and clears both fields, so a later add starts over. All eight add/remove pairs share these
 * fields and serialize on a Monitor lock on this instance.
 */
namespace DPVActiveXLib {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _DDPVActiveXEvents_EventProvider : _DDPVActiveXEvents_Event, IDisposable {

        /// <summary>
        /// Set once by the constructor and read only by Init. m_ConnectionPoint and
        /// m_aEventSinkHelpers stay null until the first add_ call, and are set back to null when
        /// the last sink is removed.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        // The table of sinks
        private ArrayList m_aEventSinkHelpers;

        // The CPEvents interface
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the container for the connection point of the _DDPVActiveXEvents source interface,
        /// identified by that interface's GUID, and starts an empty sink list. It is called only
        /// under the lock and only when m_ConnectionPoint is null, which is also the only state in
        /// which the list is null, so it never discards sinks that are still advised.
        /// </summary>
        private void Init() {
            // FindConnectionPoint takes the GUID by ref, and a property value cannot be passed by
            // ref, so it is copied into a local first.
            Guid CPGUID = typeof(_DDPVActiveXEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(ref CPGUID, out m_ConnectionPoint);
            m_aEventSinkHelpers = new ArrayList();
        }

        // DPVActiveXLib._DDPVActiveXEvents
        public void add_zoomChanged(_DDPVActiveXEvents_zoomChangedEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            // Locking on this serializes every add_ and remove_ call, so the lazy Init, the sink
            // list and the connection point are never changed by two threads at once.
            Monitor.Enter(this);
            try {
                // This branch runs for the first subscription of any event kind, and again for the
                // first subscription after the last sink was removed.
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                // Each handler gets its own sink and its own Advise registration. With three
                // handlers added, the control holds three sinks and calls every one of them for
                // each event, and each sink forwards only through the single delegate field set
                // below.
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                // Advise registers the sink with the control and returns the cookie that Unadvise
                // needs later; if Advise throws, the sink never reaches the list. The delegate is
                // assigned only after Advise, and the sink's null checks make any event fired in
                // between a no-op.
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_zoomChangedDelegate = pDelegate;
                // The list is the only place remove_ can find this sink and its cookie again, so a
                // sink dropped from it could not be unadvised.
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one add_zoomChanged: finds the first sink whose zoom delegate equals pDelegate,
        /// unadvises it and drops it from the list. Delegate equality compares target and method,
        /// so a separately created delegate for the same method and object still matches. If a
        /// handler was added twice, one call removes only one of its sinks. An unknown handler, or
        /// a list that is null because nothing is subscribed, leaves everything unchanged.
        /// </summary>
        public void remove_zoomChanged(_DDPVActiveXEvents_zoomChangedEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    // cES is the count before RemoveAt. The loop stops right after a match, so the
                    // shrinking list is never indexed past its end.
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        // Sinks created for other event kinds have a null zoom field and are
                        // skipped here.
                        if ((((tmpEventSinkHelper.m_zoomChangedDelegate != null) && tmpEventSinkHelper.m_zoomChangedDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            // cES counts sinks of every event kind, so cES > 1 means some
                            // subscription remains and the connection point is kept. Example: with
                            // a zoom sink and a page sink listed, removing the zoom handler sees
                            // cES = 2 and stops here. Removing the page handler afterwards sees
                            // cES = 1 and falls through to the release.
                            if ((cES > 1)) {
                                break;
                            }
                            // With no sinks left, the COM reference to the connection point is
                            // released and both fields are nulled, so the next add_ call of any
                            // kind runs Init again.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Follows add_zoomChanged step for step, except that the handler goes into
        /// m_pageChangedDelegate, which the sink invokes with the current page number.
        /// </summary>
        public void add_pageChanged(_DDPVActiveXEvents_pageChangedEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_pageChangedDelegate = pDelegate;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches only on m_pageChangedDelegate, so zoom or other sinks holding an equal delegate
        /// object are never removed by this call.
        /// </summary>
        public void remove_pageChanged(_DDPVActiveXEvents_pageChangedEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    // The connection point is shared by every event kind. Removing the last page
                    // handler while zoom sinks remain gives cES above 1 and keeps it open.
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        if ((((tmpEventSinkHelper.m_pageChangedDelegate != null) && tmpEventSinkHelper.m_pageChangedDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            if ((cES > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the handler in m_pageCountChangedDelegate; the lazy Init and the
        /// one-sink-per-handler Advise match the other add_ methods.
        /// </summary>
        public void add_pageCountChanged(_DDPVActiveXEvents_pageCountChangedEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_pageCountChangedDelegate = pDelegate;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes only the first sink whose page-count delegate equals pDelegate, and does nothing
        /// if none matches.
        /// </summary>
        public void remove_pageCountChanged(_DDPVActiveXEvents_pageCountChangedEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        if ((((tmpEventSinkHelper.m_pageCountChangedDelegate != null) && tmpEventSinkHelper.m_pageCountChangedDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            if ((cES > 1)) {
                                break;
                            }
                            // Reached only when this was the sole remaining sink of any kind, so
                            // no other subscription loses its connection.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the handler in m_vScrollbarChangedDelegate, which the sink calls with the
        /// scrollbar's max and value.
        /// </summary>
        public void add_vScrollbarChanged(_DDPVActiveXEvents_vScrollbarChangedEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_vScrollbarChangedDelegate = pDelegate;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Searches all sinks in list order and stops at the first vertical-scrollbar match, so
        /// duplicates need one call each.
        /// </summary>
        public void remove_vScrollbarChanged(_DDPVActiveXEvents_vScrollbarChangedEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        if ((((tmpEventSinkHelper.m_vScrollbarChangedDelegate != null) && tmpEventSinkHelper.m_vScrollbarChangedDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            if ((cES > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the handler in m_hScrollbarChangedDelegate; it gets its own cookie, independent
        /// of any vertical-scrollbar sink.
        /// </summary>
        public void add_hScrollbarChanged(_DDPVActiveXEvents_hScrollbarChangedEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_hScrollbarChangedDelegate = pDelegate;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cookie saved at Advise time identifies exactly this sink to Unadvise, even when the
        /// same handler is also subscribed to other events.
        /// </summary>
        public void remove_hScrollbarChanged(_DDPVActiveXEvents_hScrollbarChangedEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        if ((((tmpEventSinkHelper.m_hScrollbarChangedDelegate != null) && tmpEventSinkHelper.m_hScrollbarChangedDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            if ((cES > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the handler in m_FocusGainedDelegate; the sink passes it the int it receives from
        /// the control unchanged.
        /// </summary>
        public void add_FocusGained(_DDPVActiveXEvents_FocusGainedEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_FocusGainedDelegate = pDelegate;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// A handler added for both focus events sits in two separate sinks, and only the
        /// focus-gained one is matched here.
        /// </summary>
        public void remove_FocusGained(_DDPVActiveXEvents_FocusGainedEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        if ((((tmpEventSinkHelper.m_FocusGainedDelegate != null) && tmpEventSinkHelper.m_FocusGainedDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            if ((cES > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the handler in m_FocusLostDelegate; the lazy Init again makes this the first add
        /// if nothing else is subscribed.
        /// </summary>
        public void add_FocusLost(_DDPVActiveXEvents_FocusLostEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_FocusLostDelegate = pDelegate;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unadvise runs before the release check, so even the last sink is detached from the
        /// control before the connection point is let go.
        /// </summary>
        public void remove_FocusLost(_DDPVActiveXEvents_FocusLostEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        if ((((tmpEventSinkHelper.m_FocusLostDelegate != null) && tmpEventSinkHelper.m_FocusLostDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            if ((cES > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the handler in m_pageMouseDownDelegate, which receives a page number and two
        /// double positions.
        /// </summary>
        public void add_pageMouseDown(_DDPVActiveXEvents_pageMouseDownEventHandler pDelegate) {
            _DDPVActiveXEvents_SinkHelper pSink = null;
            int iCookie = 0;
            Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                pSink = new _DDPVActiveXEvents_SinkHelper();
                iCookie = 0;
                m_ConnectionPoint.Advise(pSink, out iCookie);
                pSink.m_dwCookie = iCookie;
                pSink.m_pageMouseDownDelegate = pDelegate;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Like the other remove_ methods, the whole search and release happens under the lock, and
        /// the finally block frees the lock even if Unadvise throws.
        /// </summary>
        public void remove_pageMouseDown(_DDPVActiveXEvents_pageMouseDownEventHandler pDelegate) {
            int cES = 0;
            int I;
            _DDPVActiveXEvents_SinkHelper tmpEventSinkHelper;
            Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    cES = m_aEventSinkHelpers.Count;
                    for (I = 0; (I < cES); I = (I + 1)) {
                        tmpEventSinkHelper = ((_DDPVActiveXEvents_SinkHelper)(m_aEventSinkHelpers[I]));
                        if ((((tmpEventSinkHelper.m_pageMouseDownDelegate != null) && tmpEventSinkHelper.m_pageMouseDownDelegate.Equals(pDelegate)))) {
                            m_aEventSinkHelpers.RemoveAt(I);
                            m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            if ((cES > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Casts the given object to IConnectionPointContainer, so an object that does not support
        /// it fails here with InvalidCastException. No connection point is looked up until the
        /// first add_ call.
        /// </summary>
        public _DDPVActiveXEvents_EventProvider(object ConnectionPointContainer) {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(ConnectionPointContainer));
        }

        /// <summary>
        /// Runs Finalize directly, then calls GC.SuppressFinalize so the runtime does not finalize
        /// this instance again later.
        /// </summary>
        public void Dispose() {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
