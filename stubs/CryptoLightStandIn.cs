// Stand-in for the CryptoLight COM component, which is not here (the interop holds only its events).
// Each Raise method calls its event on every sink advised on the _ICryptoLightEvents connection point.
using CryptoLightLib;

namespace Stubs
{
    public class CryptoLightStandIn : ConnectionPointStandIn<_ICryptoLightEvents>
    {
        public void RaiseError(int number, string description) => Raise(sink => sink.Error(number, description));

        public void RaiseProcessingStarted() => Raise(sink => sink.ProcessingStarted());

        public void RaiseProcessingEnded() => Raise(sink => sink.ProcessingEnded());

        public void RaiseProcessingStatus(int percent) => Raise(sink => sink.ProcessingStatus(percent));
    }
}
