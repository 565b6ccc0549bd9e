// A plain stand-in for the viewer ActiveX control, a Windows COM server these machines lack. It
// plays only the control's connection point for _DDPVActiveXEvents and fires events by DispId.
namespace DPVActiveXLib.Stubs {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public sealed class ViewerControl : IConnectionPointContainer {

        private readonly EventConnectionPoint m_Point = new EventConnectionPoint();

        public int SinkCount {
            get { return m_Point.m_Sinks.Count; }
        }

        /// <summary>
        /// The control calls its sinks through IDispatch, so the DispId alone picks the method.
        /// </summary>
        public void Fire(int dispId, params object[] args) {
            MethodInfo method = null;
            foreach (MethodInfo candidate in typeof(_DDPVActiveXEvents).GetMethods()) {
                if ((candidate.GetCustomAttribute<DispIdAttribute>().Value == dispId)) {
                    method = candidate;
                }
            }
            foreach (object sink in new List<object>(m_Point.m_Sinks.Values)) {
                method.Invoke(sink, args);
            }
        }

        /// <summary>
        /// The library releases the point with Marshal.ReleaseComObject, which takes only a
        /// runtime-callable wrapper, so the point is handed out through COM as the control does.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) {
            if ((riid != typeof(_DDPVActiveXEvents).GUID)) {
                throw new COMException("CONNECT_E_NOCONNECTION", unchecked((int)(0x80040200)));
            }
            IntPtr unknown = Marshal.GetIUnknownForObject(m_Point);
            try {
                ppCP = ((IConnectionPoint)(Marshal.GetTypedObjectForIUnknown(unknown, Type.GetType("System.__ComObject"))));
            }
            finally {
                Marshal.Release(unknown);
            }
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) {
            throw new NotImplementedException();
        }
    }

    public sealed class EventConnectionPoint : IConnectionPoint {

        internal readonly Dictionary<int, object> m_Sinks = new Dictionary<int, object>();

        private int m_LastCookie;

        public void Advise(object pUnkSink, out int pdwCookie) {
            m_LastCookie = (m_LastCookie + 1);
            m_Sinks.Add(m_LastCookie, pUnkSink);
            pdwCookie = m_LastCookie;
        }

        public void Unadvise(int dwCookie) {
            m_Sinks.Remove(dwCookie);
        }

        public void GetConnectionInterface(out Guid pIID) {
            throw new NotImplementedException();
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) {
            throw new NotImplementedException();
        }

        public void EnumConnections(out IEnumConnections ppEnum) {
            throw new NotImplementedException();
        }
    }
}
