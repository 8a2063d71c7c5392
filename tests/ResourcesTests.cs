/*
 * Runs one demo-mode Sparkscope capture through the I/O manager, triggered on channel A at a fixed
 * level, and checks that the first packet received starts below that level and reaches it.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IXVOTIX.Tests
{
    public class ResourcesTests
    {
        // The demo device reads its waveforms from the embedded resources; a Sparkscope capture
        // triggered on channel A must show the trace rising through the trigger level.
        [Fact]
        public void DemoSparkscopeCaptureCrossesTriggerLevel()
        {
            const ushort level = 2600; // raw 12-bit counts, 2047.5 = 0
            IoManager io = new IoManager();
            IoDataReceivedEventArgs data = null;
            bool cancelled = false;
            // Only the first packet is kept, and the capture is cancelled at once; the resulting
            // cancel event ends the wait below.
            io.IoDataReceived += (s, e) => { if (data == null) data = e; io.IoCancel(); };
            io.IoCancelled += (s, e) => cancelled = true;
            io.SetDemoMode(true);
            io.SetIoWorkingMode(WorkingMode.Sparkscope);
            io.SetIoSynchroMode(SynchroMode.Auto);
            io.SetIoChannelMode(0x09);
            io.SetIoVoltageRangeA(1);
            io.SetIoVoltageRangeD(1);
            io.SetIoCouplingA(0x00);
            io.SetIoTimeRange(13);
            io.SetIoPretrigger(2048);
            io.SetIoSynchroChannel((byte)SynchroChannel.A);
            io.SetIoSynchroEdge(0x01, 0x01, 0x01, 0x01);
            io.SetIoSynchroLevel(false, level, 0, 0, 0);
            io.IoStart();
            // Waits at most about five seconds (500 rounds of 10 ms), processing window messages
            // each round, and stops early once cancelled.
            for (int i = 0; i < 500 && !cancelled; i++) { Application.DoEvents(); Thread.Sleep(10); }

            Assert.NotNull(data);
            Assert.True(data.IsValid);
            // The first sample below the level and a maximum at or above it together show the
            // trace rising through the trigger.
            Assert.True(data.DataA[0] < level);
            Assert.True(data.DataA.Max() >= level);
        }
    }
}
