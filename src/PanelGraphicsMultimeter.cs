/*
 * Draws a multimeter screen that splits the client area into equal horizontal bands, one per
 * active channel, each with a channel label and a large reading. Channel activity, signal mode and
 * range come through EventManager from the one control panel type given to the constructor, and
 * measurement start and data events supply the last packet. OnPaint asks ReadoutText for each
 * channel's string and splits it at its last space into digits and unit. It hands the digits to
 * DrawDigits, which builds them from per-glyph segment or dot tables, and draws the unit at the
 * right. The three subclasses fix the channel count, the control panel type and the demo mark.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Multimeter view: one large numeric readout per active channel, drawn as seven-segment or
    /// dot-matrix digits. Channel state comes only from the control panel of ControlPanelType;
    /// readings are taken only while this panel is shown.
    /// </summary>
    public class PanelGraphicsMultimeter : Panel
    {
        // Private variables
        bool             IsEventHandlersEnabled;
        /// <summary>
        /// Number of channels drawn, 2 or 4 in the subclasses. The per-channel arrays always hold
        /// four entries, so indexes up to 3 are valid either way.
        /// </summary>
        readonly int     ChannelCount;
        /// <summary>
        /// Exact runtime type a sender must have for its active and signal events to be applied. An
        /// instance of a subclass of this type does not match.
        /// </summary>
        readonly Type    ControlPanelType;
        /// <summary>
        /// When true, OnPaint writes the demo text in light gray near the bottom-left corner.
        /// </summary>
        readonly bool    IsDemo;
        /// <summary>
        /// All channels start active, so every channel up to ChannelCount gets a band before the
        /// control panel reports.
        /// </summary>
        bool[]           IsActive = { true, true, true, true };
        /// <summary>
        /// Until the control panel reports, each mode is the enum's zero value and each range index
        /// is 0, which selects FullScales[0][0].
        /// </summary>
        SignalMode[]     Modes    = new SignalMode[4];
        int[]            Ranges   = new int[4];
        /// <summary>
        /// Last packet shown; null until the first reading after Start.
        /// </summary>
        SignalPacket     Packet;

        /// <summary>
        /// Full scale per SignalMode row and range index (the negated CalibOffsets of
        /// AppSignalManager, matching the control panels' range labels).
        /// </summary>
        static readonly double[][] FullScales = {
            new double[] { 20, 10, 5, 2, 1, 0.5, 0.2, 0.1 },
            new double[] { 200, 100, 50, 20, 10, 5, 2, 1 },
            new double[] { 400, 200, 100, 40, 20, 10, 4, 2 },
            new double[] { 20, 10, 5, 2, 1 },
            new double[] { 100, 50, 20, 10 },
            new double[] { 1000, 500, 200, 100 }
        };

        // Seven-segment masks (bit 0..6 = segments a..g) and 5x7 dot-matrix rows for the
        // characters a readout uses: "0123456789-OL ".
        const string Glyphs = "0123456789-OL ";
        /// <summary>
        /// Indexed by a character's position in Glyphs, so this table and Dots need one entry per
        /// Glyphs character, in the same order.
        /// </summary>
        static readonly int[] Segments = { 0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F, 0x40, 0x3F, 0x38, 0x00 };
        /// <summary>
        /// Each entry is seven rows, top to bottom. Within a row, bit 0x10 is the leftmost of five
        /// columns and bit 0x01 the rightmost.
        /// </summary>
        static readonly int[][] Dots = {
            new[] { 0x0E, 0x11, 0x13, 0x15, 0x19, 0x11, 0x0E }, new[] { 0x04, 0x0C, 0x04, 0x04, 0x04, 0x04, 0x0E },
            new[] { 0x0E, 0x11, 0x01, 0x02, 0x04, 0x08, 0x1F }, new[] { 0x1F, 0x02, 0x04, 0x02, 0x01, 0x11, 0x0E },
            new[] { 0x02, 0x06, 0x0A, 0x12, 0x1F, 0x02, 0x02 }, new[] { 0x1F, 0x10, 0x1E, 0x01, 0x01, 0x11, 0x0E },
            new[] { 0x06, 0x08, 0x10, 0x1E, 0x11, 0x11, 0x0E }, new[] { 0x1F, 0x01, 0x02, 0x04, 0x08, 0x08, 0x08 },
            new[] { 0x0E, 0x11, 0x11, 0x0E, 0x11, 0x11, 0x0E }, new[] { 0x0E, 0x11, 0x11, 0x0F, 0x01, 0x02, 0x0C },
            new[] { 0x00, 0x00, 0x00, 0x1F, 0x00, 0x00, 0x00 }, new[] { 0x0E, 0x11, 0x11, 0x11, 0x11, 0x11, 0x0E },
            new[] { 0x10, 0x10, 0x10, 0x10, 0x10, 0x10, 0x1F }, new[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }
        };

        // ----------------------------------------
        // PanelGraphicsMultimeter()
        // ----------------------------------------
        protected PanelGraphicsMultimeter(int channelCount, Type controlPanelType, bool isDemo)
        {
            IsEventHandlersEnabled = false;
            ChannelCount           = channelCount;
            ControlPanelType       = controlPanelType;
            IsDemo                 = isDemo;

            Dock                   = DockStyle.Fill;
            BorderStyle            = BorderStyle.FixedSingle;
            BackColor              = Color.White;
            DoubleBuffered         = true;
            ResizeRedraw           = true;
            // Measurement start and data are taken only while the panel has a parent. Active and
            // signal changes are applied even without one, so mode and range stay current while
            // the panel is hidden.
            ParentChanged          += (sender, e) => IsEventHandlersEnabled = Parent != null;
            EventManager.PanelControlMultimeterActiveChanged += new ActiveChangedEventHandler(EventManager_PanelControlMultimeterActiveChanged);
            EventManager.PanelControlMultimeterSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlMultimeterSignalChanged);
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementData  += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
            EventManager.MainFormPreferencesChanged    += (sender, e) => Invalidate();
        }

        /// <summary>
        /// The text of channel ch's readout: the reading with the range's decimals and unit,
        /// "OL" over range, "-OL" under range, empty before the first reading.
        /// </summary>
        internal string ReadoutText(int ch)
        {
            // The empty string is what OnPaint treats as no reading, so every channel shows only
            // its label from Start until valid data arrives.
            if (Packet == null)
                return "";
            int oor = new[] { Packet.OorA, Packet.OorB, Packet.OorC, Packet.OorD }[ch];
            // Modes ordered up to Voltage20 read in volts, and every later mode reads in amperes.
            bool isVoltage = Modes[ch] <= SignalMode.Voltage20;
            // The mode picks the row and the range index picks the column; the range index has to
            // stay within its row, which has 8, 5 or 4 entries.
            double fs = FullScales[(int)Modes[ch]][Ranges[ch]];
            double value = new[] { Packet.OffsetA, Packet.OffsetB, Packet.OffsetC, Packet.OffsetD }[ch];
            string unit = isVoltage ? "V" : "A";
            // Sub-volt ranges read in millivolts, as their range labels do.
            if (fs < 1)
            {
                fs *= 1000;
                value *= 1000;
                unit = "mV";
            }
            // Out of range is checked after the millivolt switch, so a sub-volt range shows "OL
            // mV". The space before the unit lets OnPaint split this text like a number.
            if (oor != 0)
                return (oor < 0 ? "-OL " : "OL ") + unit;
            // Decimals give about four digits at full scale. For example, fs 20 gives 3 - 1 = 2
            // decimals (12.34 V), fs 0.5 becomes 500 mV and gives 1 decimal (0.1234 V shows as
            // 123.4 mV), and fs 1000 gives 0. The Max keeps the count at zero for full scales of
            // 10000 and above.
            int decimals = Math.Max(0, 3 - (int)Math.Floor(Math.Log10(fs)));
            // Invariant culture keeps '.' as the decimal separator, and '.' is the only character
            // DrawDigits draws as a dot.
            return value.ToString("F" + decimals, CultureInfo.InvariantCulture) + " " + unit;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            Color[] colors = { AppMainForm.ColorA, AppMainForm.ColorB, AppMainForm.ColorC, AppMainForm.ColorD };
            // Active channels are counted first so the height divides evenly among them. With none
            // active the drawing loop never runs, so no division by zero occurs.
            int shown = 0;
            for (int ch = 0; ch < ChannelCount; ch++)
                if (IsActive[ch]) shown++;
            int row = 0;
            for (int ch = 0; ch < ChannelCount; ch++)
            {
                if (!IsActive[ch])
                    continue;
                Color cl = AppMainForm.IsMultimeterMonochrome ? AppMainForm.ColorMonochrome : colors[ch];
                // Band k spans k*H/shown to (k+1)*H/shown in integer pixels. For example, H 300
                // with 2 channels shown gives bands starting at 0 and 150, each 150 high.
                Rectangle band = new Rectangle(0, row++ * ClientSize.Height / shown, ClientSize.Width, ClientSize.Height / shown);
                using (Font font = new Font("Arial", 14, FontStyle.Bold))
                using (Brush br = new SolidBrush(cl))
                {
                    g.DrawString(AppStrings.PanelGraphicsMultimeterChannelText + (char)('A' + ch), font, br, band.X + 10, band.Y + 8);
                    string text = ReadoutText(ch);
                    // The empty text before the first reading has no space, so for that channel
                    // only the label is drawn.
                    int space = text.LastIndexOf(' ');
                    if (space < 0)
                        continue;
                    DrawDigits(g, cl, text.Substring(0, space), band);
                    // This is the same digit height DrawDigits computes, so the unit's bottom edge
                    // lines up with the digits' bottom. Its left edge sits where the digits end,
                    // one eighth of the width from the right.
                    float h = Math.Min(band.Height * 0.6f, band.Width / 10f);
                    using (Font unitFont = new Font("Arial", Math.Max(h / 3, 8), FontStyle.Bold, GraphicsUnit.Pixel))
                        g.DrawString(text.Substring(space + 1), unitFont, br, band.Right - band.Width / 8, band.Y + (band.Height + h) / 2 - unitFont.Height);
                }
            }
            if (IsDemo)
                using (Font font = new Font("Arial", 20, FontStyle.Bold))
                    g.DrawString(AppStrings.DemoText, font, Brushes.LightGray, 10, ClientSize.Height - 40);
        }

        /// <summary>
        /// Draws the digits right-aligned before the unit, lit segments or dots in cl and the
        /// unlit ones faintly; a '.' becomes a dot after the previous digit.
        /// </summary>
        void DrawDigits(Graphics g, Color cl, string digits, Rectangle band)
        {
            // Digit height is 60% of the band height but no more than a tenth of its width. Cell
            // width is 0.55h, pitch is 0.75h and stroke thickness t is h/10.
            float h = Math.Min(band.Height * 0.6f, band.Width / 10f);
            float w = h * 0.55f, step = h * 0.75f, t = h / 10f;
            int cells = 0;
            foreach (char c in digits)
                if (c != '.') cells++;
            // Only non-dot characters take a cell, so "12.34" uses four cells and starts 4*step +
            // t left of the unit column. y centers the digit vertically in the band.
            float x = band.Right - band.Width / 8 - cells * step - t, y = band.Y + (band.Height - h) / 2;
            using (Brush on = new SolidBrush(cl))
            using (Brush off = new SolidBrush(Color.FromArgb(20, cl)))
            {
                foreach (char c in digits)
                {
                    if (c == '.')
                    {
                        // x has already moved past the previous digit, so x - step is that digit's
                        // cell. The dot sits just right of the digit's bottom corner without
                        // taking a cell of its own.
                        g.FillEllipse(on, x - step + w + t * 0.5f, y + h - t * 1.2f, t * 1.2f, t * 1.2f);
                        continue;
                    }
                    // A character missing from Glyphs falls back to entry 0 of both tables.
                    int k = Math.Max(0, Glyphs.IndexOf(c));
                    if (AppMainForm.IsMultimeterDotMatrix)
                    {
                        // Row pitch is h/7, column pitch is w/5 and the dot diameter is 0.8 of the
                        // row pitch.
                        float d = h / 7f;
                        for (int r = 0; r < 7; r++)
                            for (int col = 0; col < 5; col++)
                                g.FillEllipse((Dots[k][r] & (0x10 >> col)) != 0 ? on : off, x + col * w / 5f, y + r * d, d * 0.8f, d * 0.8f);
                    }
                    else
                    {
                        // a, b, c, d, e, f, g as (left, top, width, height) in the cell.
                        RectangleF[] seg = {
                            new RectangleF(x + t, y, w - 2 * t, t), new RectangleF(x + w - t, y + t, t, h / 2 - 1.5f * t),
                            new RectangleF(x + w - t, y + h / 2 + t / 2, t, h / 2 - 1.5f * t), new RectangleF(x + t, y + h - t, w - 2 * t, t),
                            new RectangleF(x, y + h / 2 + t / 2, t, h / 2 - 1.5f * t), new RectangleF(x, y + t, t, h / 2 - 1.5f * t),
                            new RectangleF(x + t, y + h / 2 - t / 2, w - 2 * t, t) };
                        // Bit s of the glyph's mask lights seg[s], and a clear bit draws it with
                        // the faint brush.
                        for (int s = 0; s < 7; s++)
                            g.FillRectangle((Segments[k] & (1 << s)) != 0 ? on : off, seg[s]);
                    }
                    x += step;
                }
            }
        }

        private void EventManager_PanelControlMultimeterActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            // Events from any other panel type, such as another variant's control panel, are
            // ignored.
            if (sender == null || sender.GetType() != ControlPanelType)
                return;
            // All four flags are taken even when ChannelCount is 2; OnPaint reads only the first
            // ChannelCount of them.
            IsActive = new[] { e.IsActiveA, e.IsActiveB, e.IsActiveC, e.IsActiveD };
            Invalidate();
        }

        private void EventManager_PanelControlMultimeterSignalChanged(object sender, SignalChangedEventArgs e)
        {
            if (sender == null || sender.GetType() != ControlPanelType)
                return;
            Modes  = new[] { e.ModeA, e.ModeB, e.ModeC, e.ModeD };
            // Ranges index the mode's FullScales row and are read by ReadoutText on the next
            // paint.
            Ranges = new[] { e.IndexA, e.IndexB, e.IndexC, e.IndexD };
            Invalidate();
        }

        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;
            // Clearing the packet blanks every readout until the first valid data arrives.
            Packet = null;
            Invalidate();
        }

        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            // A missing or invalid packet leaves the last reading on screen.
            if (!IsEventHandlersEnabled || e.Packet == null || !e.Packet.IsValid)
                return;
            Packet = e.Packet;
            Invalidate();
        }
    }

    /// <summary>
    /// Two-channel variant that accepts only PanelControlMultimeter2Ch and has no demo mark.
    /// </summary>
    public class PanelGraphicsMultimeter2Ch : PanelGraphicsMultimeter
    {
        public PanelGraphicsMultimeter2Ch() : base(2, typeof(PanelControlMultimeter2Ch), false) { }
    }

    public class PanelGraphicsMultimeter4Ch : PanelGraphicsMultimeter
    {
        public PanelGraphicsMultimeter4Ch() : base(4, typeof(PanelControlMultimeter4Ch), false) { }
    }

    /// <summary>
    /// Four-channel variant that accepts only the demo control panel and draws the demo text.
    /// </summary>
    public class PanelGraphicsMultimeterDemo : PanelGraphicsMultimeter
    {
        public PanelGraphicsMultimeterDemo() : base(4, typeof(PanelControlMultimeterDemo), true) { }
    }
}
