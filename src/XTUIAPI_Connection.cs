/*
 * Client-side proxy for the XTUI API over a bidirectional WCF connection. The constructor
 * registers a callback resolver with this object as its API instance, so events raised by that
 * resolver report this connection as sender. Each event here keeps no handler list of its own: it
 * forwards add and remove either to Callbacks or to the base AvailabilityChanged event. Every
 * operation calls CheckAvailability first and then forwards its arguments unchanged to the
 * same-named method on channel, returning the service's result where there is one.
 */
using System;
using System.ServiceModel;
using WCFBidirectionalConnection;
using WCFBidirectionalConnection.Interfaces;
using XTUI_MAPS.Interfaces;

namespace XTUI_MAPS.ClientProxy
{
    public class XTUIAPI_Connection : WCFClientConnectionWrapper<IXTUIAPI, IXTUIAPICallback, IXTUIAPICallbackEvents>, IXTUIAPI_Connection
    {
        /// <summary>
        /// Passes a null host and port -1 to the full constructor, so only the config string is
        /// supplied.
        /// </summary>
        public XTUIAPI_Connection(string config) : this(config, null, -1)
        {
        }

        public XTUIAPI_Connection(string config, string host, int port) : base(config, host, port)
        {
            // Registering here, with this as the instance, means callback events name this
            // connection as sender instead of the resolver.
            SetCallbackEventResolver(new XTUIAPICallbackEventResolver(this));
        }

        /// <summary>
        /// Renames the base AvailabilityChanged event; subscribing here is the same as subscribing
        /// to it directly.
        /// </summary>
        public event EventHandler<AvailabilityEventArgs> AvailabilityStateChanged { add => this.AvailabilityChanged += value; remove => this.AvailabilityChanged -= value; }
        /// <summary>
        /// The handler is stored on Callbacks, not on this object, so it is raised there when the
        /// service pushes the matching notification.
        /// </summary>
        public event EventHandler<SlicerCuttingParameters_EventArgs> SlicerCuttingParametersChanged { add => this.Callbacks.SlicerCuttingParametersChanged += value; remove => this.Callbacks.SlicerCuttingParametersChanged -= value; }
        public event EventHandler<SampleSlicingStatus_EventArgs> SampleSlicingStatusChanged { add => this.Callbacks.SampleSlicingStatusChanged += value; remove => this.Callbacks.SampleSlicingStatusChanged -= value; }
        public event EventHandler<PolishingUsecaseParameters_EventArgs> PolishingUsecaseParametersChanged { add => this.Callbacks.PolishingUsecaseParametersChanged += value; remove => this.Callbacks.PolishingUsecaseParametersChanged -= value; }
        public event EventHandler<PolishingUsecaseState_EventArgs> PolishingUsecaseStateChanged { add => this.Callbacks.PolishingUsecaseStateChanged += value; remove => this.Callbacks.PolishingUsecaseStateChanged -= value; }
        public event EventHandler<ColumnPresetID_EventArgs> ColumnPresetChanged { add => this.Callbacks.ColumnPresetChanged += value; remove => this.Callbacks.ColumnPresetChanged -= value; }
        public event EventHandler<Message_EventArgs> MessageArrived { add => this.Callbacks.MessageArrived += value; remove => this.Callbacks.MessageArrived -= value; }
        public event EventHandler<MessageData_EventArgs> MessageDataArrived { add => this.Callbacks.MessageDataArrived += value; remove => this.Callbacks.MessageDataArrived -= value; }

        public void LockSlicerControls()
        {
            // The availability check comes before every remote call, so no operation reaches
            // channel without it.
            CheckAvailability();
            // LockSlicerControls and UnlockSlicerControls are separate calls; nothing here tracks
            // whether the controls are currently locked.
            channel.LockSlicerControls();
        }

        public void UnlockSlicerControls()
        {
            CheckAvailability();
            channel.UnlockSlicerControls();
        }

        public void SetSlicerCuttingParameters(SlicerCuttingParameters pars)
        {
            CheckAvailability();
            channel.SetSlicerCuttingParameters(pars);
        }

        public SlicerCuttingParameters GetSlicerCuttingParameters()
        {
            CheckAvailability();
            return channel.GetSlicerCuttingParameters();
        }

        public void SetSampleSlicingStatus(SampleSlicingStatus pars)
        {
            CheckAvailability();
            channel.SetSampleSlicingStatus(pars);
        }

        public SampleSlicingStatus GetSampleSlicingStatus()
        {
            CheckAvailability();
            return channel.GetSampleSlicingStatus();
        }

        public void SetPolishingUsecaseParameters(PolishingUsecaseParameters pars)
        {
            CheckAvailability();
            channel.SetPolishingUsecaseParameters(pars);
        }

        public PolishingUsecaseParameters GetPolishingUsecaseParameters()
        {
            CheckAvailability();
            return channel.GetPolishingUsecaseParameters();
        }

        public PolishingUsecaseState GetPolishingUsecaseState()
        {
            CheckAvailability();
            return channel.GetPolishingUsecaseState();
        }

        /// <summary>
        /// The preset set for a usecase and beam type is sent as one XML string, which is passed
        /// through unparsed.
        /// </summary>
        public void SetColumnPresets(string Usecase, string beamtype, string dataInXMLformat)
        {
            CheckAvailability();
            channel.SetColumnPresets(Usecase, beamtype, dataInXMLformat);
        }

        public string GetColumnPresets(string Usecase, string beamtype)
        {
            CheckAvailability();
            return channel.GetColumnPresets(Usecase, beamtype);
        }

        /// <summary>
        /// Addresses a single preset by ColumnPresetID, the same type that ColumnPresetChanged
        /// carries to subscribers.
        /// </summary>
        public void SetColumnPreset(ColumnPresetID presetID, string dataInXMLformat)
        {
            CheckAvailability();
            channel.SetColumnPreset(presetID, dataInXMLformat);
        }

        public string GetColumnPreset(ColumnPresetID presetID)
        {
            CheckAvailability();
            return channel.GetColumnPreset(presetID);
        }

        /// <summary>
        /// Returns the service's OperationResult unchanged; page is forwarded without any range
        /// check.
        /// </summary>
        public OperationResult ShowUserGuidance(string userGuidance, int page)
        {
            CheckAvailability();
            return channel.ShowUserGuidance(userGuidance, page);
        }

        public void CloseUserGuidance()
        {
            CheckAvailability();
            channel.CloseUserGuidance();
        }
        public void NotifyApplicationStateChange(string reportedState)
        {
            CheckAvailability();
            channel.NotifyApplicationStateChange(reportedState);
        }
        /// <summary>
        /// Sends the full list of states in one call, while NotifyApplicationStateChange reports a
        /// single current state.
        /// </summary>
        public void NotifyAllPossibleApplicationStates(string[] reportedStates)
        {
            CheckAvailability();
            channel.NotifyAllPossibleApplicationStates(reportedStates);
        }

        /// <summary>
        /// These explicit implementations can be reached only through IClientProxy, and they
        /// forward to the base class's watchdog methods.
        /// </summary>
        void IClientProxy.StartConnectionWatchdog()
        {
            StartConnectionWatchdog();
        }

        void IClientProxy.StopConnectionWatchdog()
        {
            StopConnectionWatchdog();
        }
    }
}
