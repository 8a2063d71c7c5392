/*
 * Starts the multimeter on the demo device in a new window, waits for channel A's readout, then
 * narrows the range by one step and expects the over-range text. The Start and Stop buttons are
 * found by their Tag among visible buttons, and the range-down button by name inside the demo
 * control panel. The window is hidden, not closed, when the test ends.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using static IXVOTIX.Tests.TestHelpers;

namespace IXVOTIX.Tests
{
    public class GraphicsMultimeterTests
    {
        [Fact]
        public void DemoStartShowsReadingsThenOverRangeSign()
        {
            AppMainForm form = new AppMainForm();
            form.Show();
            Item(form, "miSettingsDemo").PerformClick();
            Assert.True(Pump(() => AppMainForm.IsDemoMode));
            Item(form, "miModesMultimeter").PerformClick();
            PanelGraphicsMultimeterDemo view = Find<PanelGraphicsMultimeterDemo>(form, v => true);
            Assert.NotNull(view);
            Find<Button>(form, b => "Start".Equals(b.Tag) && b.Visible).PerformClick();
            // Demo channel A holds a steady +12.7 V on the 20 V range (two decimals).
            Assert.True(Pump(() => view.ReadoutText(0) != ""));
            Assert.Matches(@"^12\.\d\d V$", view.ReadoutText(0));
            // One range narrower (10 V) saturates it: over range.
            Find<Button>(Find<PanelControlMultimeterDemo>(form, p => true), b => b.Name == "ButtonDown").PerformClick();
            // The failure message shows the readout actually seen.
            Assert.True(Pump(() => view.ReadoutText(0) == "OL V"), view.ReadoutText(0));
            Find<Button>(form, b => "Stop".Equals(b.Tag) && b.Visible).PerformClick();
            form.Hide();
        }
    }
}
