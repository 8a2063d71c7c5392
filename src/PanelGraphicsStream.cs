using System;
using System.Drawing;

namespace IXVOTIX
{
    /// <summary>
    /// The stream (recorder) view. Each packet holds only the newly converted samples; one screen
    /// is 1000 samples. Flow scrolls, showing the last 1000 samples; Screens sweeps left to right
    /// and starts a new screen each 1000 samples counted from Start, as the history stores them.
    /// After Stop every packet is a stored block replayed by undo/redo and replaces the screen.
    /// It records the state of its own variant's control/tools panel only.
    /// </summary>
    public class PanelGraphicsStream : PanelGraphicsBase
    {
        #region Private data members

        private const int ScreenPoints = 1000;

        // The last 1000 samples per channel: sample k (counted from Start) sits at k % 1000.
        private double[][] Samples = { new double[ScreenPoints], new double[ScreenPoints], new double[ScreenPoints], new double[ScreenPoints] };
        private int Count;
        private bool IsFlow = true;
        private bool IsRunning;

        #endregion

        #region Constructors

        protected PanelGraphicsStream(int channelCount, Type controlPanelType, Type toolsPanelType)
            : base(channelCount, controlPanelType, toolsPanelType)
        {
            EventManager.PanelControlStreamSignalChanged += (s, e) => { if (IsOwnControl(s)) SetSignal(e); };
            EventManager.PanelControlStreamActiveChanged += (s, e) => { if (IsOwnControl(s)) SetActive(e); };
            EventManager.PanelControlStreamInvertChanged += (s, e) => { if (IsOwnControl(s)) SetInvert(e); };
            EventManager.PanelToolsStreamFlowChanged += new FlowChangedEventHandler(EventManager_PanelToolsStreamFlowChanged);
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
        }

        #endregion

        #region Protected Methods

        protected override void DrawTraces(Graphics g, Rectangle r)
        {
            for (int i = 0; i < ChannelCount; i++)
                if (IsActive[i])
                    DrawTrace(g, r, i, ShownSamples(i), ScreenPoints);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The samples of a channel from the left edge of the screen: the last 1000 in Flow, those
        /// of the current 1000-sample screen in Screens.
        /// </summary>
        private double[] ShownSamples(int channel)
        {
            int n = IsFlow ? Math.Min(Count, ScreenPoints) : Count - (Count - 1) / ScreenPoints * ScreenPoints;
            double[] shown = new double[n];
            for (int i = 0; i < n; i++)
                shown[i] = Samples[channel][(Count - n + i) % ScreenPoints];
            return shown;
        }

        private void EventManager_PanelToolsStreamFlowChanged(object sender, FlowChangedEventArgs e)
        {
            if (IsOwnTools(sender))
            {
                IsFlow = e.IsFlow;
                Invalidate();
            }
        }

        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (IsEventHandlersEnabled)
            {
                IsRunning = true;
                Count = 0;
                Invalidate();
            }
        }

        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            IsRunning = false;
        }

        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            SignalPacket packet = e.Packet;
            if (!IsEventHandlersEnabled || packet == null || !packet.IsValid)
                return;
            // A replayed block replaces the screen.
            if (!IsRunning)
                Count = 0;
            double[][] data = { packet.DataA, packet.DataB, packet.DataC, packet.DataD };
            for (int i = 0; i < packet.DataA.Length; i++, Count++)
                for (int c = 0; c < 4; c++)
                    Samples[c][Count % ScreenPoints] = data[c][i];
            Invalidate();
        }

        #endregion
    }

    public class PanelGraphicsStream2Ch : PanelGraphicsStream
    {
        public PanelGraphicsStream2Ch() : base(2, typeof(PanelControlStream2Ch), typeof(PanelToolsStream)) { }
    }

    public class PanelGraphicsStream4Ch : PanelGraphicsStream
    {
        public PanelGraphicsStream4Ch() : base(4, typeof(PanelControlStream4Ch), typeof(PanelToolsStream)) { }
    }

    public class PanelGraphicsStreamDemo : PanelGraphicsStream
    {
        public PanelGraphicsStreamDemo() : base(4, typeof(PanelControlStreamDemo), typeof(PanelToolsStreamDemo))
        {
            DemoMark = AppStrings.DemoText;
        }
    }
}
