/*
 * Plots a slow trend. While the panel is shown, each valid packet adds the first value of each of
 * its four data arrays as one point, up to 500 points, and the start event empties the trend.
 * DrawTraces passes each active channel's recorded points to the base class's DrawTrace. Control
 * panel events from the owning variant set signal, active and invert state.
 */
using System;
using System.Drawing;

namespace IXVOTIX
{
    /// <summary>
    /// The slow-variable view: a trend of up to 500 points, one per packet (DataX[0], the mean of
    /// a block), across the time span of the control panel; cleared on Start. It records the state
    /// of its own variant's control panel only.
    /// </summary>
    public class PanelGraphicsSlowVariable : PanelGraphicsBase
    {
        #region Private data members

        /// <summary>
        /// Capacity of each channel's buffer, and the length passed to DrawTrace along with the
        /// recorded points.
        /// </summary>
        private const int ScreenPoints = 500;

        /// <summary>
        /// Four buffers regardless of ChannelCount. Point k of each channel sits at index k, with
        /// no wraparound.
        /// </summary>
        private double[][] Points = { new double[ScreenPoints], new double[ScreenPoints], new double[ScreenPoints], new double[ScreenPoints] };
        /// <summary>
        /// Number of points filled in every buffer, from 0 to ScreenPoints.
        /// </summary>
        private int Count;

        #endregion

        #region Constructors

        protected PanelGraphicsSlowVariable(int channelCount, Type controlPanelType, Type toolsPanelType)
            : base(channelCount, controlPanelType, toolsPanelType)
        {
            EventManager.PanelControlSlowVariableSignalChanged += (s, e) => { if (IsOwnControl(s)) SetSignal(e); };
            EventManager.PanelControlSlowVariableActiveChanged += (s, e) => { if (IsOwnControl(s)) SetActive(e); };
            EventManager.PanelControlSlowVariableInvertChanged += (s, e) => { if (IsOwnControl(s)) SetInvert(e); };
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
        }

        #endregion

        #region Protected Methods

        protected override void DrawTraces(Graphics g, Rectangle r)
        {
            for (int i = 0; i < ChannelCount; i++)
                if (IsActive[i])
                {
                    // Copies only the first Count points, so values left from an earlier run past
                    // Count are never drawn.
                    double[] shown = new double[Count];
                    Array.Copy(Points[i], shown, Count);
                    DrawTrace(g, r, i, shown, ScreenPoints);
                }
        }

        #endregion

        #region Private Methods

        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (IsEventHandlersEnabled)
            {
                // Resets only the count. Old values stay in the buffers and are overwritten as new
                // points arrive.
                Count = 0;
                Invalidate();
            }
        }

        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            // Once Count reaches ScreenPoints, further packets are dropped, which keeps the writes
            // below inside the buffers.
            SignalPacket packet = e.Packet;
            // AppSignalManager stops after 500 points.
            if (!IsEventHandlersEnabled || packet == null || !packet.IsValid || Count == ScreenPoints)
                return;
            // Only the first value of each array is kept. Channels C and D are stored even in the
            // two-channel variant.
            Points[0][Count] = packet.DataA[0];
            Points[1][Count] = packet.DataB[0];
            Points[2][Count] = packet.DataC[0];
            Points[3][Count] = packet.DataD[0];
            Count++;
            Invalidate();
        }

        #endregion
    }

    /// <summary>
    /// Each variant differs only in channel count, the control and tools panel types it accepts
    /// and, for the demo, the demo mark.
    /// </summary>
    public class PanelGraphicsSlowVariable2Ch : PanelGraphicsSlowVariable
    {
        public PanelGraphicsSlowVariable2Ch() : base(2, typeof(PanelControlSlowVariable2Ch), typeof(PanelToolsSlowVariable)) { }
    }

    public class PanelGraphicsSlowVariable4Ch : PanelGraphicsSlowVariable
    {
        public PanelGraphicsSlowVariable4Ch() : base(4, typeof(PanelControlSlowVariable4Ch), typeof(PanelToolsSlowVariable)) { }
    }

    public class PanelGraphicsSlowVariableDemo : PanelGraphicsSlowVariable
    {
        public PanelGraphicsSlowVariableDemo() : base(4, typeof(PanelControlSlowVariableDemo), typeof(PanelToolsSlowVariableDemo))
        {
            DemoMark = AppStrings.DemoText;
        }
    }
}
