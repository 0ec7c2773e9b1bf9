// Stand-in for the connection point of a COM object's source interface TSink: there is no COM here.
// Shared by the stand-ins of the NETComm control and of the CryptoLight component.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Stubs
{
    public class ConnectionPointStandIn<TSink> : IConnectionPointContainer, IConnectionPoint
    {
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        private readonly Dictionary<int, TSink> sinks = new Dictionary<int, TSink>();

        private int lastCookie;

        /// <summary>The advised sinks, copied so that a sink may be unadvised while they are called.</summary>
        public List<TSink> Sinks => new List<TSink>(sinks.Values);

        /// <summary>Calls the event on every advised sink, as the COM object does when it raises it.</summary>
        protected void Raise(Action<TSink> callEvent)
        {
            foreach (TSink sink in Sinks)
                callEvent(sink);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(TSink).GUID)
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++lastCookie;
            sinks.Add(pdwCookie, (TSink)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            sinks.Remove(dwCookie);
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = typeof(TSink).GUID;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
    }
}
