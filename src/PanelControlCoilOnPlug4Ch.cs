/*
 * Builds a fixed-layout control panel for a four-channel coil-on-plug view and turns what the user
 * does in it into higher-level change events. A title label, four ChannelPanel rows, a RangePanel,
 * a TimePanel and a SynchroPanel are stacked top to bottom. Each sub-panel raises its own nested
 * event, and the outer handlers translate it into InvertChanged, SignalChanged, TimeChanged or
 * SynchroChanged, filling in the fixed parts of each payload. When the panel gains a parent, it
 * replays all four events from its cached state and starts obeying the main form's arrow-key
 * commands. When the parent is removed, it stops obeying them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Outer panel that owns the sub-panels, caches the last range index, time index and edge
    /// choice, and forwards changes. The cache lets a new parent receive a full snapshot without
    /// asking the sub-panels.
    /// </summary>
    public class PanelControlCoilOnPlug4Ch : Panel
    {
        /// <summary>
        /// Gates the arrow-key handler. It is true only while the panel has a parent, so key
        /// commands are ignored when the panel is not placed in a form.
        /// </summary>
        private bool IsEventHandlersEnabled;

        /// <summary>
        /// Cached edge choice, replayed on ParentChanged. It starts true to match SynchroPanel's
        /// default, where RbFront is checked.
        /// </summary>
        private bool IsFront;

        /// <summary>
        /// Cached range index, updated only from RangePan_RangeChanged. The initial 2 must equal
        /// RangePanel's own starting Index, because ParentChanged replays this value before the
        /// user has changed anything.
        /// </summary>
        private int RangeIndex;

        /// <summary>
        /// Cached time index, updated only from TimePan_TimeChanged. The initial 3 must equal
        /// TimePanel's starting Index for the same replay reason.
        /// </summary>
        private int TimeIndex;

        private Label TitleLabel;

        private ChannelPanel ChannelPanelA;

        private ChannelPanel ChannelPanelB;

        private ChannelPanel ChannelPanelC;

        private ChannelPanel ChannelPanelD;

        private Bitmap BmpNoninv, BmpInv;

        private RangePanel RangePan;

        private TimePanel TimePan;

        private SynchroPanel SynchroPan;

        public PanelControlCoilOnPlug4Ch()
            : base()
        {
            // Fields are init here because it affects Microsoft Visual Studio Forms Designer
            IsEventHandlersEnabled = false;

            IsFront = true;

            // Fields are default init
            RangeIndex = 2;
            TimeIndex = 3;

            TitleLabel = new Label();

            // Each channel row gets its index 0 to 3, which picks both its letter title and its
            // drawing colour.
            ChannelPanelA = new ChannelPanel(0);
            ChannelPanelB = new ChannelPanel(1);
            ChannelPanelC = new ChannelPanel(2);
            ChannelPanelD = new ChannelPanel(3);

            BmpNoninv = new Bitmap(new Bitmap(typeof(PanelControlCoilOnPlug4Ch), "Pictures.Noninv.png"), new Size(22, 10));
            BmpInv = new Bitmap(new Bitmap(typeof(PanelControlCoilOnPlug4Ch), "Pictures.Inv.png"), new Size(22, 10));
            ToolTip toolTip = new ToolTip();

            RangePan = new RangePanel();
            TimePan = new TimePanel();
            SynchroPan = new SynchroPanel();

            // Style
            TitleLabel.Text = AppStrings.PanelControlCoilOnPlugTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
            TitleLabel.Size = new Size(250, 22);
            TitleLabel.Location = new Point(36, 2);

            // Rows are chained by Bottom, so each position depends on the one above. With the
            // title's bottom at 2 + 22 = 24, row A starts at y 30, and each 64-pixel row gives B
            // at 94, C at 158 and D at 222. Row D ends at 286.
            ChannelPanelA.Location = new Point(4,
                                               TitleLabel.Bottom + 6);
            ChannelPanelB.Location = new Point(4,
                                               ChannelPanelA.Bottom);
            ChannelPanelC.Location = new Point(4,
                                               ChannelPanelB.Bottom);
            ChannelPanelD.Location = new Point(4,
                                               ChannelPanelC.Bottom);
            // All four rows share one handler, which ignores which row fired and rebuilds the full
            // four-channel state.
            ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelC.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelD.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);

            // Group panels continue the stack from row D's bottom, 286. RangePan sits at 294 and
            // is 60 tall, so TimePan lands at 364 and SynchroPan at 434.
            RangePan.Location = new Point(4,
                                          ChannelPanelD.Bottom + 8);
            RangePan.RangeChanged += new RangePanel.RangeChangedEventHandler(RangePan_RangeChanged);
            TimePan.Location = new Point(4,
                                         RangePan.Bottom + 10);
            TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);
            SynchroPan.Location = new Point(4,
                                            TimePan.Bottom + 10);
            SynchroPan.EdgeChanged += new SynchroPanel.EdgeChangedEventHandler(SynchroPan_EdgeChanged);

            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            // ParentChanged is the point where this panel goes live. Its handler enables key
            // commands and replays every event, so subscribers must be attached before the panel
            // is added to a container.
            ParentChanged += new EventHandler(PanelControlCoilOnPlug_ParentChanged);

            // EventHandler
            // Needs to dispatch action, which be controled by tab
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            // A preferences change only repaints the channel rows. Their colours are read from
            // AppMainForm at paint time, so a repaint is enough to show new colours.
            EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

            Controls.Add(TitleLabel);
            Controls.Add(ChannelPanelA);
            Controls.Add(ChannelPanelB);
            Controls.Add(ChannelPanelC);
            Controls.Add(ChannelPanelD);
            Controls.Add(RangePan);
            Controls.Add(TimePan);
            Controls.Add(SynchroPan);
        }

        public event InvertChangedEventHandler InvertChanged;

        public event SignalChangedEventHandler SignalChanged;

        public event TimeChangedEventHandler TimeChanged;

        public event SynchroChangedEventHandler SynchroChanged;

        /// <summary>
        /// Draws only the separator bar under the title. Child controls paint themselves.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // The gradient runs horizontally from x 4 to 4 pixels short of the right edge. It goes
            // from dark at the left to the normal control colour at the right.
            LinearGradientBrush lgb = new LinearGradientBrush(new Point(4, 0),
                                                              new Point(this.ClientSize.Width - 4, 0),
                                                              SystemColors.ControlDarkDark,
                                                              SystemColors.Control);        // Brightest position

            // A 3-pixel bar at y 24, directly under the title label, which spans y 2 to 24. Its
            // width of ClientSize.Width - 9 keeps it inside the border on both sides.
            g.FillRectangle(lgb,
                            4,
                            24,
                            this.ClientSize.Width - 9,
                            3);
        }

        /// <summary>
        /// The four On... helpers raise their event only when there are subscribers. Payloads are
        /// built by the callers.
        /// </summary>
        private void OnInvertChanged(InvertChangedEventArgs e)
        {
            if (InvertChanged != null)
            {
                InvertChanged(this, e);
            }
        }

        private void OnSignalChanged(SignalChangedEventArgs e)
        {
            if (SignalChanged != null)
            {
                SignalChanged(this, e);
            }
        }

        private void OnTimeChanged(TimeChangedEventArgs e)
        {
            if (TimeChanged != null)
            {
                TimeChanged(this, e);
            }
        }

        private void OnSynchroChanged(SynchroChangedEventArgs e)
        {
            if (SynchroChanged != null)
            {
                SynchroChanged(this, e);
            }
        }

        /// <summary>
        /// The row event's own argument is not used. Reading all four IsInverted flags means every
        /// outgoing event carries the complete inversion state, not just the row that changed.
        /// </summary>
        private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
        {
            OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted,
                                                       ChannelPanelB.IsInverted,
                                                       ChannelPanelC.IsInverted,
                                                       ChannelPanelD.IsInverted));
        }

        /// <summary>
        /// Caches the index for later replay, then fans the single range choice out to all four
        /// channels.
        /// </summary>
        private void RangePan_RangeChanged(object sender, RangePanel.RangeChangedEventArgs e)
        {
            RangeIndex = e.RangeIndex;

            // Each channel receives the same range index, and every channel's mode is fixed to
            // SignalMode.Voltage10000 regardless of the range picked.
            OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex,
                                                       e.RangeIndex,
                                                       e.RangeIndex,
                                                       e.RangeIndex,
                                                       SignalMode.Voltage10000,
                                                       SignalMode.Voltage10000,
                                                       SignalMode.Voltage10000,
                                                       SignalMode.Voltage10000));
        }

        /// <summary>
        /// Caches the time index for replay, then passes it through unchanged.
        /// </summary>
        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            TimeIndex = e.TimeIndex;

            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }

        /// <summary>
        /// Caches the edge for replay. The outgoing event pins mode to Auto and channel to A,
        /// applies the same edge to all four channels and sends the two trailing integers as 0.
        /// </summary>
        private void SynchroPan_EdgeChanged(object sender, SynchroPanel.EdgeChangedEventArgs e)
        {
            IsFront = e.IsFront;

            OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto,
                                                         SynchroChannel.A,
                                                         e.IsFront,
                                                         e.IsFront,
                                                         e.IsFront,
                                                         e.IsFront,
                                                         0,
                                                         0));
        }

        /// <summary>
        /// Runs on both attach and detach. Only attachment replays state; detachment just disables
        /// key handling.
        /// </summary>
        private void PanelControlCoilOnPlug_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                IsEventHandlersEnabled = true;

                // The replay order is inversion, signal, time, then synchro. Each payload is
                // rebuilt from cached fields or the rows' current flags, using the same fixed
                // values as the live handlers, so listeners see identical payloads either way.
                OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted,
                                                           ChannelPanelB.IsInverted,
                                                           ChannelPanelC.IsInverted,
                                                           ChannelPanelD.IsInverted));
                OnSignalChanged(new SignalChangedEventArgs(RangeIndex,
                                                           RangeIndex,
                                                           RangeIndex,
                                                           RangeIndex,
                                                           SignalMode.Voltage10000,
                                                           SignalMode.Voltage10000,
                                                           SignalMode.Voltage10000,
                                                           SignalMode.Voltage10000));
                OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
                OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto,
                                                             SynchroChannel.A,
                                                             IsFront,
                                                             IsFront,
                                                             IsFront,
                                                             IsFront,
                                                             0,
                                                             0));
            }
            else
            {
                IsEventHandlersEnabled = false;
            }
        }

        /// <summary>
        /// Maps main-form arrow keys onto the range and time buttons. Going through PerformClick
        /// reuses the button handlers, including their clamping and event raising.
        /// </summary>
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled)
            {
                return;
            }

            // The KeyData comparison is exact, so an arrow pressed together with any modifier key
            // matches none of these cases.
            if (e.KeyData == Keys.Up)
            {
                // Up steps toward a wider range and Down toward a narrower one, because RangePanel
                // decrements its index for its Up button.
                RangePan.ButtonUpPerformClick();
            }

            if (e.KeyData == Keys.Down)
            {
                RangePan.ButtonDownPerformClick();
            }

            if (e.KeyData == Keys.Left)
            {
                TimePan.ButtonLeftPerformClick();
            }

            if (e.KeyData == Keys.Right)
            {
                TimePan.ButtonRightPerformClick();
            }
        }

        /// <summary>
        /// Refresh forces each row to repaint immediately, so OnPaint re-reads its channel colour.
        /// </summary>
        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
            ChannelPanelC.Refresh();
            ChannelPanelD.Refresh();
        }

        /// <summary>
        /// One channel row: a coloured letter, a coloured outline, a label and a toggle button. The
        /// button flips the row's inversion flag and reports the new value through InvertChanged.
        /// </summary>
        private class ChannelPanel : Panel
        {
            /// <summary>
            /// The inversion flag is changed by the button, by Reset and by the public setter. Only
            /// the button path raises InvertChanged and swaps the image.
            /// </summary>
            private bool isInverted;

            public bool IsInverted
            {
                get { return isInverted; }
                set { isInverted = value; }
            }

            private int ChannelIndex;

            /// <summary>
            /// BoundPath is the path OnPaint strokes. The constructor points it at BoundActivePath.
            /// </summary>
            private GraphicsPath BoundPath;

            private GraphicsPath BoundActivePath;

            private GraphicsPath BoundInactivePath;

            private string Title;

            /// <summary>
            /// Where the letter title is drawn, at the row's top-left corner, inside the gap the
            /// outline leaves open.
            /// </summary>
            private PointF TitleLocation;

            private Label SignalLabel;

            private Button ButtonInvert;

            private Bitmap BmpNoninv, BmpInv;

            public class InvertChangedEventArgs : EventArgs
            {
                public readonly bool IsInverted;

                public InvertChangedEventArgs(bool isInverted)
                {
                    IsInverted = isInverted;
                }
            }

            public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

            public event InvertChangedEventHandler InvertChanged;

            /// <summary>
            /// The index picks the title letter here and the colour in OnPaint. Any value outside 0
            /// to 3 falls back to channel A for both.
            /// </summary>
            public ChannelPanel(int index)
                : base()
            {
                IsInverted = false;

                BoundActivePath = new GraphicsPath();
                BoundInactivePath = new GraphicsPath();

                ButtonInvert = new Button();
                SignalLabel = new Label();

                BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
                BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
                ToolTip toolTip = new ToolTip();

                // Styles
                ChannelIndex = index;

                switch (ChannelIndex)
                {
                    case 0: Title = "A"; break;
                    case 1: Title = "B"; break;
                    case 2: Title = "C"; break;
                    case 3: Title = "D"; break;
                    default: Title = "A"; break;
                }
                // The outline is traced counter-clockwise. It goes down the left edge from y 32,
                // rounds the bottom-left corner, runs along the bottom to x 293, rounds the
                // bottom-right corner and climbs the right edge. It then rounds the top-right
                // corner and runs back along the top only to x 30. The top-left is left open for
                // the title letter, which is drawn at the origin.
                BoundActivePath.AddLine(10, 32, 10, 55);
                BoundActivePath.AddArc(new Rectangle(10, 50, 10, 10), 180, -90);
                BoundActivePath.AddLine(15, 60, 293, 60);
                BoundActivePath.AddArc(new Rectangle(288, 50, 10, 10), 90, -90);
                BoundActivePath.AddLine(298, 55, 298, 21);
                BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
                BoundActivePath.AddLine(293, 16, 30, 16);
                BoundPath = BoundActivePath;

                BoundInactivePath.AddLine(30, 16, 298, 16);

                SignalLabel.Text = AppStrings.PanelControlIgnitionSignalLabelText;
                SignalLabel.TextAlign = ContentAlignment.MiddleRight;
                SignalLabel.AutoSize = false;
                SignalLabel.Size = new Size(212, 21);
                SignalLabel.Location = new Point(34, 30);

                ButtonInvert.Image = BmpNoninv;
                ButtonInvert.Size = new Size(36, 25);
                ButtonInvert.Location = new Point(254, 28);
                ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
                // The tooltip text is set on mouse enter and cleared on mouse leave, so it appears
                // only while the pointer is over the button.
                ButtonInvert.MouseEnter += new EventHandler((sender, e) => toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText));
                ButtonInvert.MouseLeave += new EventHandler((sender, e) => toolTip.SetToolTip(ButtonInvert, null));

                // The 64-pixel height is the step the outer panel uses to stack the rows, and it
                // leaves room for the outline's bottom edge at y 60 plus the 3-pixel pen.
                Size = new Size(302, 64);

                TitleLocation = new PointF(0, 0);

                DoubleBuffered = true;

                Controls.Add(SignalLabel);
                Controls.Add(ButtonInvert);
            }

            /// <summary>
            /// Restores the non-inverted state and image without raising InvertChanged, so
            /// listeners are not told about the reset.
            /// </summary>
            public void Reset()
            {
                IsInverted = false;

                ButtonInvert.Image = BmpNoninv;

                TitleLocation = new PointF(0, 0);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;

                Color color;

                // The colour is looked up on every paint, not stored, so changes to AppMainForm's
                // colours appear on the next repaint.
                switch (ChannelIndex)
                {
                    case 0: color = AppMainForm.ColorA; break;
                    case 1: color = AppMainForm.ColorB; break;
                    case 2: color = AppMainForm.ColorC; break;
                    case 3: color = AppMainForm.ColorD; break;
                    default: color = AppMainForm.ColorA; break;
                }
                g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold),
                             new SolidBrush(color),
                             TitleLocation);
                // The outline is stroked with a 3-pixel pen in the channel colour, the same colour
                // as the letter.
                g.DrawPath(new Pen(color, 3.0f), BoundPath);
            }

            private void OnInvertChanged(InvertChangedEventArgs e)
            {
                if (InvertChanged != null)
                {
                    InvertChanged(this, e);
                }
            }

            // Click the button
            private void ButtonInvert_Click(object sender, EventArgs e)
            {
                // Toggles the flag first, so the image and the event both reflect the new value.
                // For example, a first click sets the flag to true, shows the inverted image and
                // raises the event with true.
                Button button = sender as Button;
                if (button != null)
                {
                    IsInverted = !IsInverted;

                    button.Image = IsInverted ? BmpInv
                                              : BmpNoninv;
                    OnInvertChanged(new InvertChangedEventArgs(IsInverted));
                }
            }
        }

        /// <summary>
        /// Range selector. It holds an index into five labels, moved by the down and up buttons.
        /// Each click clamps the index, updates the label and button states, and raises
        /// RangeChanged.
        /// </summary>
        private class RangePanel : Panel
        {
            /// <summary>
            /// Index into LabelValueStrings, kept between 0 and 4 by the click handler. It starts
            /// at 2, which shows "±20 kV".
            /// </summary>
            private int Index;

            private Button ButtonDown;

            private Button ButtonUp;

            private Label LabelValue;

            private string[] LabelValueStrings;

            public class RangeChangedEventArgs : EventArgs
            {
                public readonly int RangeIndex;

                public RangeChangedEventArgs(int rangeIndex)
                {
                    RangeIndex = rangeIndex;
                }
            }

            public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);

            public event RangeChangedEventHandler RangeChanged;

            public RangePanel()
                : base()
            {
                GroupBox groupBox = new GroupBox();

                ButtonDown = new Button();
                ButtonUp = new Button();
                LabelValue = new Label();

                // Initializes
                Index = 2;
                // The labels are ordered from widest to narrowest, so a higher index means a
                // smaller range.
                LabelValueStrings = new string[] { "±100 kV",
                                                   "±50 kV",
                                                   "±20 kV",
                                                   "±10 kV",
                                                   "±5 kV" };

                // Styles
                groupBox.Text = AppStrings.RangePanelTitleText;
                groupBox.Size = new Size(288, 60);
                groupBox.Location = new Point(10, 0);
                groupBox.Controls.Add(ButtonDown);
                groupBox.Controls.Add(ButtonUp);
                groupBox.Controls.Add(LabelValue);

                ButtonDown.Name = "ButtonDown";
                ButtonDown.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.DownArrow.png"));
                ButtonDown.Size = new Size(80, 25);
                ButtonDown.Location = new Point(12, 26);
                // Both buttons share one handler, which tells them apart by the Name strings set
                // just above, so those names must stay in step with the switch cases.
                ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

                ButtonUp.Name = "ButtonUp";
                ButtonUp.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.UpArrow.png"));
                ButtonUp.Size = new Size(80, 25);
                ButtonUp.Location = new Point(200, 26);
                ButtonUp.Click += new EventHandler(ButtonUpDown_Click);

                LabelValue.Text = LabelValueStrings[Index];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(92, 23);
                LabelValue.Location = new Point(100, 27);

                // The panel's height is taken from the group box's bottom, 0 + 60 = 60, which the
                // outer panel uses to place the next group.
                Size = new Size(302,
                                groupBox.Bottom);

                Controls.Add(groupBox);
            }

            /// <summary>
            /// Returns to index 2 and enables both buttons, which matches index 2, since it is
            /// neither end of the list. It does not raise RangeChanged, so the outer panel's cached
            /// RangeIndex is not updated by a reset.
            /// </summary>
            public void Reset()
            {
                ButtonDown.Enabled = true;
                ButtonUp.Enabled = true;
                Index = 2;
                LabelValue.Text = LabelValueStrings[Index];
            }

            /// <summary>
            /// These wrappers let the outer panel's key handler trigger the same click path as the
            /// mouse.
            /// </summary>
            public void ButtonDownPerformClick()
            {
                ButtonDown.PerformClick();
            }

            public void ButtonUpPerformClick()
            {
                ButtonUp.PerformClick();
            }

            private void OnRangeChanged(RangeChangedEventArgs e)
            {
                if (RangeChanged != null)
                {
                    RangeChanged(this, e);
                }
            }

            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    // Down increments and Up decrements. For example, from index 2, "±20 kV", Down
                    // gives 3, "±10 kV".
                    switch (button.Name)
                    {
                        case "ButtonDown": Index++; break;
                        case "ButtonUp": Index--; break;
                    }
                    // The clamp keeps the index valid even when a click arrives at an end. From 4,
                    // Down gives 5, which is clamped back to 4.
                    if (Index < 0)
                    {
                        Index = 0;
                    }
                    if (Index > LabelValueStrings.Length - 1)
                    {
                        Index = LabelValueStrings.Length - 1;
                    }
                    LabelValue.Text = LabelValueStrings[Index];
                    // Each button is disabled at the end it moves toward. At index 4 Down is
                    // disabled, and at index 0 Up is disabled.
                    ButtonDown.Enabled = Index != LabelValueStrings.Length - 1;
                    ButtonUp.Enabled = Index != 0;
                    // The event is raised on every handled click, even when clamping left the
                    // index unchanged, so listeners can receive the same index twice.
                    OnRangeChanged(new RangeChangedEventArgs(Index));
                }
            }
        }

        /// <summary>
        /// Time-base selector with the same structure as RangePanel. It has six labels from "1 ms"
        /// to "50 ms", starts at index 3, "10 ms", and uses left and right buttons.
        /// </summary>
        private class TimePanel : Panel
        {
            private int Index;

            // Left-right arrows
            private Button ButtonLeft;

            private Button ButtonRight;

            private Label LabelValue;

            private string[] LabelValueStrings;

            public class TimeChangedEventArgs : EventArgs
            {
                public readonly int TimeIndex;

                public TimeChangedEventArgs(int timeIndex)
                {
                    TimeIndex = timeIndex;
                }
            }

            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

            public event TimeChangedEventHandler TimeChanged;

            public TimePanel()
                : base()
            {
                GroupBox groupBox = new GroupBox();

                ButtonLeft = new Button();
                ButtonRight = new Button();
                LabelValue = new Label();

                // Initializes
                Index = 3;
                // Unlike the range list, the values grow with the index, so Right moves to longer
                // times.
                LabelValueStrings = new string[] { "1 ms",
                                                   "2 ms",
                                                   "5 ms",
                                                   "10 ms",
                                                   "20 ms",
                                                   "50 ms" };

                // Styles
                groupBox.Text = AppStrings.TimePanelTitleText;
                groupBox.Size = new Size(288, 60);
                groupBox.Location = new Point(10, 0);
                groupBox.Controls.Add(ButtonLeft);
                groupBox.Controls.Add(ButtonRight);
                groupBox.Controls.Add(LabelValue);

                ButtonLeft.Name = "ButtonLeft";
                ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
                ButtonLeft.Size = new Size(80, 25);
                ButtonLeft.Location = new Point(12, 26);
                ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);

                ButtonRight.Name = "ButtonRight";
                ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
                ButtonRight.Size = new Size(80, 25);
                ButtonRight.Location = new Point(200, 26);
                ButtonRight.Click += new EventHandler(ButtonLeftRight_Click);

                LabelValue.Text = LabelValueStrings[Index];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(92, 23);
                LabelValue.Location = new Point(100, 27);

                Size = new Size(302,
                                groupBox.Bottom);

                Controls.Add(groupBox);
            }

            public void Reset()
            {
                ButtonLeft.Enabled = true;
                ButtonRight.Enabled = true;
                Index = 3;
                LabelValue.Text = LabelValueStrings[Index];
            }

            public void ButtonLeftPerformClick()
            {
                ButtonLeft.PerformClick();
            }

            public void ButtonRightPerformClick()
            {
                ButtonRight.PerformClick();
            }

            private void OnTimeChanged(TimeChangedEventArgs e)
            {
                if (TimeChanged != null)
                {
                    TimeChanged(this, e);
                }
            }

            /// <summary>
            /// Left decrements and Right increments. For example, from index 3, "10 ms", Right
            /// gives 4, "20 ms".
            /// </summary>
            private void ButtonLeftRight_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    switch (button.Name)
                    {
                        case "ButtonLeft": Index--; break;
                        case "ButtonRight": Index++; break;
                    }
                    // Clamped to 0 to 5. From 5, Right gives 6, which is clamped back to 5.
                    if (Index < 0)
                    {
                        Index = 0;
                    }
                    if (Index > LabelValueStrings.Length - 1)
                    {
                        Index = LabelValueStrings.Length - 1;
                    }
                    LabelValue.Text = LabelValueStrings[Index];
                    // Left is disabled at index 0 and Right at index 5, the last one.
                    ButtonLeft.Enabled = Index != 0;
                    ButtonRight.Enabled = Index != LabelValueStrings.Length - 1;
                    // Raised on every handled click, including clamped repeats at either end.
                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }
        }

        /// <summary>
        /// Trigger settings group. Its two combo boxes each offer one fixed choice. The front and
        /// back radio buttons select the edge and raise EdgeChanged when the selection changes.
        /// </summary>
        private class SynchroPanel : Panel
        {
            // Synchronization mode is front or back
            private bool IsFront;

            private RadioButton RbFront;

            private RadioButton RbBack;

            public class EdgeChangedEventArgs : EventArgs
            {
                public readonly bool IsFront;

                public EdgeChangedEventArgs(bool isFront)
                {
                    IsFront = isFront;
                }
            }

            public delegate void EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);

            public event EdgeChangedEventHandler EdgeChanged;

            public SynchroPanel()
                : base()
            {
                GroupBox groupBox = new GroupBox();
                ComboBox comboSynchroMode = new ComboBox();
                ComboBox comboSynchroChannel = new ComboBox();

                RbFront = new RadioButton();
                RbBack = new RadioButton();

                // Init fields
                IsFront = true;      // Select "Front" mode by default

                // Styles
                groupBox.Text = AppStrings.SynchroPanelTitleText;
                groupBox.Size = new Size(288, 60);    // Sync groupbox size
                groupBox.Location = new Point(10, 0);
                groupBox.Controls.Add(comboSynchroMode);
                groupBox.Controls.Add(comboSynchroChannel);
                groupBox.Controls.Add(RbFront);
                groupBox.Controls.Add(RbBack);

                // Each combo holds a single item, selected at index 0, so neither can be changed
                // to another value. The outer panel always reports SynchroMode.Auto and
                // SynchroChannel.A.
                comboSynchroMode.Items.AddRange(new object[] { AppStrings.SynchroPanelCbSyncModeText[0] });
                comboSynchroMode.DropDownStyle = ComboBoxStyle.DropDownList;
                comboSynchroMode.SelectedIndex = 0;
                comboSynchroMode.Size = new Size(90, 24);
                comboSynchroMode.Location = new Point(12, 26);

                comboSynchroChannel.Items.AddRange(new object[] { "A-C-D-B" });
                comboSynchroChannel.DropDownStyle = ComboBoxStyle.DropDownList;
                comboSynchroChannel.SelectedIndex = 0;
                comboSynchroChannel.Size = new Size(84, 24);
                comboSynchroChannel.Location = new Point(comboSynchroMode.Right + 5,
                                                26);

                RbFront.Name = "RbFront";
                RbFront.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
                RbFront.Appearance = Appearance.Button;
                // Checked is set before the CheckedChanged handler is attached, so building the
                // panel raises no EdgeChanged.
                RbFront.Checked = true;
                RbFront.Size = new Size(36, 25);
                RbFront.Location = new Point(204, 26);
                // Both radio buttons sit in the same group box, so checking one unchecks the
                // other, and each switch fires CheckedChanged on both of them.
                RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                ToolTip tt = new ToolTip();
                RbFront.MouseEnter += new EventHandler((sender, e) => tt.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText));
                RbFront.MouseLeave += new EventHandler((sender, e) => tt.SetToolTip(RbFront, null));

                RbBack.Name = "RbBack";
                RbBack.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
                RbBack.Appearance = Appearance.Button;
                RbBack.Size = new Size(36, 25);
                // RbBack is placed 4 pixels to the right of RbFront's right edge, so the two
                // buttons form a pair.
                RbBack.Location = new Point(RbFront.Right + 4,
                                            26);
                RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbBack.MouseEnter += new EventHandler((sender, e) => tt.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText));
                RbBack.MouseLeave += new EventHandler((sender, e) => tt.SetToolTip(RbBack, null));

                Size = new Size(302,
                                groupBox.Bottom);

                Controls.Add(groupBox);
            }

            /// <summary>
            /// If RbBack was checked, setting RbFront.Checked fires CheckedChanged, and a reset
            /// therefore raises EdgeChanged with true. If front was already selected, nothing is
            /// raised.
            /// </summary>
            public void Reset()
            {
                IsFront = true;

                RbFront.Checked = true;
            }

            private void OnEdgeChanged(EdgeChangedEventArgs e)
            {
                if (EdgeChanged != null)
                {
                    EdgeChanged(this, e);
                }
            }

            /// <summary>
            /// Acts only for the button that became checked. The uncheck notification from the
            /// other button is ignored, so one switch raises exactly one EdgeChanged.
            /// </summary>
            private void RbFrontBack_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton button = sender as RadioButton;
                if ((button != null) && (button.Checked))
                {
                    switch (button.Name)
                    {
                        // The names set in the constructor select the edge. Any other name falls
                        // back to front.
                        case "RbFront": IsFront = true; break;
                        case "RbBack": IsFront = false; break;
                        default: IsFront = true; break;
                    }
                    OnEdgeChanged(new EdgeChangedEventArgs(IsFront));
                }
            }
        }
    }
}
