using System;
using AxNETCommOCX;
using NETCommOCX;
using Stubs;
using Xunit;

namespace Tests
{
    public class NETCommTests
    {
        [Fact]
        public void OnCommRunsEveryHandlerAddedThroughTheEventInterface()
        {
            var control = new NETCommStandIn();
            var events = ComEventHookup.Connect<__NETComm_Event>(control);
            int first = 0, second = 0;
            __NETComm_OnCommEventHandler firstHandler = () => first++;
            events.OnComm += firstHandler;
            events.OnComm += () => second++;

            control.RaiseOnComm();
            // Only firstHandler is removed, so the second raise runs just the other handler: first
            // ends at 1 and second at 2.
            events.OnComm -= firstHandler;
            control.RaiseOnComm();

            Assert.Equal(1, first);
            Assert.Equal(2, second);
        }

        [Fact]
        public void RemovingAHandlerNeverAddedChangesNothingAndTheLastRemovalUnadvises()
        {
            var control = new NETCommStandIn();
            var events = ComEventHookup.Connect<__NETComm_Event>(control);
            int calls = 0;
            __NETComm_OnCommEventHandler handler = () => calls++;

            // Neither this removal of a handler never added nor the removal of a new, unequal
            // lambda below changes anything, so one raise gives calls a value of 1.
            events.OnComm -= handler;
            events.OnComm += handler;
            events.OnComm -= () => calls++;
            control.RaiseOnComm();
            Assert.Equal(1, calls);

            Assert.Throws<ArgumentException>(() => events.OnComm -= handler);
            Assert.Empty(control.Sinks);
        }

        [Fact]
        public void AxNETCommRaisesOnCommWithItselfAsSender()
        {
            var control = new NETCommStandIn();
            using (var axNETComm = new AxNETComm())
            {
                control.Advise(new AxNETCommEventMulticaster(axNETComm), out _);
                // No handler is attached yet, so this raise must pass without error and set
                // nothing.
                control.RaiseOnComm();
                object sender = null;
                axNETComm.OnComm += (s, e) => sender = s;

                control.RaiseOnComm();

                Assert.Same(axNETComm, sender);
            }
        }
    }
}
