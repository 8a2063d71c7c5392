using System;

namespace IXVOTIX
{
    // Holds the new measurement data
    public class MeasurementDataEventArgs : EventArgs
    {
        public readonly SignalPacket Packet;
        public MeasurementDataEventArgs(SignalPacket packet)
        {
            this.Packet = packet;
        }
    }

    // Holds the new device data
    public class DeviceChangedEventArgs : EventArgs
    {
        public readonly DeviceStatus Status;
        public readonly ulong Number; // Serial number of the device
        public readonly bool IsConnected; // If there is a device connected
        public DeviceChangedEventArgs(DeviceStatus status, ulong number)
        {
            this.Status = status;
            this.Number = number;
            // Only DeviceStatus.None counts as disconnected, so demo mode also reports IsConnected
            // as true.
            this.IsConnected = status == DeviceStatus.None ? false : true;
        }
    }
}
