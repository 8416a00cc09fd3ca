/*
 * Turns service-to-client notifications into .NET events. Each On method wraps its arguments in
 * the matching EventArgs type and raises the event of the same kind, with the IXTUIAPI given to
 * the constructor as the sender. Subscribers therefore see the API connection as the source rather
 * than this resolver.
 */
using System;
using System.ServiceModel;
using XTUI_MAPS.Interfaces;

namespace XTUI_MAPS.ClientProxy
{
    /// <summary>
    /// The binding must support ordered delivery, so notifications are raised in the order the
    /// service sent them.
    /// </summary>
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant, UseSynchronizationContext = false)]
    public class XTUIAPICallbackEventResolver : IXTUIAPICallback, IXTUIAPICallbackEvents
    {

        /// <summary>
        /// Used only as the sender of every raised event, so it may be null if the constructor was
        /// given null.
        /// </summary>
        protected IXTUIAPI instance = null;

        public XTUIAPICallbackEventResolver(IXTUIAPI instance)
        {
            this.instance = instance;
        }

        public event EventHandler<ColumnPresetID_EventArgs> ColumnPresetChanged;
        public void OnColumnPresetChanged(ColumnPresetID data)
        {
            // The null-conditional invoke drops the notification when nothing is subscribed;
            // nothing is queued for later subscribers.
            ColumnPresetChanged?.Invoke(instance, new ColumnPresetID_EventArgs(data));
        }

        public event EventHandler<SlicerCuttingParameters_EventArgs> SlicerCuttingParametersChanged;
        public void OnSlicerCuttingParametersChanged(SlicerCuttingParameters data){
            SlicerCuttingParametersChanged?.Invoke(instance, new SlicerCuttingParameters_EventArgs(data));
        }

        public event EventHandler<PolishingUsecaseState_EventArgs> PolishingUsecaseStateChanged;
        public void OnPolishingUsecaseStateChanged(PolishingUsecaseState data)
        {
            PolishingUsecaseStateChanged?.Invoke(instance, new PolishingUsecaseState_EventArgs(data));
        }

        public event EventHandler<SampleSlicingStatus_EventArgs> SampleSlicingStatusChanged;
        public void OnSampleSlicingStatusChanged(SampleSlicingStatus data)
        {
            SampleSlicingStatusChanged?.Invoke(instance, new SampleSlicingStatus_EventArgs(data));
        }

        public event EventHandler<PolishingUsecaseParameters_EventArgs> PolishingUsecaseParametersChanged;
        public void OnPolishingUsecaseParametersChanged(PolishingUsecaseParameters data)
        {
            PolishingUsecaseParametersChanged?.Invoke(instance, new PolishingUsecaseParameters_EventArgs(data));
        }

        public event EventHandler<Message_EventArgs> MessageArrived;
        public void OnSendMessage(string command, string data)
        {
            // The command string and its text payload both pass to handlers unchanged;
            // MessageDataArrived is the byte-array counterpart.
            MessageArrived?.Invoke(instance, new Message_EventArgs(command, data));
        }

        public event EventHandler<MessageData_EventArgs> MessageDataArrived;
        public void OnSendMessageData(string command, byte[] data)
        {
            MessageDataArrived?.Invoke(instance, new MessageData_EventArgs(command, data));
        }
    }
}
