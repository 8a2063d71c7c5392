/*
 * Builds a two-channel coil-on-plug control panel: a title, channel panels A and B with invert
 * toggles, a voltage range selector, a time base selector and a trigger edge selector, stacked top
 * to bottom. Each child control raises its own narrow event. The outer panel stores the latest
 * range, time and edge, then re-raises them as four-channel InvertChanged, SignalChanged,
 * TimeChanged and SynchroChanged events: the two-channel values are repeated into all slots or
 * padded with fixed defaults. When the panel gains a parent it turns on arrow-key handling and
 * replays all four events so listeners pick up the current state. When it loses its parent, key
 * handling is turned off.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelControlCoilOnPlug2Ch : Panel
    {
        /// <summary>
        /// True only while the panel has a parent (set in the ParentChanged handler). Only the
        /// main-form key handler checks it, so arrow keys are ignored while the panel is detached.
        /// </summary>
        private bool IsEventHandlersEnabled;

        /// <summary>
        /// Last values reported by the child panels, kept so the ParentChanged handler can replay
        /// them. The start values 2 and 3 match the initial indices set inside RangePanel ("±20
        /// kV") and TimePanel ("10 ms"), so both sides agree before any click.
        /// </summary>
        private bool IsFront;
        private int RangeIndex;
        private int TimeIndex;

        private Label TitleLabel;
        private ChannelPanel ChannelPanelA;
        private ChannelPanel ChannelPanelB;
        private Bitmap BmpNoninv;
        private Bitmap BmpInv;
        private RangePanel RangePan;
        private TimePanel TimePan;
        private SynchroPanel SynchroPan;

        /// <summary>
        /// Raised through the On* helpers below, from the child handlers and from the ParentChanged
        /// replay.
        /// </summary>
        public event InvertChangedEventHandler InvertChanged;
        public event SignalChangedEventHandler SignalChanged;
        public event TimeChangedEventHandler TimeChanged;
        public event SynchroChangedEventHandler SynchroChanged;



        /// <summary>
        /// Children are placed in order, each one below the Bottom of the previous one, so sizes
        /// must be set before the next Location is computed. For example: title bottom 2+22=24, A
        /// at y=30 (height 64, bottom 94), B at 94 (bottom 158), range at 166 (bottom 226), time at
        /// 236 (bottom 296), synchro at 306.
        /// </summary>
        public PanelControlCoilOnPlug2Ch()
        {
            IsEventHandlersEnabled = false;

            IsFront = true;
            RangeIndex = 2;
            TimeIndex = 3;

            TitleLabel = new Label();
            ChannelPanelA = new ChannelPanel(0);
            ChannelPanelB = new ChannelPanel(1);
            BmpNoninv = new Bitmap(new Bitmap(GetType(), "Pictures.Noninv.png"), new Size(22, 10));
            BmpInv = new Bitmap(new Bitmap(GetType(), "Pictures.Inv.png"), new Size(22, 10));
            RangePan = new RangePanel();
            TimePan = new TimePanel();
            SynchroPan = new SynchroPanel();
            ToolTip toolTip = new ToolTip();

            TitleLabel.Text = AppStrings.PanelControlCoilOnPlugTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
            TitleLabel.Size = new Size(250, 22);
            TitleLabel.Location = new Point(36, 2);

            ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);

            ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom + 0);

            // Both channel panels share one handler, which reads the state of both panels rather
            // than only the sender's.
            ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);

            RangePan.Location = new Point(4, ChannelPanelB.Bottom + 8);
            RangePan.RangeChanged += new RangePanel.RangeChangedEventHandler(RangePan_RangeChanged);

            TimePan.Location = new Point(4, RangePan.Bottom + 10);
            TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

            SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
            SynchroPan.EdgeChanged += new SynchroPanel.EdgeChangedEventHandler(SynchroPan_EdgeChanged);

            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;

            // The main-form subscriptions are static EventManager events. The key handler relies
            // on IsEventHandlersEnabled, which this ParentChanged handler sets, to stay quiet
            // while the panel is not shown.
            ParentChanged += new System.EventHandler(PanelControlCoilOnPlug_ParentChanged);
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

            Controls.Add(TitleLabel);
            Controls.Add(ChannelPanelA);
            Controls.Add(ChannelPanelB);
            Controls.Add(RangePan);
            Controls.Add(TimePan);
            Controls.Add(SynchroPan);
        }

        /// <summary>
        /// Draws a 3-pixel horizontal gradient rule at y=24 (21+3), just under the title label,
        /// fading from ControlDarkDark to Control between 4-pixel side margins.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            LinearGradientBrush b = new LinearGradientBrush(new Point(4, 0), new Point(ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
            g.FillRectangle(b, 4, 21 + 3, ClientSize.Width - 9, 3);
        }


        /// <summary>
        /// The null check skips raising when nothing is subscribed; the same pattern is used by
        /// every On* helper in this file.
        /// </summary>
        void OnInvertChanged(InvertChangedEventArgs e)
        {
            if (InvertChanged != null)
                InvertChanged(this, e);
        }

        void OnSignalChanged(SignalChangedEventArgs e)
        {
            if (SignalChanged != null)
                SignalChanged(this, e);
        }

        void OnTimeChanged(TimeChangedEventArgs e)
        {
            if (TimeChanged != null)
                TimeChanged(this, e);
        }

        void OnSynchroChanged(SynchroChangedEventArgs e)
        {
            if (SynchroChanged != null)
                SynchroChanged(this, e);
        }

        /// <summary>
        /// Ignores the event data and sends both channels' current IsInverted values together. The
        /// last two slots are always false because this panel has only two channels.
        /// </summary>
        void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
        {
            OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
        }

        /// <summary>
        /// RangeIndex is stored for later replay. The same index goes into all four channel slots,
        /// and the signal mode is fixed to Voltage10000 for every slot.
        /// </summary>
        void RangePan_RangeChanged(object sender, RangePanel.RangeChangedEventArgs e)
        {
            RangeIndex = e.RangeIndex;
            OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex, e.RangeIndex, e.RangeIndex, e.RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
        }

        /// <summary>
        /// TimeIndex is stored so the ParentChanged replay sends the most recent time base.
        /// </summary>
        void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            TimeIndex = e.TimeIndex;
            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }

        /// <summary>
        /// The edge choice is copied into all four edge slots. The mode is always Auto, the channel
        /// is always A, and the last two arguments are always 0.
        /// </summary>
        void SynchroPan_EdgeChanged(object sender, SynchroPanel.EdgeChangedEventArgs e)
        {
            IsFront = e.IsFront;
            OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, e.IsFront, e.IsFront, e.IsFront, e.IsFront, 0, 0));
        }

        /// <summary>
        /// On attach, the handler enables key handling and raises all four events with the cached
        /// state, so a newly attached listener matches the controls without any user action. The
        /// argument shapes match those sent by the individual child handlers.
        /// </summary>
        void PanelControlCoilOnPlug_ParentChanged(object sender, System.EventArgs e)
        {
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;

                OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
                OnSignalChanged(new SignalChangedEventArgs(RangeIndex, RangeIndex, RangeIndex, RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
                OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
                OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, IsFront, IsFront, IsFront, IsFront, 0, 0));
            }
            else
                IsEventHandlersEnabled = false;
        }

        /// <summary>
        /// The handler compares KeyData for equality, so only the bare arrow keys match: Shift+Up,
        /// for example, is ignored. Up and Down act through the range buttons, and Left and Right
        /// through the time buttons. Each press therefore runs the same click handler as a mouse
        /// click, including its clamping and event.
        /// </summary>
        void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            if (e.KeyData == Keys.Up)
            {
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
        /// Repaints only the two channel panels. Their OnPaint reads the AppMainForm channel colors
        /// on every paint, so a repaint picks up the current values.
        /// </summary>
        void EventManager_MainFormPreferencesChanged(object sender, System.EventArgs e)
        {
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
        }


        /// <summary>
        /// One channel strip: draws the channel letter and a colored outline, and holds a button
        /// that toggles the invert state and swaps its icon.
        /// </summary>
        class ChannelPanel : Panel
        {
            private bool isInverted;

            private int ChannelIndex;

            /// <summary>
            /// BoundPath is the path OnPaint strokes; the constructor points it at BoundActivePath.
            /// </summary>
            private GraphicsPath BoundPath;
            private GraphicsPath BoundActivePath;
            private GraphicsPath BoundInactivePath;
            private String Title;
            private PointF TitleLocation;
            private Label SignalLabel;
            private Button ButtonInvert;
            private Bitmap BmpNoninv;
            private Bitmap BmpInv;

            public event InvertChangedEventHandler InvertChanged;

            public bool IsInverted
            {
                get
                {
                    return isInverted;
                }

                set
                {
                    isInverted = value;
                }
            }

            /// <summary>
            /// Index 0 to 3 maps to the letters A to D. Any other index falls back to "A", and
            /// OnPaint falls back to ColorA in the same way.
            /// </summary>
            public ChannelPanel(int index)
            {
                IsInverted = false;

                BoundActivePath = new GraphicsPath();
                BoundInactivePath = new GraphicsPath();
                SignalLabel = new Label();
                ButtonInvert = new Button();
                BmpNoninv = new Bitmap(new Bitmap(GetType(), "Pictures.Noninv.png"));
                BmpInv = new Bitmap(new Bitmap(GetType(), "Pictures.Inv.png"));
                ToolTip toolTip = new ToolTip();

                ChannelIndex = index;

                switch (ChannelIndex)
                {
                    case 0:
                        Title = "A";
                        break;

                    case 1:
                        Title = "B";
                        break;

                    case 2:
                        Title = "C";
                        break;

                    case 3:
                        Title = "D";
                        break;

                    default:
                        Title = "A";
                        break;
                }

                // Traces an open outline clockwise from the left side. It runs from (10,32) down
                // to y=55, round a 5-pixel corner, along the bottom at y=60 to x=293, round the
                // corner, up the right side at x=298, round the top-right corner, and back along
                // y=16 to x=30. The gap at the top-left leaves room for the letter drawn at (0,0).
                BoundActivePath.AddLine(10, 32, 10, 42 + 13);
                BoundActivePath.AddArc(new Rectangle(10, 42 + 8, 10, 10), 180f, -90f);
                BoundActivePath.AddLine(10 + 5, 42 + 18, 288 + 5, 42 + 18);
                BoundActivePath.AddArc(new Rectangle(288 + 0, 42 + 8, 10, 10), 90f, -90f);
                BoundActivePath.AddLine(298, 42 + 13, 298, 21);
                BoundActivePath.AddArc(new Rectangle(288 + 0, 21 - 5, 10, 10), 0f, -90f);
                BoundActivePath.AddLine(288 + 5, 16, 30, 16);
                // BoundInactivePath is built as a single top line from x=30 to x=298, but
                // BoundPath is set to the full active outline.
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
                ButtonInvert.MouseEnter += delegate (object sender, EventArgs e)
                {
                    toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);
                };
                ButtonInvert.MouseLeave += delegate (object sender, EventArgs e)
                {
                    toolTip.SetToolTip(ButtonInvert, null);
                };

                // A height of 64 leaves room below the bottom edge at y=60 for the 3-pixel pen.
                Size = new Size(302, 42 + 22);
                TitleLocation = new PointF(0, 0);
                DoubleBuffered = true;

                Controls.Add(SignalLabel);
                Controls.Add(ButtonInvert);
            }

            /// <summary>
            /// Restores the non-inverted state and icon without raising InvertChanged, so the outer
            /// panel is not notified by this call.
            /// </summary>
            public void Reset()
            {
                IsInverted = false;

                ButtonInvert.Image = BmpNoninv;

                TitleLocation = new PointF(0, 0);
            }

            /// <summary>
            /// The channel color is looked up on every paint rather than stored, so a repaint shows
            /// the current AppMainForm colors.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;

                Color color;

                switch (ChannelIndex)
                {
                    case 0:
                        color = AppMainForm.ColorA;
                        break;

                    case 1:
                        color = AppMainForm.ColorB;
                        break;

                    case 2:
                        color = AppMainForm.ColorC;
                        break;

                    case 3:
                        color = AppMainForm.ColorD;
                        break;

                    default:
                        color = AppMainForm.ColorA;
                        break;
                }

                g.DrawString(Title, new Font("Arial Black", 18f, FontStyle.Bold), new SolidBrush(color), TitleLocation);

                Pen pen = new Pen(color, 3f);
                g.DrawPath(pen, BoundPath);
            }

            void OnInvertChanged(InvertChangedEventArgs e)
            {
                if (InvertChanged != null)
                    InvertChanged(this, e);
            }

            /// <summary>
            /// Flips the state first, then picks the icon from the new value, then raises the
            /// event. The event carries only this panel's new value; the outer handler reads both
            /// panels.
            /// </summary>
            private void ButtonInvert_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;

                if (b != null)
                {
                    IsInverted = !IsInverted;
                    b.Image = IsInverted ? BmpInv : BmpNoninv;

                    OnInvertChanged(new InvertChangedEventArgs(IsInverted));
                }
            }


            /// <summary>
            /// Event data holding one channel's invert state after a toggle.
            /// </summary>
            public class InvertChangedEventArgs: EventArgs
            {
                public readonly bool IsInverted;

                public InvertChangedEventArgs(bool isInverted)
                {
                    IsInverted = isInverted;
                }
            }

            public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
        }


        /// <summary>
        /// Voltage range selector over five fixed ranges. Index 0 is the widest (±100 kV) and index
        /// 4 the narrowest (±5 kV), so the Down button increments the index and the Up button
        /// decrements it.
        /// </summary>
        class RangePanel : Panel
        {
            private int Index;

            private Button ButtonDown;
            private Button ButtonUp;
            private Label LabelValue;

            private String[] LabelValueStrings;

            public event RangeChangedEventHandler RangeChanged;


            public RangePanel()
            {
                GroupBox boxRange = new GroupBox();
                ButtonDown = new Button();
                ButtonUp = new Button();
                LabelValue = new Label();

                Index = 2;
                // Index 2 selects "±20 kV"; the outer panel's RangeIndex starts at the same value.
                LabelValueStrings = new String[] { "±100 kV", "±50 kV", "±20 kV", "±10 kV", "±5 kV" };

                boxRange.Text = AppStrings.RangePanelTitleText;
                boxRange.Size = new Size(288, 60);
                boxRange.Location = new Point(10, 0);

                boxRange.Controls.Add(ButtonDown);
                boxRange.Controls.Add(ButtonUp);
                boxRange.Controls.Add(LabelValue);

                // Both buttons share one click handler that tells them apart by Name, so these
                // strings must match the switch cases in ButtonUpDown_Click.
                ButtonDown.Name = "ButtonDown";
                ButtonDown.Image = new Bitmap(new Bitmap(GetType(), "Pictures.DownArrow.png"));
                ButtonDown.Size = new Size(80, 25);
                ButtonDown.Location = new Point(12, 26);
                ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

                ButtonUp.Name = "ButtonUp";
                ButtonUp.Image = new Bitmap(new Bitmap(GetType(), "Pictures.UpArrow.png"));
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

                Size = new Size(302, boxRange.Bottom);
                Controls.Add(boxRange);
            }

            /// <summary>
            /// Returns to index 2 and re-enables both buttons without raising RangeChanged.
            /// </summary>
            public void Reset()
            {
                ButtonDown.Enabled = true;
                ButtonUp.Enabled = true;

                Index = 2;

                LabelValue.Text = LabelValueStrings[Index];
            }

            /// <summary>
            /// Called by the outer panel's key handler, so keyboard input follows the same path as
            /// a mouse click.
            /// </summary>
            public void ButtonDownPerformClick()
            {
                ButtonDown.PerformClick();
            }

            public void ButtonUpPerformClick()
            {
                ButtonUp.PerformClick();
            }

            void OnRangeChanged(RangeChangedEventArgs e)
            {
                if (RangeChanged != null)
                    RangeChanged(this, e);
            }

            /// <summary>
            /// The handler steps the index, clamps it to 0..4, updates the label and end-stop
            /// buttons, then raises RangeChanged even when the clamp left the value unchanged.
            /// Example: at index 4, Down gives 5, which is clamped to 4; the label stays "±5 kV"
            /// and Down is disabled.
            /// </summary>
            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;

                if (b != null)
                {
                    switch (b.Name)
                    {
                        case "ButtonDown":
                            Index++;
                            break;

                        case "ButtonUp":
                            Index--;
                            break;
                    }

                    if (Index < 0) Index = 0;
                    if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;

                    LabelValue.Text = LabelValueStrings[Index];
                    // Each button is disabled at its end of the list: Down at the last index, Up
                    // at index 0.
                    ButtonDown.Enabled = Index != LabelValueStrings.Length - 1;
                    ButtonUp.Enabled = Index != 0;

                    // The event carries only the index; the outer panel maps it to the four signal
                    // slots.
                    OnRangeChanged(new RangeChangedEventArgs(Index));
                }
            }


            public class RangeChangedEventArgs : EventArgs
            {
                public readonly int RangeIndex;

                public RangeChangedEventArgs(int rangeIndex)
                {
                    RangeIndex = rangeIndex;
                }
            }

            public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
        }


        /// <summary>
        /// Time base selector over six fixed values from "1 ms" to "50 ms". Left decrements the
        /// index and Right increments it, using the same clamping pattern as RangePanel.
        /// </summary>
        class TimePanel : Panel
        {
            private int Index;

            private Button ButtonLeft;
            private Button ButtonRight;
            private Label LabelValue;

            private String[] LabelValueStrings;

            public event TimeChangedEventHandler TimeChanged;


            public TimePanel()
            {
                GroupBox boxTime = new GroupBox();
                ButtonLeft = new Button();
                ButtonRight = new Button();
                LabelValue = new Label();

                // Index 3 selects "10 ms"; the outer panel's TimeIndex starts at the same value.
                Index = 3;
                LabelValueStrings = new String[] { "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms" };

                boxTime.Text = AppStrings.TimePanelTitleText;
                boxTime.Size = new Size(288, 60);
                boxTime.Location = new Point(10, 0);

                boxTime.Controls.Add(ButtonLeft);
                boxTime.Controls.Add(ButtonRight);
                boxTime.Controls.Add(LabelValue);

                // The button Names are matched in ButtonLeftRight_Click, so they must stay in step
                // with its switch cases.
                ButtonLeft.Name = "ButtonLeft";
                ButtonLeft.Image = new Bitmap(new Bitmap(GetType(), "Pictures.LeftArrow.png"));
                ButtonLeft.Size = new Size(80, 25);
                ButtonLeft.Location = new Point(12, 26);
                ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);

                ButtonRight.Name = "ButtonRight";
                ButtonRight.Image = new Bitmap(new Bitmap(GetType(), "Pictures.RightArrow.png"));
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

                Size = new Size(302, boxTime.Bottom);
                Controls.Add(boxTime);
            }

            /// <summary>
            /// Returns to "10 ms" and re-enables both buttons without raising TimeChanged.
            /// </summary>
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

            void OnTimeChanged(TimeChangedEventArgs e)
            {
                if (TimeChanged != null)
                    TimeChanged(this, e);
            }

            /// <summary>
            /// Example: at index 0, Left gives -1, which is clamped to 0; the label stays "1 ms",
            /// Left is disabled, and TimeChanged still fires with 0.
            /// </summary>
            private void ButtonLeftRight_Click(object sender, System.EventArgs e)
            {
                Button b = sender as Button;

                if (b != null)
                {
                    switch (b.Name)
                    {
                        case "ButtonLeft":
                            Index--;
                            break;

                        case "ButtonRight":
                            Index++;
                            break;
                    }

                    if (Index < 0) Index = 0;
                    if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;

                    LabelValue.Text = LabelValueStrings[Index];
                    // Left is disabled at the shortest time base and Right at the longest.
                    ButtonLeft.Enabled = Index != 0;
                    ButtonRight.Enabled = Index != LabelValueStrings.Length - 1;

                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }


            public class TimeChangedEventArgs : EventArgs
            {
                public readonly int TimeIndex;

                public TimeChangedEventArgs(int timeIndex)
                {
                    TimeIndex = timeIndex;
                }
            }

            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
        }


        /// <summary>
        /// Trigger settings: two single-item combo boxes and a pair of button-style radio buttons
        /// that choose the front or back edge.
        /// </summary>
        class SynchroPanel : Panel
        {
            private bool IsFront;

            private RadioButton RbFront;
            private RadioButton RbBack;

            public event EdgeChangedEventHandler EdgeChanged;



            public SynchroPanel()
            {
                GroupBox boxSynchro = new GroupBox();
                // The combo boxes are locals with one item each and no handlers, so they only
                // display a choice. The outer panel always reports SynchroMode.Auto and channel A.
                ComboBox CbSynchroMode = new ComboBox();
                ComboBox CbSynchroChannel = new ComboBox();
                RbFront = new RadioButton();
                RbBack = new RadioButton();
                ToolTip toolTip = new ToolTip();

                // Front edge is the default, matching RbFront.Checked below and the outer panel's
                // IsFront.
                IsFront = true;

                boxSynchro.Text = AppStrings.SynchroPanelTitleText;
                boxSynchro.Size = new Size(288, 60);
                boxSynchro.Location = new Point(10, 0);

                boxSynchro.Controls.Add(CbSynchroMode);
                boxSynchro.Controls.Add(CbSynchroChannel);
                boxSynchro.Controls.Add(RbFront);
                boxSynchro.Controls.Add(RbBack);

                CbSynchroMode.Items.AddRange(new String[] { AppStrings.SynchroPanelCbSyncModeText[0] });
                CbSynchroMode.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSynchroMode.SelectedIndex = 0;
                CbSynchroMode.Size = new Size(114, 24);
                CbSynchroMode.Location = new Point(12, 26);

                CbSynchroChannel.Items.AddRange(new String[] { "A-B" });
                CbSynchroChannel.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSynchroChannel.SelectedIndex = 0;
                CbSynchroChannel.Size = new Size(60, 24);
                CbSynchroChannel.Location = new Point(CbSynchroMode.Right + 5, 26);

                RbFront.Name = "RbFront";
                RbFront.Image = new Bitmap(GetType(), "Pictures.Front.png");
                RbFront.Appearance = System.Windows.Forms.Appearance.Button;
                // Checked is set before CheckedChanged is subscribed on the following lines, so
                // construction raises no EdgeChanged.
                RbFront.Checked = true;
                RbFront.Size = new Size(36, 25);
                RbFront.Location = new Point(204, 26);
                RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbFront.MouseEnter += delegate (object sender, EventArgs e)
                {
                    toolTip.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText);
                };
                RbFront.MouseLeave += delegate (object sender, EventArgs e)
                {
                    toolTip.SetToolTip(RbFront, null);
                };

                RbBack.Name = "RbBack";
                RbBack.Image = new Bitmap(GetType(), "Pictures.Back.png");
                RbBack.Appearance = System.Windows.Forms.Appearance.Button;
                RbBack.Size = new Size(36, 25);
                RbBack.Location = new Point(RbFront.Right + 4, 26);
                RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbBack.MouseEnter += delegate (object sender, EventArgs e)
                {
                    toolTip.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText);
                };
                RbBack.MouseLeave += delegate (object sender, EventArgs e)
                {
                    toolTip.SetToolTip(RbBack, null);
                };

                Size = new Size(302, boxSynchro.Bottom);
                Controls.Add(boxSynchro);
            }

            /// <summary>
            /// Setting RbFront.Checked when RbBack was checked fires CheckedChanged. So unlike the
            /// other Reset methods, this one can raise EdgeChanged, with IsFront true.
            /// </summary>
            public void Reset()
            {
                IsFront = true;

                RbFront.Checked = true;
            }

            void OnEdgeChanged(EdgeChangedEventArgs e)
            {
                if (EdgeChanged != null)
                    EdgeChanged(this, e);
            }

            /// <summary>
            /// Both radio buttons share one GroupBox, so a switch raises CheckedChanged twice: once
            /// for the button being cleared and once for the button being set. The Checked test
            /// drops the clearing call, so each switch raises exactly one EdgeChanged.
            /// </summary>
            private void RbFrontBack_CheckedChanged(object sender, System.EventArgs e)
            {
                RadioButton r = sender as RadioButton;

                if ((r != null) && r.Checked)
                {
                    // The Name selects the edge; any unknown name is treated as front.
                    switch (r.Name)
                    {
                        case "RbFront":
                            IsFront = true;
                            break;

                        case "RbBack":
                            IsFront = false;
                            break;

                        default:
                            IsFront = true;
                            break;
                    }

                    OnEdgeChanged(new EdgeChangedEventArgs(IsFront));
                }
            }


            /// <summary>
            /// Event data holding the selected edge: true for front, false for back.
            /// </summary>
            public class EdgeChangedEventArgs : EventArgs
            {
                public readonly bool IsFront;

                public EdgeChangedEventArgs(bool isFront)
                {
                    IsFront = isFront;
                }
            }

            public delegate void EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);
        }
    }
}
