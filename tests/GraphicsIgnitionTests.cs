/*
 * Runs the three ignition families on the demo device and checks, from the pixels a view draws,
 * how each of four layouts places the four cylinders' traces. CheckFamily builds one shared window
 * with demo on, opens the family's Automotive item, and starts until the fourth trace exists, then
 * stops. It then clicks each layout radio button in turn and asks Boxes for the area covered by
 * each cylinder's colour. Boxes draws the traces into an offscreen bitmap and scans every pixel.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static IXVOTIX.Tests.TestHelpers;

namespace IXVOTIX.Tests
{
    public class GraphicsIgnitionTests
    {
        /// <summary>
        /// Shared by the three tests; built and switched to demo only once.
        /// </summary>
        static AppMainForm Form;

        // Bounding box of each cylinder's colour when the view draws its traces.
        static Rectangle?[] Boxes(Control view, Rectangle r, int n)
        {
            Bitmap bmp = new Bitmap(view.Width, view.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                view.GetType().GetMethod("DrawTraces", Any).Invoke(view, new object[] { g, r });
            Color[] colors = { AppMainForm.ColorA, AppMainForm.ColorB, AppMainForm.ColorC, AppMainForm.ColorD };
            Rectangle?[] boxes = new Rectangle?[n];
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                {
                    // A pixel counts for cylinder i only when it exactly matches colour i among
                    // the first n colours, so any other colour is ignored. A cylinder with no
                    // matching pixel keeps a null box.
                    int i = Array.FindIndex(colors, 0, n, c => c.ToArgb() == bmp.GetPixel(x, y).ToArgb());
                    if (i >= 0)
                        boxes[i] = boxes[i] == null ? new Rectangle(x, y, 1, 1) : Rectangle.Union(boxes[i].Value, new Rectangle(x, y, 1, 1));
                }
            return boxes;
        }

        // Demo device, the family's Automotive item, Start until a packet is shown, Stop, then each view.
        static void CheckFamily<TView, TTools>(string menuItem) where TView : Control where TTools : Control
        {
            if (Form == null)
            {
                Form = new AppMainForm();
                Form.Show();
                Item(Form, "miSettingsDemo").PerformClick();
                Assert.True(Pump(() => AppMainForm.IsDemoMode));
            }
            Item(Form, menuItem).PerformClick();
            TView view = Find<TView>(Form);
            TTools tools = Find<TTools>(Form);
            Button start = (Button)typeof(TTools).GetField("ButtonStartStop", Any).GetValue(tools);
            start.PerformClick();
            // Traces[3] being set means the fourth cylinder's trace has arrived.
            Assert.True(Pump(() => ((double[][])typeof(PanelGraphicsBase).GetField("Traces", Any).GetValue(view))[3] != null));
            start.PerformClick();
            // Waits for the button to read Start again; the result is not asserted.
            Pump(() => start.Text == AppStrings.PanelToolsButtonStartText);

            Rectangle r = (Rectangle)typeof(PanelGraphicsBase).GetProperty("PlotRect", Any).GetValue(view);
            // Each call selects a layout by its radio button name, then measures the four
            // cylinders' boxes.
            Func<string, Rectangle?[]> view4 = rb => { ((RadioButton)tools.Controls.Find(rb, true)[0]).PerformClick(); return Boxes(view, r, 4); };

            Rectangle?[] b = view4("RbRaster");
            // Raster: each trace spans over 90% of the plot width, for example over 450 pixels of
            // 500, and lies above the next trace with at most one pixel of overlap.
            for (int i = 0; i < 4; i++)
                Assert.True(b[i].Value.Width > r.Width * 0.9 && (i == 3 || b[i].Value.Bottom <= b[i + 1].Value.Top + 1), "Raster " + i);
            b = view4("RbParade");
            // Parade: each trace is wider than a fifth of the plot but at most a quarter plus two
            // pixels, and lies left of the next; at 500 pixels that is more than 100 and at most
            // 127.
            for (int i = 0; i < 4; i++)
                Assert.True(b[i].Value.Width > r.Width * 0.2 && b[i].Value.Width <= r.Width / 4 + 2 && (i == 3 || b[i].Value.Right <= b[i + 1].Value.Left + 1), "Parade " + i);
            b = view4("RbOverlay");
            // Overlay: all four traces are drawn, and the fourth spans the width and crosses the
            // plot's vertical middle.
            Assert.True(b.All(x => x != null) && b[3].Value.Width > r.Width * 0.9 && b[3].Value.Top < r.Top + r.Height / 2 && b[3].Value.Bottom > r.Top + r.Height / 2, "Overlay");
            b = view4("RbSingle3");
            // Single3 shows only the third cylinder, index 2.
            Assert.True(b[0] == null && b[1] == null && b[3] == null && b[2].Value.Width > r.Width * 0.9, "Single3");
        }

        [Fact]
        public void DistributorDemoShowsPacketInEachView()
        {
            CheckFamily<PanelGraphicsDistributorDemo, PanelToolsDistributorDemo>("miAutomotiveDistributor");
        }

        [Fact]
        public void WastedSparkDemoShowsPacketInEachView()
        {
            CheckFamily<PanelGraphicsWastedSparkDemo, PanelToolsWastedSparkDemo>("miAutomotiveDIS_WS");
        }

        [Fact]
        public void CoilOnPlugDemoShowsPacketInEachView()
        {
            CheckFamily<PanelGraphicsCoilOnPlugDemo, PanelToolsCoilOnPlugDemo>("miAutomotiveDI_COP");
        }
    }
}
