using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IXVOTIX
{
    /// <summary>
    /// What the ignition views (distributor, wasted spark, coil-on-plug) share: each packet's
    /// DataA..D are the cylinders' secondary-voltage traces in kV, aligned at the pretrigger
    /// point, laid out per the tools panel's view: Parade (side by side), Raster (bands one above
    /// the other), Overlay (all on one grid) or Single1..4 (one cylinder full screen). The
    /// cylinders are labelled A and B with the 2Ch tools, 1-4 otherwise.
    /// </summary>
    public abstract class PanelGraphicsIgnition : PanelGraphicsBase
    {
        #region Private data members

        // Screen spans of the ignition control panels' time table (1 ms .. 50 ms).
        private static readonly double[] TimeSpans = { 1, 2, 5, 10, 20, 50 };

        private readonly string[] Labels;
        private CylViewMode ViewMode = CylViewMode.Parade;
        private int TimeIndex = 3;
        private int PacketTimeIndex = 3;

        #endregion

        #region Constructors

        protected PanelGraphicsIgnition(int channelCount, Type controlPanelType, Type toolsPanelType)
            : base(channelCount, controlPanelType, toolsPanelType)
        {
            IsTriggerMarkersEnabled = true;
            Labels = channelCount == 2 ? new string[] { "A", "B" } : new string[] { "1", "2", "3", "4" };

            EventManager.SignalManagerMeasurementData += (s, e) =>
            {
                if (IsEventHandlersEnabled && SetTraces(e.Packet))
                    PacketTimeIndex = e.Packet.TimeIndex;
            };
        }

        #endregion

        #region Protected Methods

        protected void SetView(ViewChangedEventArgs e)
        {
            ViewMode = e.Mode;
            Invalidate();
        }

        protected void SetTime(TimeChangedEventArgs e)
        {
            TimeIndex = e.TimeIndex;
            Invalidate();
        }

        /// <summary>
        /// Draws each cylinder shown by the view in its own area, clipped to it. A packet taken at
        /// another time base (a history replay) is stretched about the pretrigger point.
        /// </summary>
        protected override void DrawTraces(Graphics g, Rectangle r)
        {
            // Packets taken before an ignition control panel set the time base carry another
            // mode's time index; they are shown at the current one.
            double k = PacketTimeIndex < TimeSpans.Length ? TimeSpans[PacketTimeIndex] / TimeSpans[TimeIndex] : 1;
            using (Pen pen = new Pen(Color.FromArgb(150, 150, 150)))
            using (Font font = new Font("Tahoma", 10, FontStyle.Bold))
                for (int i = 0; i < ChannelCount; i++)
                {
                    if (ViewMode >= CylViewMode.Single1 && ViewMode - CylViewMode.Single1 != i)
                        continue;
                    Rectangle c = CylinderRect(r, i);
                    if (c != r)
                        g.DrawRectangle(pen, c);
                    GraphicsState state = g.Save();
                    g.SetClip(c, CombineMode.Intersect);
                    int width = (int)Math.Round(c.Width * k);
                    DrawTrace(g, new Rectangle(c.Left + (int)Math.Round(c.Width * Pretrigger * (1 - k)), c.Top, width, c.Height), i, Traces[i], 0);
                    g.Restore(state);
                    using (Brush brush = new SolidBrush(ChannelColor(i)))
                        g.DrawString(Labels[i], font, brush, c.Left + 4 + (ViewMode == CylViewMode.Overlay ? 20 * i : 0), c.Top + 4);
                }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The area of cylinder i: a column in Parade, a band in Raster, the whole grid otherwise.
        /// </summary>
        private Rectangle CylinderRect(Rectangle r, int i)
        {
            int n = ChannelCount;
            switch (ViewMode)
            {
                case CylViewMode.Parade:
                    return Rectangle.FromLTRB(r.Left + r.Width * i / n, r.Top, r.Left + r.Width * (i + 1) / n, r.Bottom);
                case CylViewMode.Raster:
                    return Rectangle.FromLTRB(r.Left, r.Top + r.Height * i / n, r.Right, r.Top + r.Height * (i + 1) / n);
                default:
                    return r;
            }
        }

        #endregion
    }
}
