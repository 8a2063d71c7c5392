/*
 * Checks the Stream and Slow Variable views on the demo device. Show wires a graphics panel and
 * signal manager, switches mode through the menu event and waits for that mode's demo view. Run
 * starts the measurement, collects each data packet until a condition holds, stops and waits for
 * the stop event. The Stream test compares the view's shown samples with the joined packet data in
 * flow layout, in screen layout and after a replay; the Slow Variable test checks that each packet
 * adds its first value as one point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

using static IXVOTIX.Tests.TestHelpers;

namespace IXVOTIX.Tests
{
    public class GraphicsStreamTests
    {
        // The program's graphics panel and signal manager on the demo device, in the given mode,
        // once the demo variant of that mode's view is shown.
        static Control Show(string mode, string view)
        {
            PanelGraphics graphics = new PanelGraphics();
            AppSignalManager signalManager = new AppSignalManager();
            EventManager.SignalManager = signalManager;
            ((IoManager)Get(signalManager, "IoManager")).SetDemoMode(true);
            Raise("MainMenu_ModesClick", new ToolStripMenuItem { Name = mode }, EventArgs.Empty);
            Control shown = (Control)Get(graphics, view);
            Assert.True(Pump(() => shown.Parent == graphics));
            return shown;
        }

        // Runs the demo device until done, then stops it; returns every data packet seen.
        static List<SignalPacket> Run(string startStop, object tools, Func<List<SignalPacket>, bool> done)
        {
            List<SignalPacket> packets = new List<SignalPacket>();
            bool stopped = false;
            // Packets that are null are skipped.
            MeasurementDataEventHandler onData = (s, e) => { if (e.Packet != null) packets.Add(e.Packet); };
            EventHandler onStop = (s, e) => stopped = true;
            // The handlers are removed after the stop, since EventManager's events are static and
            // would otherwise keep collecting in later tests.
            EventManager.SignalManagerMeasurementData += onData;
            EventManager.SignalManagerMeasurementStop += onStop;
            Raise(startStop, tools, new StartStopClickEventArgs(true));
            Assert.True(Pump(() => done(packets)));
            Raise(startStop, tools, new StartStopClickEventArgs(false));
            Assert.True(Pump(() => stopped));
            EventManager.SignalManagerMeasurementData -= onData;
            EventManager.SignalManagerMeasurementStop -= onStop;
            return packets;
        }

        [Fact]
        public void StreamFlowScrollsScreensStartANewScreenAndReplayReplacesIt()
        {
            Control view = Show("miModesStream", "pgsDemo");
            object tools = FormatterServices.GetUninitializedObject(typeof(PanelToolsStreamDemo));
            // ShownSamples is declared on the view's base type; index 0 is channel A.
            Func<double[]> shown = () => (double[])view.GetType().BaseType.GetMethod("ShownSamples", Any).Invoke(view, new object[] { 0 });

            // Runs until channel A holds more than 1000 samples, then joins all packets in order.
            double[] a = Run("PanelToolsStream_StartStopClick", tools, p => p.Sum(x => x.DataA.Length) > 1000).SelectMany(x => x.DataA).ToArray();
            // Flow: the last 1000 samples, the newest at the right edge.
            Assert.Equal(a.Skip(a.Length - 1000), shown());
            // Screens: a new screen began at the 1001st sample (and every 1000 after it).
            Raise("PanelToolsStream_FlowChanged", tools, new FlowChangedEventArgs(false));
            // Screens start every 1000 samples: with 1250 samples, (1249) / 1000 * 1000 = 1000, so
            // the last 250 are shown; with exactly 2000 it gives 1000, a full screen rather than
            // an empty one.
            Assert.Equal(a.Skip((a.Length - 1) / 1000 * 1000), shown());

            List<SignalPacket> replays = new List<SignalPacket>();
            MeasurementDataEventHandler onData = (s, e) => { if (e.Packet != null) replays.Add(e.Packet); };
            EventManager.SignalManagerMeasurementData += onData;
            // Asks for history slot 0; the replayed packets reach the view through the same data
            // event.
            Raise("PanelToolsStream_UndoRedoClick", tools, new UndoRedoClickEventArgs(0));
            EventManager.SignalManagerMeasurementData -= onData;
            // The view then shows only the last replayed packet's samples.
            Assert.Equal(replays.Last().DataA, shown());
        }

        [Fact]
        public void SlowVariableAddsOneMeanPerPacket()
        {
            Control view = Show("miModesSlowVariable", "pgvDemo");
            object tools = FormatterServices.GetUninitializedObject(typeof(PanelToolsSlowVariableDemo));

            List<SignalPacket> packets = Run("PanelToolsSlowVariable_StartStopClick", tools, p => p.Count >= 3);
            // Count is private and holds the number of points added.
            int count = (int)Get(view, "Count");
            Assert.Equal(packets.Count, count);
            // Each point equals its packet's first channel A value, in arrival order.
            Assert.Equal(packets.Select(x => x.DataA[0]), ((double[][])Get(view, "Points"))[0].Take(count));
        }
    }
}
