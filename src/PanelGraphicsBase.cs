using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// What the trace-drawing graphics views share: the grid, one trace per channel scaled by its
    /// full scale and inversion, the channel colours and line width of the preferences, the
    /// trigger point and level markers (raising TriggerChanged), the 720° phase markers and the
    /// DEMO mark. A family subscribes to its own EventManager events, keeps only those whose
    /// sender is of its variant's control/tools panel type, and hands the state to the members
    /// here.
    /// </summary>
    public abstract class PanelGraphicsBase : Panel
    {
        #region Protected data members

        /// <summary>
        /// Set only while the panel has a parent; data, keys and mouse are ignored otherwise.
        /// </summary>
        protected bool IsEventHandlersEnabled;

        protected readonly int ChannelCount;
        protected readonly Type ControlPanelType;
        protected readonly Type ToolsPanelType;

        /// <summary>
        /// Per channel A..D: full scale (the value at the top of the grid), shown or not,
        /// inverted on screen or not, and the samples shown (shared with the history, never
        /// changed here).
        /// </summary>
        protected double[] FullScale = { 20, 20, 20, 20 };
        protected bool[] IsActive = { true, true, true, true };
        protected bool[] IsInverted = new bool[4];
        protected double[][] Traces = new double[4][];

        /// <summary>
        /// Trigger markers, drawn and raised only when enabled by the family. Pretrigger is the
        /// trigger position across the screen, Level the level of TriggerChannel as
        /// (v + FS) / (2 FS); both are kept in (0, 1].
        /// </summary>
        protected bool IsTriggerMarkersEnabled;
        protected SynchroChannel TriggerChannel = SynchroChannel.A;
        protected double Pretrigger = 0.5;
        protected double Level = 0.5;

        protected bool IsPhaseMarkersShown;
        protected double PhaseStart = 0.1;
        protected double PhaseEnd = 0.9;

        /// <summary>
        /// Drawn in the top right corner when not null (the Demo variants set AppStrings.DemoText).
        /// </summary>
        protected string DemoMark;

        protected const int DivisionsX = 10;
        protected const int DivisionsY = 8;

        #endregion

        #region Private data members

        /// <summary>
        /// Negated CalibOffsets of AppSignalManager: [signal mode][range index].
        /// </summary>
        private static readonly double[][] FullScales = {
            new double[] {20, 10, 5, 2, 1, 0.5, 0.2, 0.1},
            new double[] {200, 100, 50, 20, 10, 5, 2, 1},
            new double[] {400, 200, 100, 40, 20, 10, 4, 2},
            new double[] {20, 10, 5, 2, 1},
            new double[] {100, 50, 20, 10},
            new double[] {1000, 500, 200, 100},
            new double[] {100, 50, 20, 10, 5}
        };

        // The marker being dragged: 0 none, 1 trigger point, 2 level, 3 and 4 phase start/end.
        private int DraggedMarker;
        private ToolTip MarkerToolTip = new ToolTip();

        #endregion

        #region Constructors

        protected PanelGraphicsBase(int channelCount, Type controlPanelType, Type toolsPanelType)
        {
            ChannelCount = channelCount;
            ControlPanelType = controlPanelType;
            ToolsPanelType = toolsPanelType;

            Dock = DockStyle.Fill;
            BackColor = Color.White;
            DoubleBuffered = true;

            ParentChanged += new EventHandler(PanelGraphicsBase_ParentChanged);
            EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
        }

        #endregion

        #region Public Events

        public event TriggerChangedEventHandler TriggerChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Full scale of a range, as the control panels label it.
        /// </summary>
        public static double GetFullScale(SignalMode mode, int index)
        {
            return FullScales[(int)mode][index];
        }

        /// <summary>
        /// The trigger settings as AppSignalManager reads them: one common level (stacked), the
        /// same fraction for every channel.
        /// </summary>
        public TriggerChangedEventArgs GetTriggerArgs()
        {
            return new TriggerChangedEventArgs(Level, Level, Level, Level, Pretrigger);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// True when the sender is this variant's control panel.
        /// </summary>
        protected bool IsOwnControl(object sender)
        {
            return sender != null && sender.GetType() == ControlPanelType;
        }

        /// <summary>
        /// True when the sender is this variant's tools panel or one of its buttons (phase and
        /// save-screen clicks are sent by the button).
        /// </summary>
        protected bool IsOwnTools(object sender)
        {
            Control c = sender as Control;
            return c != null && (c.GetType() == ToolsPanelType || (c.Parent != null && c.Parent.GetType() == ToolsPanelType));
        }

        protected void SetSignal(SignalChangedEventArgs e)
        {
            FullScale[0] = GetFullScale(e.ModeA, e.IndexA);
            FullScale[1] = GetFullScale(e.ModeB, e.IndexB);
            FullScale[2] = GetFullScale(e.ModeC, e.IndexC);
            FullScale[3] = GetFullScale(e.ModeD, e.IndexD);
            Invalidate();
        }

        protected void SetActive(ActiveChangedEventArgs e)
        {
            IsActive = new bool[] { e.IsActiveA, e.IsActiveB, e.IsActiveC, e.IsActiveD };
            Invalidate();
        }

        protected void SetInvert(InvertChangedEventArgs e)
        {
            IsInverted = new bool[] { e.IsInvertedA, e.IsInvertedB, e.IsInvertedC, e.IsInvertedD };
            Invalidate();
        }

        protected void SetSynchro(SynchroChangedEventArgs e)
        {
            TriggerChannel = e.Channel;
            Invalidate();
        }

        /// <summary>
        /// Takes the packet's arrays to show; a null or invalid packet shows nothing new.
        /// </summary>
        protected bool SetTraces(SignalPacket packet)
        {
            if (packet == null || !packet.IsValid)
                return false;
            Traces = new double[][] { packet.DataA, packet.DataB, packet.DataC, packet.DataD };
            Invalidate();
            return true;
        }

        protected void TogglePhaseMarkers()
        {
            IsPhaseMarkersShown = !IsPhaseMarkersShown;
            Invalidate();
        }

        /// <summary>
        /// Raises TriggerChanged with the markers' fractions, when the markers are enabled.
        /// </summary>
        protected void OnTriggerChanged()
        {
            if (IsTriggerMarkersEnabled && TriggerChanged != null)
                TriggerChanged(this, GetTriggerArgs());
        }

        /// <summary>
        /// The drawing area: the client area less a small margin.
        /// </summary>
        protected Rectangle PlotRect
        {
            get { return new Rectangle(8, 8, Math.Max(ClientSize.Width - 17, 1), Math.Max(ClientSize.Height - 17, 1)); }
        }

        protected static Color ChannelColor(int channel)
        {
            switch (channel)
            {
                case 0: return AppMainForm.ColorA;
                case 1: return AppMainForm.ColorB;
                case 2: return AppMainForm.ColorC;
                default: return AppMainForm.ColorD;
            }
        }

        protected void DrawGrid(Graphics g, Rectangle r)
        {
            using (Pen pen = new Pen(Color.FromArgb(210, 210, 210)))
            {
                for (int i = 1; i < DivisionsX; i++)
                    g.DrawLine(pen, r.Left + r.Width * i / DivisionsX, r.Top, r.Left + r.Width * i / DivisionsX, r.Bottom);
                for (int i = 1; i < DivisionsY; i++)
                    g.DrawLine(pen, r.Left, r.Top + r.Height * i / DivisionsY, r.Right, r.Top + r.Height * i / DivisionsY);
            }
            using (Pen pen = new Pen(Color.FromArgb(150, 150, 150)))
            {
                g.DrawRectangle(pen, r);
                g.DrawLine(pen, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
            }
        }

        /// <summary>
        /// Screen y of a value of a channel in r: the full scale at the top, minus it at the
        /// bottom, flipped when the channel is inverted.
        /// </summary>
        protected float ValueToY(Rectangle r, int channel, double value)
        {
            double f = value / FullScale[channel];
            if (IsInverted[channel])
                f = -f;
            f = Math.Max(-2, Math.Min(2, f));
            return (float)(r.Top + r.Height * (1 - f) / 2);
        }

        /// <summary>
        /// Draws samples of a channel across r, screenPoints samples to the width (0: as many as
        /// the data holds), in the channel's colour and the preferences' line width.
        /// </summary>
        protected void DrawTrace(Graphics g, Rectangle r, int channel, double[] data, int screenPoints)
        {
            if (data == null || data.Length < 2)
                return;
            int n = screenPoints > 1 ? screenPoints : data.Length;
            PointF[] points = new PointF[Math.Min(data.Length, n)];
            for (int i = 0; i < points.Length; i++)
                points[i] = new PointF(r.Left + (float)r.Width * i / (n - 1), ValueToY(r, channel, data[i]));
            using (Pen pen = new Pen(ChannelColor(channel), AppMainForm.LineWidth))
                g.DrawLines(pen, points);
        }

        /// <summary>
        /// Draws the active channels' traces full screen; families with another layout override it.
        /// </summary>
        protected virtual void DrawTraces(Graphics g, Rectangle r)
        {
            for (int i = 0; i < ChannelCount; i++)
                if (IsActive[i])
                    DrawTrace(g, r, i, Traces[i], 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle r = PlotRect;
            DrawGrid(g, r);
            g.SetClip(r);
            DrawTraces(g, r);
            g.ResetClip();
            if (IsPhaseMarkersShown)
                DrawPhaseMarkers(g, r);
            if (IsTriggerMarkersEnabled)
                DrawTriggerMarkers(g, r);
            if (DemoMark != null)
                using (Font font = new Font("Tahoma", 20, FontStyle.Bold))
                using (Brush brush = new SolidBrush(Color.FromArgb(200, 200, 200)))
                    g.DrawString(DemoMark, font, brush, r.Right - g.MeasureString(DemoMark, font).Width - 8, r.Top + 8);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (IsEventHandlersEnabled && e.Button == MouseButtons.Left)
                DraggedMarker = MarkerAt(e.X, e.Y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!IsEventHandlersEnabled)
                return;
            Rectangle r = PlotRect;
            double fx = Math.Max(1.0 / 4095, Math.Min(1, (double)(e.X - r.Left) / r.Width));
            double fy = Math.Max(0, Math.Min(1, (double)(r.Bottom - e.Y) / r.Height));
            switch (DraggedMarker)
            {
                case 1:
                    Pretrigger = fx;
                    OnTriggerChanged();
                    Invalidate();
                    return;
                case 2:
                    Level = LevelFraction(IsLevelInverted ? 1 - fy : fy);
                    OnTriggerChanged();
                    Invalidate();
                    return;
                case 3:
                    PhaseStart = Math.Min(fx, PhaseEnd);
                    Invalidate();
                    return;
                case 4:
                    PhaseEnd = Math.Max(fx, PhaseStart);
                    Invalidate();
                    return;
            }
            int marker = MarkerAt(e.X, e.Y);
            Cursor cursor = marker == 1 ? AppMainForm.CursorH : marker == 2 ? LevelCursor : Cursors.Default;
            if (Cursor != cursor)
                Cursor = cursor;
            string text = marker == 1 ? AppStrings.PanelGraphicsTriggerMarkerTtText : marker == 2 ? AppStrings.PanelGraphicsTriggerMinorMarkerTtText : null;
            if (MarkerToolTip.GetToolTip(this) != (text ?? ""))
                MarkerToolTip.SetToolTip(this, text);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            DraggedMarker = 0;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps a level fraction in (0, 1] so that the byte-scaled levels are never 0 ("unchanged").
        /// </summary>
        private static double LevelFraction(double f)
        {
            return Math.Max(1.0 / 255, Math.Min(1, f));
        }

        private bool IsLevelInverted
        {
            get { return TriggerChannel != SynchroChannel.None && IsInverted[(int)TriggerChannel - 1]; }
        }

        private Cursor LevelCursor
        {
            get
            {
                switch (TriggerChannel)
                {
                    case SynchroChannel.B: return AppMainForm.CursorB;
                    case SynchroChannel.C: return AppMainForm.CursorC;
                    case SynchroChannel.D: return AppMainForm.CursorD;
                    default: return AppMainForm.CursorA;
                }
            }
        }

        private float LevelY(Rectangle r)
        {
            return (float)(r.Bottom - r.Height * (IsLevelInverted ? 1 - Level : Level));
        }

        /// <summary>
        /// The marker under a point: 1 trigger point, 2 level, 3 and 4 phase start/end, 0 none.
        /// </summary>
        private int MarkerAt(int x, int y)
        {
            Rectangle r = PlotRect;
            if (IsTriggerMarkersEnabled && Math.Abs(x - (r.Left + r.Width * Pretrigger)) <= 4)
                return 1;
            if (IsTriggerMarkersEnabled && TriggerChannel != SynchroChannel.None && Math.Abs(y - LevelY(r)) <= 4)
                return 2;
            if (IsPhaseMarkersShown && Math.Abs(x - (r.Left + r.Width * PhaseStart)) <= 4)
                return 3;
            if (IsPhaseMarkersShown && Math.Abs(x - (r.Left + r.Width * PhaseEnd)) <= 4)
                return 4;
            return 0;
        }

        private void DrawTriggerMarkers(Graphics g, Rectangle r)
        {
            float x = (float)(r.Left + r.Width * Pretrigger);
            using (Pen pen = new Pen(Color.FromArgb(100, 100, 100)) { DashStyle = DashStyle.Dot })
                g.DrawLine(pen, x, r.Top, x, r.Bottom);
            g.FillPolygon(Brushes.DimGray, new PointF[] { new PointF(x - 6, 0), new PointF(x + 6, 0), new PointF(x, r.Top) });
            if (TriggerChannel == SynchroChannel.None)
                return;
            Color color = ChannelColor((int)TriggerChannel - 1);
            float y = LevelY(r);
            using (Pen pen = new Pen(color) { DashStyle = DashStyle.Dot })
                g.DrawLine(pen, r.Left, y, r.Right, y);
            using (Brush brush = new SolidBrush(color))
                g.FillPolygon(brush, new PointF[] { new PointF(ClientSize.Width, y - 6), new PointF(ClientSize.Width, y + 6), new PointF(r.Right, y) });
        }

        /// <summary>
        /// Two draggable lines bounding one engine cycle (720°, two crankshaft turns), with a
        /// dashed line at every 180° between them.
        /// </summary>
        private void DrawPhaseMarkers(Graphics g, Rectangle r)
        {
            using (Pen pen = new Pen(AppMainForm.ColorPhaseMarker, 2))
            using (Pen dash = new Pen(AppMainForm.ColorPhaseMarker) { DashStyle = DashStyle.Dash })
            using (Brush brush = new SolidBrush(AppMainForm.ColorPhaseMarker))
                for (int i = 0; i <= 4; i++)
                {
                    float x = (float)(r.Left + r.Width * (PhaseStart + (PhaseEnd - PhaseStart) * i / 4));
                    g.DrawLine(i == 0 || i == 4 ? pen : dash, x, r.Top, x, r.Bottom);
                    g.DrawString((180 * i) + "°", Font, brush, x + 2, r.Bottom - 16);
                }
        }

        private void PanelGraphicsBase_ParentChanged(object sender, EventArgs e)
        {
            IsEventHandlersEnabled = Parent != null;
            DraggedMarker = 0;
            // The device triggers where the markers of the shown view say.
            if (IsEventHandlersEnabled)
                OnTriggerChanged();
        }

        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Shift+Left/Right move the trigger point, Shift+Up/Down the level, by 1/100 of the screen.
        /// </summary>
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled || !IsTriggerMarkersEnabled)
                return;
            double step = IsLevelInverted ? -0.01 : 0.01;
            switch (e.KeyData)
            {
                case Keys.Shift | Keys.Left: Pretrigger = Math.Max(1.0 / 4095, Pretrigger - 0.01); break;
                case Keys.Shift | Keys.Right: Pretrigger = Math.Min(1, Pretrigger + 0.01); break;
                case Keys.Shift | Keys.Up: Level = LevelFraction(Level + step); break;
                case Keys.Shift | Keys.Down: Level = LevelFraction(Level - step); break;
                default: return;
            }
            OnTriggerChanged();
            Invalidate();
        }

        #endregion
    }
}
