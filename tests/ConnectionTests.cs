/*
 * xUnit tests that host the stub service in-process over net.tcp and drive the client against it.
 * Each instance redirects Console output to its own StringWriter, so lines printed by both client
 * and service can be checked. Dispose aborts the host. One test checks that the watchdog reports
 * availability once a service appears at a non-default address. The other runs the example's Main
 * and compares every printed line.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Stubs;
using Xunit;
using XTUI_MAPS.ClientProxy;
using XTUI_MAPS.Interfaces;

namespace Tests
{
    public class ConnectionTests : IDisposable
    {
        /// <summary>
        /// Client and service share this writer because both run in the test process.
        /// </summary>
        private readonly StringWriter output = new StringWriter();
        private ServiceHost host;

        public ConnectionTests() => Console.SetOut(output);

        /// <summary>
        /// Abort stops the host at once even with sessions still open.
        /// </summary>
        public void Dispose() => host?.Abort();

        private void Open(int port = 8731) => host = XTUIAPIService.Open($"net.tcp://localhost:{port}/XTUIAPI");

        [Fact]
        public void WatchdogConnectsOnceTheServiceAtTheGivenHostAndPortIsUp()
        {
            // Nothing listens on 8742 yet, so the call below is expected to fail.
            IXTUIAPI_Connection api = new XTUIAPI_Connection("XTUIAPI", "127.0.0.1", 8742);
            Assert.Throws<EndpointNotFoundException>(() => api.LockSlicerControls());
            object sender = null;
            // sender is set only by a true event, so the wait ends when the watchdog connects, and
            // it must be api itself.
            api.AvailabilityStateChanged += (s, e) => sender = e.IsAvailable ? s : null;
            api.StartConnectionWatchdog();
            Open(8742);
            // With a tick each second, five seconds allows several retries.
            Assert.True(SpinWait.SpinUntil(() => sender == api, 5000));
            api.StopConnectionWatchdog();
        }

        [Fact]
        public void EveryCallAndEventOfTheExample()
        {
            Open();
            // Empty stdin makes the example's final ReadLine return at once.
            Console.SetIn(new StringReader(""));
            Example.Program.Main(new string[0]);
            // These are stub console commands, delivered as callbacks to every open session, the
            // example's included.
            XTUIAPIService.Handle("state Running");
            XTUIAPIService.Handle("message Start go now");
            XTUIAPIService.Handle("data Blob xyz");
            var expected = @"available: True
LockSlicerControls 
thickness changed: 0.5
status changed: Running
depth changed: 2
preset changed: Fine
thickness 0.5, status Running, depth 2
state Idle, presets <presets/>, preset <preset/>, guidance Success
ShowUserGuidance Slicing 1
CloseUserGuidance 
NotifyAllPossibleApplicationStates Idle Slicing
NotifyApplicationStateChange Slicing
UnlockSlicerControls 
Press Enter to end.
state changed: Running
message: Start go now
data: Blob xyz
".Split('\n').OrderBy(line => line);
            // This wait is bounded and its result is ignored; a shortfall shows up in the assert
            // that follows.
            SpinWait.SpinUntil(() => output.ToString().Split('\n').Length == expected.Count(), 5000);
            Assert.Equal(expected, output.ToString().Split('\n').OrderBy(line => line));
            // A fresh session still reads Running, because the stub keeps values in a static
            // dictionary.
            var api = new XTUIAPI_Connection("XTUIAPI");
            Assert.Equal(PolishingUsecaseState.Running, api.GetPolishingUsecaseState());
            // An empty guidance name yields Failure.
            Assert.Equal(OperationResult.Failure, api.ShowUserGuidance("", 1));
        }
    }
}
