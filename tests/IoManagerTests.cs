/*
 * Exercises IoManager in demo mode and AppSignalManager's device detection. DemoCapture configures
 * a fresh IoManager, starts it and pumps the Windows Forms message loop until the first data event
 * or ten seconds pass, then cancels. The second test calls AppSignalManager's private
 * device-checked handler through reflection and collects every DeviceChanged status it raises.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IXVOTIX.Tests
{
    public class IoManagerTests
    {
        // Runs one demo capture as AppSignalManager sets it up and returns the first data event.
        static IoDataReceivedEventArgs DemoCapture(WorkingMode mode, SynchroMode synchro, byte timeRange = 12, ushort pretrigger = 0)
        {
            IoManager io = new IoManager();
            IoDataReceivedEventArgs received = null;
            // Keeps only the first event and cancels on every event, so packets arriving before
            // cancellation cannot overwrite the returned one.
            io.IoDataReceived += (s, e) => { if (received == null) received = e; io.IoCancel(); };
            io.SetDemoMode(true);
            io.SetIoWorkingMode(mode);
            io.SetIoSynchroMode(synchro);
            io.SetIoChannelMode(0x03);
            io.SetIoVoltageRangeA(1);
            io.SetIoVoltageRangeB(1);
            io.SetIoTimeRange(timeRange);
            io.SetIoPretrigger(pretrigger);
            io.SetIoSynchroChannel(1);
            io.IoStart();
            Stopwatch watch = Stopwatch.StartNew();
            // Events are collected while DoEvents pumps messages; on timeout received stays null,
            // which the callers' NotNull asserts report.
            while (received == null && watch.ElapsedMilliseconds < 10000)
                Application.DoEvents();
            // Cancels again for the timeout path, where the handler never ran.
            io.IoCancel();
            return received;
        }

        [Fact]
        public void DemoCaptureGivesValidPacketsInOscilloscopeAndSparkscopeSingle()
        {
            IoDataReceivedEventArgs osc = DemoCapture(WorkingMode.Oscilloscope, SynchroMode.Auto);
            Assert.NotNull(osc);
            Assert.True(osc.IsValid);
            Assert.True(osc.DataA.Length > 2);

            IoDataReceivedEventArgs spark = DemoCapture(WorkingMode.Sparkscope, SynchroMode.Single);
            Assert.NotNull(spark);
            Assert.True(spark.IsValid);
            Assert.True(spark.DataA.Length > 2);

            // The fastest time base with the whole screen pretriggered shows the first filtered
            // samples: channel B's square wave stays at its ±256 counts around the centre.
            IoDataReceivedEventArgs early = DemoCapture(WorkingMode.Oscilloscope, SynchroMode.Auto, 1, 4095);
            Assert.All(early.DataB, v => Assert.InRange(v, 1700, 2400));
        }

        [Fact]
        public void DeviceNumberIsSortedByItsVersionWord()
        {
            AppSignalManager manager = new AppSignalManager();
            List<DeviceStatus> seen = new List<DeviceStatus>();
            manager.DeviceChanged += (s, e) => seen.Add(e.Status);
            // The handler is private, so it is looked up by name; a rename breaks this test at
            // Invoke with a null MethodInfo.
            MethodInfo check = typeof(AppSignalManager).GetMethod("IoManager_DeviceChecked", BindingFlags.NonPublic | BindingFlags.Instance);
            Action<ulong> number = n => check.Invoke(manager, new object[] { null, new DeviceCheckedEventArgs(n) });

            // Shifting by 48 places the value in the top 16-bit word with all lower bits zero, for
            // example 6 becomes 0x0006000000000000.
            number(6UL << 48);
            number(8UL << 48);
            number(7UL << 48);
            number(0x0123456789ABCDEFUL);
            number(0UL);

            // Each call is expected to raise DeviceChanged twice with the same status, so five
            // calls give ten entries in call order.
            Assert.Equal(new[] {
                DeviceStatus.Device2Ch, DeviceStatus.Device2Ch,
                DeviceStatus.Device4Ch, DeviceStatus.Device4Ch,
                DeviceStatus.None, DeviceStatus.None,
                DeviceStatus.DeviceDemo, DeviceStatus.DeviceDemo,
                DeviceStatus.None, DeviceStatus.None }, seen.ToArray());
        }
    }
}
