/*
 * A Panel-based horizontal slider that paints its own gradient groove and a 16-pixel thumb image,
 * storing its position as a fraction from 0 to 1 and turning it into a pixel offset along the
 * axis. A left press on the round thumb area starts a drag, and each later mouse move maps the
 * cursor X to a new Value, which snaps, clamps, repaints and raises ValueChanged, while drag moves
 * also raise Scroll. Optional tick dots are child panels spaced along the same axis, placed with
 * the axis length current when TickCount is set.
 */
namespace IXVOTIX {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class TransparentTrackBar : Panel {
        private bool IsMovingEnabled;
        /// <summary>
        /// Thumb's left offset in pixels, kept equal to Value times AxisLength, rounded.
        /// </summary>
        private int DistanceX;
        /// <summary>
        /// Cursor distance from the thumb's left edge at grab time, so dragging keeps the grabbed
        /// point under the cursor.
        /// </summary>
        private int OffsetX = 0;
        /// <summary>
        /// Pixel travel of the thumb, set only through this class's Size setter; the default width
        /// of 150 gives 128.
        /// </summary>
        private int AxisLength;  
        private double value;
        /// <summary>
        /// Snap target for Value; the constructor's -0.05 puts the snap window below 0, where
        /// clamping would give 0 anyway, so snapping has no effect until this is changed.
        /// </summary>
        private double stickValue;
        private TickPanel[] Ticks;
        private Bitmap ImgNormal;
        private Bitmap ImgSelect;
        private Bitmap ImgPush;
        private Bitmap ImgDisable;
        private Bitmap Img;

        public int TickCount {
            set {
                if(value > 0) {
                    // Height 29 leaves room for the dots at y 20; without ticks the control
                    // shrinks back to 22.
                    this.Height = 29;
                    Ticks = new TickPanel[value];
                    for(int tickIndex = 0; tickIndex < value; tickIndex++) {
                        Ticks[tickIndex] = new TickPanel();
                        // Integer spacing from x 8, where the groove starts; with 5 ticks and
                        // AxisLength 128 the dots land at 8, 40, 72, 104 and 136, and Math.Max
                        // avoids dividing by zero for a single tick.
                        Ticks[tickIndex].Location = new Point(tickIndex * AxisLength / Math.Max(value - 1, 1) + 8, 20);
                        this.Controls.Add(Ticks[tickIndex]);
                    }                   
                }else {
                    this.Height = 22;
                }               
            }
        }

        public double Value {
            get {
                return value;
            }
            set {
                // Snapping happens before clamping: with StickValue 0.5, a value of 0.53 becomes
                // 0.5.
                if(value > StickValue - 0.05 && value < StickValue + 0.05) {
                    this.value = StickValue;
                }else {
                    this.value = value;
                }
                if(this.value < 0) {
                    this.value = 0;
                }else if(this.value > 1) {
                    this.value = 1;
                }
                // For example 0.5 times 128 gives a thumb offset of 64.
                DistanceX = (int)Math.Round(this.value * AxisLength);
                Refresh();
                // Raised on every assignment, even when the stored value did not change.
                OnValueChanged();
            }
        }

        public double StickValue {
            get {
                return stickValue;
            }
            set {
                if(value < -0.05) {
                    stickValue = -0.05;
                }else if(value > 1) {
                    stickValue = 1;
                }else {
                    stickValue = value;
                }
            }
        }

        public new Size Size {
            get {
                return base.Size;
            }
            set {
                base.Size = value;
                // The 22 pixels cover the thumb margins: at value 1 and width 150, the thumb is
                // drawn from x 131 to 147.
                AxisLength = value.Width - 22;
            }
        }

