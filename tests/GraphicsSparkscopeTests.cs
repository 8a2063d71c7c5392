/*
 * Runs the sparkscope on the demo device in Auto and then Single synchro mode, checking that each
 * capture yields a trace. It then drags the trigger point marker and reads the resulting
 * pretrigger coefficient from the IoManager's control package. Capture sends a synchro change and
 * then a Start, both from uninitialised control and tools objects, so the mode is set before each
 * start.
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
    public class GraphicsSparkscopeTests
    {
        static void Capture(object control, object tools, SynchroMode mode)
        {
            Raise("PanelControlSparkscope_SynchroChanged", control, new SynchroChangedEventArgs(mode, SynchroChannel.A, true, true, true, true, 0, 0));
            Raise("PanelToolsSparkscope_StartStopClick", tools, new StartStopClickEventArgs(true));
        }

        [Fact]
        public void DemoSparkscopeAutoAndSingleShowPacketsAndTriggerPointReachesIoManager()
        {
            PanelGraphics graphics = new PanelGraphics();
            AppSignalManager signalManager = new AppSignalManager();
            EventManager.SignalManager = signalManager;
            IoManager io = (IoManager)Get(signalManager, "IoManager");
            io.SetDemoMode(true);
            // Waits until demo mode has placed the demo oscilloscope view in the graphics panel.
            Assert.True(Pump(() => ((Control)Get(graphics, "pgoDemo")).Parent == graphics));
            // No demo menu item runs here, so the flag is set directly by reflection.
            typeof(AppMainForm).GetProperty("IsDemoMode").SetValue(null, true);
            // The menu event needs only the item's name to choose the sparkscope.
            Raise("MainMenu_AutomotiveClick", new ToolStripMenuItem { Name = "miAutomotiveSparkscope" }, EventArgs.Empty);
            PanelGraphicsSparkscopeDemo view = (PanelGraphicsSparkscopeDemo)Get(graphics, "pgpDemo");
            Assert.Same(graphics, view.Parent);

            object control = FormatterServices.GetUninitializedObject(typeof(PanelControlSparkscopeDemo));
            object tools = FormatterServices.GetUninitializedObject(typeof(PanelToolsSparkscopeDemo));
            Func<double[]> traceA = () => ((double[][])Get(view, "Traces"))[0];
            Capture(control, tools, SynchroMode.Auto);
            Assert.True(Pump(() => traceA() != null));
            Raise("PanelToolsSparkscope_StartStopClick", tools, new StartStopClickEventArgs(false));
            // Waits for the device to stop, so the Auto trace is final before Single starts.
            Assert.True(Pump(() => !(bool)Get(io, "IsRunning")));
            double[] auto = traceA();
            Capture(control, tools, SynchroMode.Single);
            // A different array means the Single capture delivered its own trace.
            Assert.True(Pump(() => traceA() != auto));

            // Drag the trigger point marker from mid screen to a quarter of the width.
            Rectangle r = (Rectangle)Get(view, "PlotRect");
            foreach (string m in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                typeof(Control).GetMethod(m, Any).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, m == "OnMouseDown" ? r.Left + r.Width / 2 : r.Left + r.Width / 4, r.Top + 5, 0) });
            // The coefficient for the quarter-width position must fall between 950 and 1100.
            Assert.InRange((ushort)Get(Get(io, "IoCtrlPackage"), "PretrigCoefficient"), 950, 1100);
            graphics.Dispose();
        }
    }
}
