// Stand-in for the CryptoLight COM component, which is not here (the interop holds only its events).
// Each Raise method calls its event on every sink advised on the _ICryptoLightEvents connection point.
using CryptoLightLib;

namespace Stubs
{
    public class CryptoLightStandIn : ConnectionPointStandIn<_ICryptoLightEvents>
    {
        public void RaiseError(int number, string description)
        {
            foreach (_ICryptoLightEvents sink in Sinks)
                sink.Error(number, description);
        }

        public void RaiseProcessingStarted()
        {
            foreach (_ICryptoLightEvents sink in Sinks)
                sink.ProcessingStarted();
        }

        public void RaiseProcessingEnded()
        {
            foreach (_ICryptoLightEvents sink in Sinks)
                sink.ProcessingEnded();
        }

        public void RaiseProcessingStatus(int percent)
        {
            foreach (_ICryptoLightEvents sink in Sinks)
                sink.ProcessingStatus(percent);
        }
    }
}
