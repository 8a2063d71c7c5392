/*
 * Shows an engine speed, clamped to 0..9999, as four zero-padded digits on a black,
 * double-buffered control with a grey border. The unit text is drawn small and right-aligned near
 * the bottom edge. Setting Value clamps the number and repaints the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Engine speed readout of the ignition tools panels: four digits and "RPM".
    /// </summary>
    public class IndicatorRPM : Control
    {
        private int RpmValue;

        public IndicatorRPM()
        {
            Size = new Size(100, 36);
            DoubleBuffered = true;
        }

        // Engine speed, limited to 0..9999
        public int Value
        {
            get { return RpmValue; }
            set
            {
                // Clamping before Invalidate means the "0000" format never has to print more than
                // four digits: 12345 is stored as 9999 and -5 as 0.
                RpmValue = Math.Max(0, Math.Min(9999, value));
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(Color.Black);
            g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            using (Font font = new Font("Tahoma", 16, FontStyle.Bold))
            using (Font unitFont = new Font("Tahoma", 7, FontStyle.Bold))
            using (Brush brush = new SolidBrush(AppMainForm.ColorMain))
            {
                // The "0000" format pads with leading zeros, so 850 is drawn as 0850 and the
                // digits stay in the same place.
                g.DrawString(RpmValue.ToString("0000"), font, brush, 2, 5);
                string unit = AppStrings.IndicatorRPMUnitText;
                // x is Width minus the measured text width minus 2, so the unit's right edge stays
                // 2 px inside the border whatever the length of the localized text.
                g.DrawString(unit, unitFont, brush, Width - g.MeasureString(unit, unitFont).Width - 2, Height - 16);
            }
        }
    }
}
