/*
 * Shows how to get and drop the viewer control's events. It creates a ViewerControl and builds the
 * event provider named by the ComEventInterface attribute on _DDPVActiveXEvents_Event, passing the
 * control to its constructor. It then subscribes one console-writing handler per event and raises
 * each event by DispId through ViewerControl.Fire. Finally it detaches the pageChanged handler,
 * fires that DispId again to show nothing prints, and disposes the provider.
 */
namespace DPVActiveXLib.Example {
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using DPVActiveXLib.Stubs;

    public static class Program {

        public static void Main() {
            ViewerControl control = new ViewerControl();
            // The host's part: the runtime builds the provider from the interface's attribute
            // when a control object is used through it; Mono does not, so it is done here.
            _DDPVActiveXEvents_Event events = ((_DDPVActiveXEvents_Event)(Activator.CreateInstance(typeof(_DDPVActiveXEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider, control)));
            // The pageChanged handler is kept in a variable so the later -= passes a delegate with
            // the same method and target as the one added.
            _DDPVActiveXEvents_pageChangedEventHandler onPageChanged = (page) => Console.WriteLine("pageChanged({0})", page);
            events.zoomChanged += (zoom) => Console.WriteLine("zoomChanged({0})", zoom);
            events.pageChanged += onPageChanged;
            events.pageCountChanged += (count) => Console.WriteLine("pageCountChanged({0})", count);
            events.vScrollbarChanged += (max, value) => Console.WriteLine("vScrollbarChanged({0}, {1})", max, value);
            events.hScrollbarChanged += (max, value) => Console.WriteLine("hScrollbarChanged({0}, {1})", max, value);
            events.FocusGained += (oldWnd) => Console.WriteLine("FocusGained({0})", oldWnd);
            events.FocusLost += (newWnd) => Console.WriteLine("FocusLost({0})", newWnd);
            events.pageMouseDown += (page, x, y) => Console.WriteLine("pageMouseDown({0}, {1}, {2})", page, x, y);
            control.Fire(1, 1.5);
            control.Fire(2, 3);
            control.Fire(3, 12);
            control.Fire(4, 100, 40);
            control.Fire(5, 80, 10);
            control.Fire(6, 7);
            control.Fire(7, 9);
            control.Fire(8, 2, 10.5, 20.25);
            events.pageChanged -= onPageChanged;
            Console.WriteLine("pageChanged detached; firing it again");
            control.Fire(2, 4);
            ((IDisposable)(events)).Dispose();
            // After Dispose the control should hold no sinks, so this prints 0, as
            // DisposeUnadvisesEverySink in the tests asserts.
            Console.WriteLine("disposed; sinks left on the control: {0}", control.SinkCount);
        }
    }
}