        public new bool Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
                if(Ticks != null) {
                    for(int tickIndex = 0; tickIndex < Ticks.Length; tickIndex++) {
                        Ticks[tickIndex].Enabled = value;
                    }
                }               
                if(value) {
                    Img = ImgNormal;
                }else {
                    Img = ImgDisable;
                }
                Refresh();
            }
        }

        public event EventHandler Scroll;

        public event EventHandler ValueChanged;

        public TransparentTrackBar() {
            ImgNormal = new Bitmap(typeof(TransparentTrackBar), "Pictures.Normal.png");
            ImgSelect = new Bitmap(typeof(TransparentTrackBar), "Pictures.Select.png");
            ImgPush = new Bitmap(typeof(TransparentTrackBar), "Pictures.Push.png");
            ImgDisable = new Bitmap(typeof(TransparentTrackBar), "Pictures.Disable.png");
            Img = ImgNormal;            
            this.BackColor = Color.Transparent;
            Size = new Size(150,22);
            this.DoubleBuffered = true;
            StickValue = -0.05;
        }

        protected override void OnPaint(PaintEventArgs e) {
            Graphics g = e.Graphics;
            // The gradient runs vertically across the 5-pixel groove, dark at the top and light at
            // the bottom.
            LinearGradientBrush lgb_TrackBar = new LinearGradientBrush(new Point(0, 8), new Point(0, 15), SystemColors.ControlDark, SystemColors.ControlLightLight);
            g.FillRectangle(lgb_TrackBar, new Rectangle(8, 9, AxisLength + 7, 5));
            g.DrawImage(Img, DistanceX + 3, 3, 16, 16);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {                
                double DistanceX1 = DistanceX + 11d;
                // Distance from the thumb's centre at (DistanceX + 11, 11); a press within radius
                // 11 grabs it, so with DistanceX 64 a click at (75, 11) hits.
                double dis = Math.Sqrt((e.X - DistanceX1) * (e.X - DistanceX1) + (e.Y - 11d) * (e.Y - 11d));
                if(dis < 11) {
                    IsMovingEnabled = true;
                    OffsetX = e.X - DistanceX;
                    Img = ImgPush;
                    Refresh();                            
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            if(IsMovingEnabled) {
                // Cursor left of the grab offset means a negative value, so Value is pinned at 0
                // and Scroll fires only if it actually changed.
                if(e.X < OffsetX) {
                    if(Value != 0) {
                        Value = 0;
                        OnScroll();
                    }
                }else if(e.X > Width + OffsetX - 22) {
                    if(Value != 1) {
                        Value = 1;
                        OnScroll();
                    }                    
                }else {                    
                    // With OffsetX 11, cursor X 75 and AxisLength 128, this gives 64 / 128 = 0.5.
                    Value = (e.X - OffsetX) / (double)AxisLength;
                    OnScroll();
                }
            }else {                
                // Without a drag, the same circle test only swaps between the hover and normal
                // images, repainting only when the image changes.
                double DistanceX1 = DistanceX + 11d;
                double dis = Math.Sqrt((e.X - DistanceX1) * (e.X - DistanceX1) + (e.Y - 11d) * (e.Y - 11d));
                if(dis < 11) {                   
                    if(Img != ImgSelect) {
                        Img = ImgSelect;
                        Refresh();
                    }                   
                }else {
                    if(Img != ImgNormal) {
                        Img = ImgNormal;
                        Refresh();                        
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                IsMovingEnabled = false;
                // The normal image is restored even when the cursor is still over the thumb; the
                // hover image returns on the next move.
                Img = ImgNormal;
                Refresh();
            }
        }

        protected override void OnMouseLeave(EventArgs e) {
            if(Img != ImgNormal) {
                Img = ImgNormal;
                Refresh();
            }
        }

        private void OnScroll() {
            if(Scroll != null) {
                Scroll(this, new EventArgs());
            }
        }

        private void OnValueChanged() {
            if(ValueChanged != null) {
                ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Small transparent child panel that draws one 5-pixel gradient dot, darker while enabled.
        /// </summary>
        private class TickPanel : Panel {
            private Color DarkColor;

            public new bool Enabled {
                get {
                    return base.Enabled;
                }
                set {
                    base.Enabled = value;
                    if(value) {
                        DarkColor = SystemColors.ControlDarkDark;
                    }else {
                        DarkColor = SystemColors.ControlDark;
                    }
                    Refresh();                
                }
            }

            public TickPanel() {
                this.BackColor = Color.Transparent;
                this.Size = new Size(10, 10);
                this.DoubleBuffered = true;
                // Setting Enabled here initialises DarkColor, which the paint gradient needs.
                Enabled = true;
            }

            protected override void OnPaint(PaintEventArgs e) {
                Graphics g = e.Graphics;
                GraphicsPath gp = new GraphicsPath();
                gp.AddEllipse(0, 0, 5, 5);
                LinearGradientBrush lgb_Dot = new LinearGradientBrush(new Point(0, 0), new Point(6, 6), SystemColors.ControlLightLight, DarkColor);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.FillPath(lgb_Dot, gp);
            }
        }
    }
}
