using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using static IXVOTIX.Tests.TestHelpers;

namespace IXVOTIX.Tests
{
    public class DeviceStandInTests
    {
        // The device stand-in (stubs/ftd2xx.c) reads this variable on every driver call.
        private const string DeviceVariable = "IXVOTIX_DEVICE";

        [Fact]
        public void DetectsEachDeviceAndCapturesAnOscilloscopePacket()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                AppSignalManager manager = new AppSignalManager();
                DeviceStatus status = DeviceStatus.None;
                SignalPacket packet = null;
                manager.DeviceChanged += (s, e) => status = e.Status;
                manager.MeasurementData += (s, e) => packet = packet ?? e.Packet;
                // Start/Stop reach the manager from the oscilloscope tools panel (through
                // EventManager); the panel needs the pictures, so its handler is called directly.
                MethodInfo startStop = typeof(AppSignalManager).GetMethod("EventManager_PanelToolsOscilloscopeStartStopClick", BindingFlags.Instance | BindingFlags.NonPublic);

                foreach (var device in new[] { Tuple.Create("4", DeviceStatus.Device4Ch), Tuple.Create("2", DeviceStatus.Device2Ch) })
                {
                    // Unplugged between the two devices, as the program only rereads a device
                    // after it was gone.
                    Environment.SetEnvironmentVariable(DeviceVariable, null);
                    Assert.True(Pump(() => status == DeviceStatus.None, 6000));
                    Environment.SetEnvironmentVariable(DeviceVariable, device.Item1);
                    Assert.True(Pump(() => status == device.Item2, 6000), "not detected: " + device.Item2);

                    packet = null;
                    startStop.Invoke(manager, new object[] { null, new StartStopClickEventArgs(true) });
                    Assert.True(Pump(() => packet != null, 5000), "no packet");
                    startStop.Invoke(manager, new object[] { null, new StartStopClickEventArgs(false) });
                    Assert.True(packet.IsValid);
                    Assert.Equal(500, packet.DataA.Length);
                    // Channels A and B (the default channel mode) carry the test signal, not a
                    // flat centre line.
                    Assert.True(packet.DataA.Max() - packet.DataA.Min() > 1.0);
                    Assert.True(packet.DataB.Max() - packet.DataB.Min() > 1.0);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(DeviceVariable, null);
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
