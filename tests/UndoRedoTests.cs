using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static IXVOTIX.Tests.TestHelpers;

namespace IXVOTIX.Tests
{
    public class UndoRedoTests
    {
        // Capture history of the Oscilloscope on the demo device, browsed with the keys as the
        // tools panel takes them from the main window.
        [Fact]
        public void AfterStopKeysReplayStoredPacketsAndNeverAnEmptySlot()
        {
            AppMainForm form = new AppMainForm();
            form.Show();
            Item(form, "miSettingsDemo").PerformClick();
            Assert.True(Pump(() => AppMainForm.IsDemoMode));
            List<SignalPacket> seen = new List<SignalPacket>();
            bool stopped = false;
            EventManager.SignalManagerMeasurementData += (s, e) => seen.Add(e.Packet);
            EventManager.SignalManagerMeasurementStop += (s, e) => stopped = true;
            Button start = Find<Button>(Find<PanelToolsOscilloscopeDemo>(form), b => "Start".Equals(b.Tag));
            start.PerformClick();
            Assert.True(Pump(() => seen.Count >= 3));
            start.PerformClick();
            Assert.True(Pump(() => stopped));
            SignalPacket[] live = seen.ToArray();

            System.Func<Keys, SignalPacket> key = k =>
            {
                seen.Clear();
                Raise("MainForm_KeyCommand", form, new KeyEventArgs(k));
                return seen.SingleOrDefault();
            };
            Assert.Same(live[live.Length - 2], key(Keys.PageDown));
            Assert.Same(live[0], key(Keys.Home));
            Assert.Null(key(Keys.PageDown));
            Assert.Same(live[1], key(Keys.PageUp));
            // The replays did not add to the history: its end is still the last live packet.
            Assert.Same(live[live.Length - 1], key(Keys.End));
            Assert.Null(key(Keys.PageUp));
        }
    }
}
