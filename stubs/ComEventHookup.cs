// Stand-in for the runtime step of the .NET Framework that, when a handler is added to a COM
// object's event, creates the event provider named by the event interface's ComEventInterface
// attribute. Mono does not take that step.
using System;
using System.Runtime.InteropServices;

namespace Stubs
{
    public static class ComEventHookup
    {
        /// <summary>Creates the provider of TEvents (such as __NETComm_Event) for the COM object.</summary>
        public static TEvents Connect<TEvents>(object comObject)
        {
            var attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(TEvents), typeof(ComEventInterfaceAttribute));
            return (TEvents)Activator.CreateInstance(attribute.EventProvider, comObject);
        }
    }
}
