// Stand-in for the XTUIAPI service, which runs in the instrument's control program on another computer.
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text;
using XTUI_MAPS.Interfaces;

namespace Stubs
{
    public class XTUIAPIService : IXTUIAPI
    {
        private static readonly ConcurrentDictionary<string, IXTUIAPICallback> clients = new ConcurrentDictionary<string, IXTUIAPICallback>();
        private static readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

        // Made on a session's first call, so each client is kept once.
        public XTUIAPIService() => clients[OperationContext.Current.SessionId] = OperationContext.Current.GetCallbackChannel<IXTUIAPICallback>();

        public static ServiceHost Open(string address)
        {
            var host = new ServiceHost(typeof(XTUIAPIService));
            host.AddServiceEndpoint(typeof(IXTUIAPI), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            Open(args.Length > 0 ? args[0] : "net.tcp://localhost:8731/XTUIAPI");
            Console.WriteLine("Type: message|data COMMAND TEXT, or state Idle|Running|Finished");
            for (string line; (line = Console.ReadLine()) != null;)
                Handle(line);
        }

        public static void Handle(string line)
        {
            var words = line.Split(new[] { ' ' }, 3);
            Array.Resize(ref words, 3);
            if (words[0] == "message")
                Send(c => c.OnSendMessage(words[1], words[2]));
            else if (words[0] == "data")
                Send(c => c.OnSendMessageData(words[1], Encoding.UTF8.GetBytes(words[2] ?? "")));
            else if (words[0] == "state" && Enum.TryParse(words[1], out PolishingUsecaseState state))
                Set(state, c => c.OnPolishingUsecaseStateChanged(state));
            else
                Console.WriteLine($"unknown: {line}");
        }

        private static void Send(Action<IXTUIAPICallback> callback)
        {
            foreach (var client in clients)
                try { callback(client.Value); }
                catch (Exception) { clients.TryRemove(client.Key, out _); }
        }

        private static void Set<T>(T value, Action<IXTUIAPICallback> callback, string key = null)
        {
            values[key ?? typeof(T).Name] = value;
            Send(callback);
        }

        private static T Get<T>(string key = null) => values.TryGetValue(key ?? typeof(T).Name, out var value) ? (T)value : default;
        private static string Key(ColumnPresetID id) => $"{id.Usecase}/{id.BeamType}/{id.Name}";
        private static void Print(object detail = null, [CallerMemberName] string call = null) => Console.WriteLine($"{call} {detail}");

        public void LockSlicerControls() => Print();
        public void UnlockSlicerControls() => Print();
        public void SetSlicerCuttingParameters(SlicerCuttingParameters pars) => Set(pars, c => c.OnSlicerCuttingParametersChanged(pars));
        public SlicerCuttingParameters GetSlicerCuttingParameters() => Get<SlicerCuttingParameters>();
        public void SetSampleSlicingStatus(SampleSlicingStatus pars) => Set(pars, c => c.OnSampleSlicingStatusChanged(pars));
        public SampleSlicingStatus GetSampleSlicingStatus() => Get<SampleSlicingStatus>();
        public void SetPolishingUsecaseParameters(PolishingUsecaseParameters pars) => Set(pars, c => c.OnPolishingUsecaseParametersChanged(pars));
        public PolishingUsecaseParameters GetPolishingUsecaseParameters() => Get<PolishingUsecaseParameters>();
        public PolishingUsecaseState GetPolishingUsecaseState() => Get<PolishingUsecaseState>();
        public void SetColumnPresets(string Usecase, string beamtype, string dataInXMLformat) => values[$"{Usecase}/{beamtype}"] = dataInXMLformat;
        public string GetColumnPresets(string Usecase, string beamtype) => Get<string>($"{Usecase}/{beamtype}");
        public void SetColumnPreset(ColumnPresetID presetID, string dataInXMLformat) => Set(dataInXMLformat, c => c.OnColumnPresetChanged(presetID), Key(presetID));
        public string GetColumnPreset(ColumnPresetID presetID) => Get<string>(Key(presetID));
        public void CloseUserGuidance() => Print();
        public void NotifyApplicationStateChange(string reportedState) => Print(reportedState);
        public void NotifyAllPossibleApplicationStates(string[] reportedStates) => Print(string.Join(" ", reportedStates));

        public OperationResult ShowUserGuidance(string userGuidance, int page)
        {
            Print($"{userGuidance} {page}");
            return string.IsNullOrEmpty(userGuidance) || page < 1 ? OperationResult.Failure : OperationResult.Success;
        }
    }
}
