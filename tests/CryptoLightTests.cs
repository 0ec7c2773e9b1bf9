using System;
using System.Collections.Generic;
using CryptoLightLib;
using Stubs;
using Xunit;

namespace Tests
{
    public class CryptoLightTests
    {
        [Fact]
        public void EachEventRunsOnlyItsOwnHandlersWithItsArguments()
        {
            var component = new CryptoLightStandIn();
            var events = ComEventHookup.Connect<_ICryptoLightEvents_Event>(component);
            var calls = new List<string>();
            events.Error += (number, description) => calls.Add("Error " + number + " " + description);
            events.ProcessingStarted += () => calls.Add("ProcessingStarted");
            events.ProcessingEnded += () => calls.Add("ProcessingEnded");
            events.ProcessingStatus += percent => calls.Add("ProcessingStatus " + percent);

            // Each raise runs synchronously in this order, so calls must hold exactly one entry
            // per event, in order, each with its own arguments.
            component.RaiseError(7, "bad key");
            component.RaiseProcessingStarted();
            component.RaiseProcessingStatus(40);
            component.RaiseProcessingEnded();

            Assert.Equal(new[] { "Error 7 bad key", "ProcessingStarted", "ProcessingStatus 40", "ProcessingEnded" }, calls);
        }

        [Fact]
        public void TheFourEventsShareOneHelperListUntilTheLastRemoval()
        {
            var component = new CryptoLightStandIn();
            var events = ComEventHookup.Connect<_ICryptoLightEvents_Event>(component);
            int started = 0, status = 0;
            _ICryptoLightEvents_ProcessingStartedEventHandler startedHandler = () => started++;
            _ICryptoLightEvents_ProcessingStatusEventHandler statusHandler = percent => status++;
            events.ProcessingStarted += startedHandler;
            events.ProcessingStatus += statusHandler;

            // A new lambda is not equal to statusHandler, so this removes nothing and the raise of
            // 50 still counts once.
            events.ProcessingStatus -= percent => status++;
            component.RaiseProcessingStatus(50);
            events.ProcessingStatus -= statusHandler;
            // startedHandler keeps the sink advised, so started rises to 1, while the raise of 60
            // finds no status handler and status stays at 1.
            component.RaiseProcessingStarted();
            component.RaiseProcessingStatus(60);
            Assert.Equal(1, started);
            Assert.Equal(1, status);

            // With every handler gone, the test expects this last removal to throw
            // ArgumentException and to leave no sink advised on the component.
            Assert.Throws<ArgumentException>(() => events.ProcessingStarted -= startedHandler);
            Assert.Empty(component.Sinks);
        }
    }
}
