/*
 * Types that cross the wire to and from the XTUIAPI service. There are three [DataContract]
 * classes, three enums and one EventArgs wrapper per callback kind. The DataContractSerializer
 * carries only the properties marked [DataMember]. Each wrapper takes its value in the constructor
 * and exposes it read-only to event handlers.
 */
using System;
using System.Runtime.Serialization;

namespace XTUI_MAPS.Interfaces
{
    /// <summary>
    /// A preset is addressed by all three strings together; an unmarked property added here would
    /// not be sent.
    /// </summary>
    [DataContract]
    public class ColumnPresetID
    {
        [DataMember] public string Usecase { get; set; }
        [DataMember] public string BeamType { get; set; }
        [DataMember] public string Name { get; set; }
    }

    [DataContract]
    public class SlicerCuttingParameters
    {
        [DataMember] public double SliceThickness { get; set; }
    }

    [DataContract]
    public class PolishingUsecaseParameters
    {
        [DataMember] public double Depth { get; set; }
    }

    /// <summary>
    /// Enums without [DataContract] are serialized by member name, so both ends need the same
    /// names.
    /// </summary>
    public enum SampleSlicingStatus { Idle, Running, Finished }
    /// <summary>
    /// It has the same members as SampleSlicingStatus but is a separate type; its first member,
    /// Idle, is the default value.
    /// </summary>
    public enum PolishingUsecaseState { Idle, Running, Finished }
    /// <summary>
    /// This is the result type of ShowUserGuidance.
    /// </summary>
    public enum OperationResult { Success, Failure }

    public class ColumnPresetID_EventArgs : EventArgs
    {
        public ColumnPresetID_EventArgs(ColumnPresetID data) => Data = data;
        public ColumnPresetID Data { get; }
    }

    public class SlicerCuttingParameters_EventArgs : EventArgs
    {
        public SlicerCuttingParameters_EventArgs(SlicerCuttingParameters data) => Data = data;
        public SlicerCuttingParameters Data { get; }
    }

    public class PolishingUsecaseState_EventArgs : EventArgs
    {
        public PolishingUsecaseState_EventArgs(PolishingUsecaseState data) => Data = data;
        public PolishingUsecaseState Data { get; }
    }

    public class SampleSlicingStatus_EventArgs : EventArgs
    {
        public SampleSlicingStatus_EventArgs(SampleSlicingStatus data) => Data = data;
        public SampleSlicingStatus Data { get; }
    }

    public class PolishingUsecaseParameters_EventArgs : EventArgs
    {
        public PolishingUsecaseParameters_EventArgs(PolishingUsecaseParameters data) => Data = data;
        public PolishingUsecaseParameters Data { get; }
    }

    public class Message_EventArgs : EventArgs
    {
        /// <summary>
        /// Text messages carry a command plus a string; MessageData_EventArgs is the byte form.
        /// </summary>
        public Message_EventArgs(string command, string data) { Command = command; Data = data; }
        public string Command { get; }
        public string Data { get; }
    }

    public class MessageData_EventArgs : EventArgs
    {
        /// <summary>
        /// The array reference is stored as given, not copied, so later changes to it by the sender
        /// show through Data.
        /// </summary>
        public MessageData_EventArgs(string command, byte[] data) { Command = command; Data = data; }
        public string Command { get; }
        public byte[] Data { get; }
    }
}
