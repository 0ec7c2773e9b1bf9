// Runs what each library offers a caller on the stand-ins in stubs/.
using System;
using AxNETCommOCX;
using CryptoLightLib;
using NETCommOCX;
using Stubs;

static class Program
{
    static void Main(string[] args)
    {
        var control = new NETCommStandIn();
        _NETComm netComm = control;
        // Each argument that is given replaces its default; with no arguments, the settings string
        // and replacement character shown here are used.
        string settings = args.Length > 0 ? args[0] : "9600,N,8,1";
        string parityReplace = args.Length > 1 ? args[1] : "?";
        // The setters take their values by ref, as the interop signature declares, so the values
        // must be held in local variables rather than passed as literals.
        netComm.set_Settings(ref settings);
        netComm.set_ParityReplace(ref parityReplace);
        Console.WriteLine("Settings: " + netComm.get_Settings() + ", ParityReplace: " + netComm.get_ParityReplace());
        netComm.About();

        // RaiseOnComm calls only the sinks advised on control, so the handler below runs only
        // through a sink that the created provider advises on it.
        var events = ComEventHookup.Connect<__NETComm_Event>(control);
        events.OnComm += () => Console.WriteLine("OnComm handler ran");
        control.RaiseOnComm();

        using (var axNETComm = new AxNETComm())
        {
            axNETComm.OnComm += (sender, e) => Console.WriteLine("AxNETComm.OnComm sender: " + sender.GetType().Name);
            var hostedControl = new NETCommStandIn();
            // The cookie is discarded, so this sink is never unadvised.
            hostedControl.Advise(new AxNETCommEventMulticaster(axNETComm), out _);
            hostedControl.RaiseOnComm();
        }

        var component = new CryptoLightStandIn();
        var cryptoLight = ComEventHookup.Connect<_ICryptoLightEvents_Event>(component);
        cryptoLight.Error += (number, description) => Console.WriteLine("Error: " + number + " " + description);
        cryptoLight.ProcessingStarted += () => Console.WriteLine("ProcessingStarted");
        cryptoLight.ProcessingStatus += percent => Console.WriteLine("ProcessingStatus: " + percent + "%");
        cryptoLight.ProcessingEnded += () => Console.WriteLine("ProcessingEnded");
        component.RaiseError(5, "key not found");
        component.RaiseProcessingStarted();
        component.RaiseProcessingStatus(50);
        component.RaiseProcessingEnded();
    }
}
