/*
 * Tests the oscilloscope views without a main window. A PanelGraphics and an AppSignalManager are
 * wired through EventManager, demo mode is set on the IoManager, and events are raised as if from
 * control or tools panels created uninitialised, so their constructors never run. Call reaches
 * protected mouse handlers by reflection, and Drag chains them into one left-button drag. The
 * checks follow a marker drag from the view's TriggerChanged event into the IoManager's control
 * package, compare full scales with calibration offsets, and check that a view keeps the invert
 * setting of its own control panel when another panel sends a different one.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

using static IXVOTIX.Tests.TestHelpers;

namespace IXVOTIX.Tests
{
    public class GraphicsOscilloscopeTests
    {
        static void Call(object o, string name, params object[] args)
        {
            // Any covers the non-public handlers such as OnMouseDown.
            o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        static void Drag(Control c, Point from, Point to)
        {
            // Down at from, a single move to to, then up at to.
            Call(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Call(c, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Call(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        [Fact]
        public void DemoStartShowsPacketAndLevelMarkerReachesIoManager()
        {
            PanelGraphics graphics = new PanelGraphics();
            AppSignalManager signalManager = new AppSignalManager();
            EventManager.SignalManager = signalManager;
            object io = Get(signalManager, "IoManager");
            ((IoManager)io).SetDemoMode(true);
            Control demo = (Control)Get(graphics, "pgoDemo");
            // Waits until demo mode has placed the demo view inside the graphics panel.
            Assert.True(Pump(() => demo.Parent == graphics));

            // The uninitialised tools object serves only as the sender of the start event.
            Raise("PanelToolsOscilloscope_StartStopClick", FormatterServices.GetUninitializedObject(typeof(PanelToolsOscilloscopeDemo)), new StartStopClickEventArgs(true));
            Assert.True(Pump(() => ((double[][])Get(demo, "Traces"))[0] != null));
            Raise("PanelToolsOscilloscope_StartStopClick", FormatterServices.GetUninitializedObject(typeof(PanelToolsOscilloscopeDemo)), new StartStopClickEventArgs(false));

            Rectangle r = (Rectangle)Get(demo, "PlotRect");
            TriggerChangedEventArgs seen = null;
            ((PanelGraphicsOscilloscopeDemo)demo).TriggerChanged += (s, e) => seen = e;
            // Dragging from half height to a quarter below the top moves the level from 0.5 to
            // about 0.75.
            Drag(demo, new Point(r.Left + 5, r.Top + r.Height / 2), new Point(r.Left + 5, r.Top + r.Height / 4));
            Assert.InRange(seen.LevelA, 0.7, 0.8);
            // The package holds the level scaled to 12 bits with the top four bits set: LevelA
            // 0.75 gives round(3071.25) = 3071, which is 0xBFF, stored as 0xFBFF.
            Assert.Equal((ushort)(Math.Round(4095 * seen.LevelA)) | 0xF000, (int)(ushort)Get(Get(io, "IoCtrlPackage"), "SynchroLevelA"));
        }

        [Fact]
        public void FullScalesAreTheNegatedCalibOffsets()
        {
            double[][] offsets = (double[][])Get(new AppSignalManager(), "CalibOffsets");
            // For every mode m and channel index i, the full scale must equal the negated
            // calibration offset.
            for (int m = 0; m < offsets.Length; m++)
                for (int i = 0; i < offsets[m].Length; i++)
                    Assert.Equal(-offsets[m][i], PanelGraphicsBase.GetFullScale((SignalMode)m, i));
        }

        [Fact]
        public void MarkersFollowOwnPanelInvertAndStayAboveZero()
        {
            PanelGraphicsOscilloscope4Ch view = new PanelGraphicsOscilloscope4Ch();
            // The form gives the view a real size, so PlotRect has an area to drag in.
            Form form = new Form { ClientSize = new Size(400, 300) };
            form.Controls.Add(view);
            object own = FormatterServices.GetUninitializedObject(typeof(PanelControlOscilloscope4Ch));
            object other = FormatterServices.GetUninitializedObject(typeof(PanelControlOscilloscope2Ch));
            // Synchro on channel B, sent from the view's own control panel.
            Raise("PanelControlOscilloscope_SynchroChanged", own, new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.B, true, true, true, true, 0, 0));
            // Only channel B is inverted, from the view's own panel.
            Raise("PanelControlOscilloscope_InvertChanged", own, new InvertChangedEventArgs(false, true, false, false));
            // The other panel's all-off invert must leave channel B inverted on this view.
            Raise("PanelControlOscilloscope_InvertChanged", other, new InvertChangedEventArgs(false, false, false, false));
            TriggerChangedEventArgs seen = null;
            view.TriggerChanged += (s, e) => seen = e;

            Rectangle r = (Rectangle)Get(view, "PlotRect");
            // Channel B inverted: dragging its level marker to the top is the bottom of its range.
            Drag(view, new Point(r.Left + 5, r.Top + r.Height / 2), new Point(r.Left + 5, r.Top - 50));
            // LevelA must end just above zero, not at zero, and LevelB must not round to 0 on a
            // scale of 255.
            Assert.True(seen.LevelA > 0 && seen.LevelA < 0.01);
            Assert.NotEqual(0, Math.Round(255 * seen.LevelB));
            // The pretrigger marker is dragged from the middle of the top edge to 50 pixels left
            // of the plot; it must not round to 0 on a scale of 4095.
            Drag(view, new Point(r.Left + r.Width / 2, r.Top + 5), new Point(r.Left - 50, r.Top + 5));
            Assert.NotEqual(0, Math.Round(4095 * seen.Pretrigger));
            form.Dispose();
        }
    }
}
