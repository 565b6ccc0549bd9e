/*
 * Checks the event provider against ViewerControl. Each test builds a provider for a control the
 * way the runtime would, attaches handlers that append to a log, fires events by DispId, and
 * asserts on the log and the control's sink count. xUnit creates a new instance per test, so
 * m_Control and m_Log start fresh each time.
 */
namespace DPVActiveXLib.Tests {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using DPVActiveXLib.Stubs;
    using Xunit;

    public class EventProviderTests {

        private readonly ViewerControl m_Control = new ViewerControl();

        private readonly List<string> m_Log = new List<string>();

        // The host's part, as the runtime does it from the interface's attribute.
        private _DDPVActiveXEvents_Event Events() {
            return ((_DDPVActiveXEvents_Event)(Activator.CreateInstance(typeof(_DDPVActiveXEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider, m_Control)));
        }

        private void OnPageChanged(int page) {
            m_Log.Add("pageChanged " + page);
        }

        private void OnOtherPageChanged(int page) {
            m_Log.Add("other " + page);
        }

        /// <summary>
        /// Fires in reverse DispId order, 8 down to 1, so the log shows each event reached its own
        /// handler rather than matching subscription order; 2, 0.5 and 1.25 arrive at pageMouseDown
        /// as page, x and y.
        /// </summary>
        [Fact]
        public void EachEventReachesItsOwnHandlerOnlyWithItsArguments() {
            _DDPVActiveXEvents_Event events = Events();
            events.zoomChanged += (a) => m_Log.Add("zoomChanged " + a);
            events.pageChanged += (a) => m_Log.Add("pageChanged " + a);
            events.pageCountChanged += (a) => m_Log.Add("pageCountChanged " + a);
            events.vScrollbarChanged += (a, b) => m_Log.Add("vScrollbarChanged " + a + " " + b);
            events.hScrollbarChanged += (a, b) => m_Log.Add("hScrollbarChanged " + a + " " + b);
            events.FocusGained += (a) => m_Log.Add("FocusGained " + a);
            events.FocusLost += (a) => m_Log.Add("FocusLost " + a);
            events.pageMouseDown += (a, b, c) => m_Log.Add("pageMouseDown " + a + " " + b + " " + c);
            m_Control.Fire(8, 2, 0.5, 1.25);
            m_Control.Fire(7, 70);
            m_Control.Fire(6, 60);
            m_Control.Fire(5, 50, 5);
            m_Control.Fire(4, 40, 4);
            m_Control.Fire(3, 30);
            m_Control.Fire(2, 20);
            m_Control.Fire(1, 1.5);
            Assert.Equal(new[] { "pageMouseDown 2 0.5 1.25", "FocusLost 70", "FocusGained 60", "hScrollbarChanged 50 5", "vScrollbarChanged 40 4", "pageCountChanged 30", "pageChanged 20", "zoomChanged 1.5" }, m_Log);
        }

        [Fact]
        public void DetachStopsOnlyThatHandlerAndTheLastDetachStartsOver() {
            _DDPVActiveXEvents_Event events = Events();
            events.pageChanged += OnPageChanged;
            events.pageChanged += OnOtherPageChanged;
            events.pageChanged -= OnPageChanged;
            m_Control.Fire(2, 1);
            Assert.Equal(new[] { "other 1" }, m_Log);
            events.pageChanged -= OnOtherPageChanged;
            // Removing the last handler leaves the control with no sinks, so the next += must
            // advise again for the fire with 2 to reach OnPageChanged.
            Assert.Equal(0, m_Control.SinkCount);
            events.pageChanged += OnPageChanged;
            m_Control.Fire(2, 2);
            Assert.Equal(new[] { "other 1", "pageChanged 2" }, m_Log);
        }

        [Fact]
        public void DisposeUnadvisesEverySink() {
            _DDPVActiveXEvents_Event events = Events();
            events.pageChanged += OnPageChanged;
            events.zoomChanged += (a) => m_Log.Add("zoomChanged " + a);
            ((IDisposable)(events)).Dispose();
            // Both subscriptions are gone from the control after Dispose, so the fires below reach
            // nothing and the log stays empty.
            Assert.Equal(0, m_Control.SinkCount);
            m_Control.Fire(2, 1);
            m_Control.Fire(1, 1.0);
            Assert.Empty(m_Log);
        }

        [Fact]
        public void DetachMatchesByMethodAndTargetAndIgnoresUnknownDelegates() {
            _DDPVActiveXEvents_Event events = Events();
            // Removing a handler that was never added is ignored, both before any subscription and
            // after one for another method.
            events.pageChanged -= OnPageChanged;
            events.pageChanged += OnOtherPageChanged;
            events.pageChanged -= OnPageChanged;
            // A new lambda is a different delegate from any added, so this remove changes nothing
            // and the one pageChanged sink remains.
            events.zoomChanged -= (a) => m_Log.Add("zoomChanged " + a);
            Assert.Equal(1, m_Control.SinkCount);
            m_Control.Fire(2, 1);
            // A separately built delegate with the same method and target matches the one added,
            // so this removes it and the last sink goes.
            events.pageChanged -= new _DDPVActiveXEvents_pageChangedEventHandler(this.OnOtherPageChanged);
            m_Control.Fire(2, 2);
            Assert.Equal(new[] { "other 1" }, m_Log);
            Assert.Equal(0, m_Control.SinkCount);
        }
    }
}
