/*
 * This is the WCF duplex contract. IXTUIAPI holds the request/reply operations a client calls on
 * the service. Its CallbackContract names IXTUIAPICallback, the one-way calls the service makes
 * back to a client over the same session. IXTUIAPICallbackEvents mirrors each callback as a .NET
 * event whose args wrap the callback's parameter. IXTUIAPI_Connection joins the operations, those
 * events, IClientProxy's watchdog start and stop, and an availability event into the single object
 * a client program uses.
 */
using System;
using System.ServiceModel;
using WCFBidirectionalConnection;
using WCFBidirectionalConnection.Interfaces;

namespace XTUI_MAPS.Interfaces
{
    /// <summary>
    /// A callback contract needs a session-capable binding such as NetTcpBinding; the service
    /// reaches the caller through OperationContext.GetCallbackChannel.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IXTUIAPICallback))]
    public interface IXTUIAPI
    {
        /// <summary>
        /// These operations are not one-way, so even a void call waits for the service's reply or
        /// fault.
        /// </summary>
        [OperationContract] void LockSlicerControls();
        [OperationContract] void UnlockSlicerControls();
        [OperationContract] void SetSlicerCuttingParameters(SlicerCuttingParameters pars);
        [OperationContract] SlicerCuttingParameters GetSlicerCuttingParameters();
        [OperationContract] void SetSampleSlicingStatus(SampleSlicingStatus pars);
        [OperationContract] SampleSlicingStatus GetSampleSlicingStatus();
        [OperationContract] void SetPolishingUsecaseParameters(PolishingUsecaseParameters pars);
        [OperationContract] PolishingUsecaseParameters GetPolishingUsecaseParameters();
        [OperationContract] PolishingUsecaseState GetPolishingUsecaseState();
        /// <summary>
        /// Parameter names become message element names, so a rename, including the capitalized
        /// Usecase, has to be made on both ends.
        /// </summary>
        [OperationContract] void SetColumnPresets(string Usecase, string beamtype, string dataInXMLformat);
        [OperationContract] string GetColumnPresets(string Usecase, string beamtype);
        [OperationContract] void SetColumnPreset(ColumnPresetID presetID, string dataInXMLformat);
        [OperationContract] string GetColumnPreset(ColumnPresetID presetID);
        [OperationContract] OperationResult ShowUserGuidance(string userGuidance, int page);
        [OperationContract] void CloseUserGuidance();
        [OperationContract] void NotifyApplicationStateChange(string reportedState);
        [OperationContract] void NotifyAllPossibleApplicationStates(string[] reportedStates);
    }

    /// <summary>
    /// IsOneWay lets the service send without waiting for the client's handler to finish; one-way
    /// operations have to return void.
    /// </summary>
    public interface IXTUIAPICallback
    {
        [OperationContract(IsOneWay = true)] void OnColumnPresetChanged(ColumnPresetID data);
        [OperationContract(IsOneWay = true)] void OnSlicerCuttingParametersChanged(SlicerCuttingParameters data);
        [OperationContract(IsOneWay = true)] void OnPolishingUsecaseStateChanged(PolishingUsecaseState data);
        [OperationContract(IsOneWay = true)] void OnSampleSlicingStatusChanged(SampleSlicingStatus data);
        [OperationContract(IsOneWay = true)] void OnPolishingUsecaseParametersChanged(PolishingUsecaseParameters data);
        /// <summary>
        /// There are two message forms, text and raw bytes; they surface as MessageArrived and
        /// MessageDataArrived.
        /// </summary>
        [OperationContract(IsOneWay = true)] void OnSendMessage(string command, string data);
        [OperationContract(IsOneWay = true)] void OnSendMessageData(string command, byte[] data);
    }

    /// <summary>
    /// There is one event per callback method, in the same order, each with the args type that
    /// wraps that method's parameter.
    /// </summary>
    public interface IXTUIAPICallbackEvents
    {
        event EventHandler<ColumnPresetID_EventArgs> ColumnPresetChanged;
        event EventHandler<SlicerCuttingParameters_EventArgs> SlicerCuttingParametersChanged;
        event EventHandler<PolishingUsecaseState_EventArgs> PolishingUsecaseStateChanged;
        event EventHandler<SampleSlicingStatus_EventArgs> SampleSlicingStatusChanged;
        event EventHandler<PolishingUsecaseParameters_EventArgs> PolishingUsecaseParametersChanged;
        event EventHandler<Message_EventArgs> MessageArrived;
        event EventHandler<MessageData_EventArgs> MessageDataArrived;
    }

    /// <summary>
    /// The example uses the connection only through this interface.
    /// </summary>
    public interface IXTUIAPI_Connection : IXTUIAPI, IXTUIAPICallbackEvents, IClientProxy
    {
        event EventHandler<AvailabilityEventArgs> AvailabilityStateChanged;
    }
}
