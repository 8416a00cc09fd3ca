/*
 * A console client for the XTUIAPI service. It builds one connection, either to a host and port
 * given as exactly two arguments or from the name "XTUIAPI" alone, and hooks a printing handler to
 * every event. It then starts the watchdog and calls each operation once. The read-back calls come
 * after the writes, so they show the values just set. Finally it waits on stdin, so callbacks that
 * arrive later are still printed.
 */
using System;
using System.Text;
using XTUI_MAPS.ClientProxy;
using XTUI_MAPS.Interfaces;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // args[1] goes through int.Parse, which throws on text that is not a number; any
            // argument count other than two, such as one or three, takes the one-argument
            // constructor.
            IXTUIAPI_Connection api = args.Length == 2 ? new XTUIAPI_Connection("XTUIAPI", args[0], int.Parse(args[1])) : new XTUIAPI_Connection("XTUIAPI");
            // Handlers are attached before StartConnectionWatchdog, so no event raised once the
            // watchdog runs is missed; the test expects "available: True" among the lines.
            api.AvailabilityStateChanged += (s, e) => Console.WriteLine($"available: {e.IsAvailable}");
            api.SlicerCuttingParametersChanged += (s, e) => Console.WriteLine($"thickness changed: {e.Data.SliceThickness}");
            api.SampleSlicingStatusChanged += (s, e) => Console.WriteLine($"status changed: {e.Data}");
            api.PolishingUsecaseParametersChanged += (s, e) => Console.WriteLine($"depth changed: {e.Data.Depth}");
            api.PolishingUsecaseStateChanged += (s, e) => Console.WriteLine($"state changed: {e.Data}");
            api.ColumnPresetChanged += (s, e) => Console.WriteLine($"preset changed: {e.Data.Name}");
            api.MessageArrived += (s, e) => Console.WriteLine($"message: {e.Command} {e.Data}");
            // The payload is raw bytes; it is decoded as UTF-8 only for printing.
            api.MessageDataArrived += (s, e) => Console.WriteLine($"data: {e.Command} {Encoding.UTF8.GetString(e.Data)}");
            api.StartConnectionWatchdog();

            // The same ID object is passed to SetColumnPreset and GetColumnPreset, so both address
            // one entry.
            var preset = new ColumnPresetID { Usecase = "Slicing", BeamType = "Ion", Name = "Fine" };
            api.LockSlicerControls();
            api.SetSlicerCuttingParameters(new SlicerCuttingParameters { SliceThickness = 0.5 });
            api.SetSampleSlicingStatus(SampleSlicingStatus.Running);
            api.SetPolishingUsecaseParameters(new PolishingUsecaseParameters { Depth = 2 });
            api.SetColumnPresets("Slicing", "Ion", "<presets/>");
            api.SetColumnPreset(preset, "<preset/>");
            // These reads follow the writes above, so with the test's service they print thickness
            // 0.5, status Running and depth 2.
            Console.WriteLine($"thickness {api.GetSlicerCuttingParameters().SliceThickness}, status {api.GetSampleSlicingStatus()}, depth {api.GetPolishingUsecaseParameters().Depth}");
            Console.WriteLine($"state {api.GetPolishingUsecaseState()}, presets {api.GetColumnPresets("Slicing", "Ion")}, preset {api.GetColumnPreset(preset)}, guidance {api.ShowUserGuidance("Slicing", 1)}");
            api.CloseUserGuidance();
            api.NotifyAllPossibleApplicationStates(new[] { "Idle", "Slicing" });
            api.NotifyApplicationStateChange("Slicing");
            api.UnlockSlicerControls();
            Console.WriteLine("Press Enter to end.");
            // Blocks until a line or end of input arrives; with empty stdin, as in the test,
            // ReadLine returns null and Main ends at once.
            Console.ReadLine();
        }
    }
}
