// Stand-in for the NETComm ActiveX serial-port control: neither the OCX nor a serial port is here.
// It keeps Settings and ParityReplace, and raises OnComm on the sinks advised on its __NETComm
// connection point, as the control does on a comm event.
using System;
using NETCommOCX;

namespace Stubs
{
    public class NETCommStandIn : ConnectionPointStandIn<__NETComm>, _NETComm
    {
        private string settings;

        private string parityReplace;

        public string get_ParityReplace() => parityReplace;

        public void set_ParityReplace(ref string p0) => parityReplace = p0;

        public string get_Settings() => settings;

        public void set_Settings(ref string p0) => settings = p0;

        public void About() => Console.WriteLine("NETComm stand-in: a serial-port control with no port.");

        public void RaiseOnComm() => Raise(sink => sink.OnComm());
    }
}
