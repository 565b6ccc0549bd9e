/*
 * Acts as the COM sink for the control's _DDPVActiveXEvents calls and forwards each call to a .NET
 * delegate. The event provider creates one instance per added handler, sets one delegate field and
 * m_dwCookie, and advises it. Each event method checks its own field and does nothing when that
 * field is null, so a sink reacts only to the event kind it was made for.
 */
namespace DPVActiveXLib {
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ClassInterfaceType.None, COM gets no generated class interface and reaches the sink
    /// only through the _DDPVActiveXEvents interface it implements. FHidden marks the type as
    /// hidden in the type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DDPVActiveXEvents_SinkHelper : _DDPVActiveXEvents
    {
        public _DDPVActiveXEvents_zoomChangedEventHandler m_zoomChangedDelegate;

        public _DDPVActiveXEvents_pageChangedEventHandler m_pageChangedDelegate;

        public _DDPVActiveXEvents_pageCountChangedEventHandler m_pageCountChangedDelegate;

        public _DDPVActiveXEvents_vScrollbarChangedEventHandler m_vScrollbarChangedDelegate;

        public _DDPVActiveXEvents_hScrollbarChangedEventHandler m_hScrollbarChangedDelegate;

        public _DDPVActiveXEvents_FocusGainedEventHandler m_FocusGainedDelegate;

        public _DDPVActiveXEvents_FocusLostEventHandler m_FocusLostDelegate;

        public _DDPVActiveXEvents_pageMouseDownEventHandler m_pageMouseDownDelegate;

        /// <summary>
        /// The cookie returned by Advise, which the provider's remove_ methods pass to Unadvise.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The control calls this on every advised sink; the null check makes sinks registered for
        /// other events ignore it.
        /// </summary>
        public void zoomChanged(double zoom) {
            if ((m_zoomChangedDelegate != null)) {
                m_zoomChangedDelegate(zoom);
            }
        }

        public void pageChanged(int currentPage) {
            if ((m_pageChangedDelegate != null)) {
                m_pageChangedDelegate(currentPage);
            }
        }

        public void pageCountChanged(int PageCount) {
            if ((m_pageCountChangedDelegate != null)) {
                m_pageCountChangedDelegate(PageCount);
            }
        }

        /// <summary>
        /// Passes the two values through unchanged; hScrollbarChanged below does the same for the
        /// horizontal bar.
        /// </summary>
        public void vScrollbarChanged(int max, int value) {
            if ((m_vScrollbarChangedDelegate != null)) {
                m_vScrollbarChangedDelegate(max, value);
            }
        }

        public void hScrollbarChanged(int max, int value) {
            if ((m_hScrollbarChangedDelegate != null)) {
                m_hScrollbarChangedDelegate(max, value);
            }
        }

        public void FocusGained(int pOldWnd) {
            if ((m_FocusGainedDelegate != null)) {
                m_FocusGainedDelegate(pOldWnd);
            }
        }

        public void FocusLost(int pNewWnd) {
            if ((m_FocusLostDelegate != null)) {
                m_FocusLostDelegate(pNewWnd);
            }
        }

        public void pageMouseDown(int pageNum, double XPos, double YPos) {
            if ((m_pageMouseDownDelegate != null)) {
                m_pageMouseDownDelegate(pageNum, XPos, YPos);
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates sinks. Every field starts at zero or null until
        /// the provider fills in a cookie and one delegate.
        /// </summary>
        internal _DDPVActiveXEvents_SinkHelper() {
            m_dwCookie = 0;
            m_zoomChangedDelegate = null;
            m_pageChangedDelegate = null;
            m_pageCountChangedDelegate = null;
            m_vScrollbarChangedDelegate = null;
            m_hScrollbarChangedDelegate = null;
            m_FocusGainedDelegate = null;
            m_FocusLostDelegate = null;
            m_pageMouseDownDelegate = null;
        }
    }
}
