/*
 * Builds a two-channel oscilloscope control panel and republishes every setting change as
 * panel-level events. The settings are per-channel range, coupling, inversion and signal type,
 * plus a timebase selector and trigger settings. Each nested panel keeps its own state and raises
 * its own small events. The outer panel listens to those events, reads channel A and B together
 * into wider event arguments and forwards them, so subscribers always get the state of both
 * channels at once. Key commands arrive through the static EventManager and are handled only while
 * the panel has a parent; attaching to a parent also pushes the complete current state to
 * subscribers once. Layout is a vertical stack recomputed in OnResize, which is also called by
 * hand whenever a channel collapses or expands.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Fills its parent and owns exactly two ChannelPanel instances, with indexes 0 and 1, so only
    /// titles A and B are ever shown even though ChannelPanel can title up to four channels.
    /// </summary>
    public class PanelControlOscilloscope2Ch : Panel
    {
        /// <summary>
        /// Gate for key commands: false until ParentChanged sees a non-null parent, and set back to
        /// false when the panel is detached, so keys pressed while it isn't attached are ignored.
        /// </summary>
        private bool IsEventHandlersEnabled = false;
        private bool IsFront = true;
        /// <summary>
        /// Mirror of the last timebase and trigger state reported by TimePan and SynchroPan, kept
        /// only so ParentChanged can replay it; the defaults match those panels' own starting
        /// values (time index 12, Auto, channel A, front edge, zero holdoff and wait).
        /// </summary>
        private int TimeIndex = 12;
        private double Holdoff = 0;
        private double Wait = 0;
        private SynchroMode SynchroMode = SynchroMode.Auto;
        private SynchroChannel SynchroChannel = SynchroChannel.A;

        private Label TitleLabel = new Label();
        /// <summary>
        /// The constructor argument picks both the title letter and the paint colour: 0 gives A, 1
        /// gives B.
        /// </summary>
        private ChannelPanel ChannelPanelA = new ChannelPanel(0);
        private ChannelPanel ChannelPanelB = new ChannelPanel(1);
        private TimePanel    TimePan = new TimePanel();
        private SynchroPanel SynchroPan = new SynchroPanel();

        public PanelControlOscilloscope2Ch()
            : base()
        {
            TitleLabel.Text = AppStrings.PanelControlOscilloscopeTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
            TitleLabel.Size = new Size(250, 22);
            TitleLabel.Location = new Point(36, 2);

            // Both channels start expanded, and only A has key focus, so Up and Down keys drive
            // channel A until Ctrl+B moves focus.
            ChannelPanelA.IsActive = true;
            ChannelPanelB.IsActive = true;
            ChannelPanelA.IsKeyFocused = true;

            // Each event of both channels goes to one shared handler; the handlers ignore the
            // sender and read both panels directly, so the outgoing event is the same whichever
            // channel fired.
            ChannelPanelA.ActiveChanged   += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelB.ActiveChanged   += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelA.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelB.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelA.InvertChanged   += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelB.InvertChanged   += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelA.SignalChanged   += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelB.SignalChanged   += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);

            TimePan.TimeChanged           += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

            SynchroPan.SynchroChanged     += new SynchroPanel.SynchroChangedEventHandler(SynchroPan_SynchroChanged);

            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            // Double buffering cuts flicker when the gradient rule is repainted during resizes and
            // relayouts.
            DoubleBuffered = true;

            // Attaching to a parent enables key handling and broadcasts the initial state, so
            // subscribers that hook events before the panel is placed still receive a full
            // snapshot.
            ParentChanged += new EventHandler(PanelControlOscilloscope_ParentChanged);

            // Subscribed for the life of the object; key commands received before a parent exists
            // are dropped by IsEventHandlersEnabled, while preference refreshes are handled at any
            // time.
            EventManager.MainFormKeyCommand         += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

            // Added in stacking order; their positions are not set here but in OnResize, which
            // runs once Dock=Fill sizes the panel.
            this.Controls.Add(TitleLabel);
            this.Controls.Add(ChannelPanelA);
            this.Controls.Add(ChannelPanelB);
            this.Controls.Add(TimePan);
            this.Controls.Add(SynchroPan);
        }

        /// <summary>
        /// Panel-level events; each carries channel A and B values in the first two slots, and the
        /// remaining slots are filled with fixed values because this panel has only two channels.
        /// </summary>
        public event ActiveChangedEventHandler ActiveChanged;

        public event CouplingChangedEventHandler CouplingChanged;

        public event InvertChangedEventHandler InvertChanged;

        public event SignalChangedEventHandler SignalChanged;

        public event TimeChangedEventHandler TimeChanged;

        public event SynchroChangedEventHandler SynchroChanged;

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Draws a thin horizontal gradient rule directly under the title label; the label
            // spans y=2..24, so the 3 px bar at y=24 sits on its bottom edge.
            g.SmoothingMode = SmoothingMode.HighQuality;

            // The gradient runs left to right from x=4 to the right edge minus 4, dark at the left
            // and fading to the control colour; the rectangle is 1 px narrower on the right than
            // the brush span.
            LinearGradientBrush lgb = new LinearGradientBrush
                (new Point(4, 0),
                new Point(ClientSize.Width - 4, 0),
                SystemColors.ControlDarkDark,
                SystemColors.Control);
            g.FillRectangle(lgb, 4, 24, ClientSize.Width - 9, 3);
        }

        /// <summary>
        /// Stacks the children top to bottom from the live heights. Example with both channels
        /// active: A at y=30 (label bottom 24 + 6), B at 124 (30 + 94), TimePan at 226 (218 + 8),
        /// SynchroPan at 296 (286 + 10). With A collapsed to 35 px, B moves up to y=65 and
        /// everything below follows.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
            ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
            TimePan.Location = new Point(4, ChannelPanelB.Bottom + 8);
            SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
        }

        /// <summary>
        /// Each On* helper raises its event only when there is a subscriber; invoking a null
        /// delegate would throw.
        /// </summary>
        private void OnActiveChanged(ActiveChangedEventArgs e)
        {
            if (ActiveChanged != null)
                ActiveChanged(this, e);
        }

        private void OnCouplingChanged(CouplingChangedEventArgs e)
        {
            if (CouplingChanged != null)
                CouplingChanged(this, e);
        }

        private void OnInvertChanged(InvertChangedEventArgs e)
        {
            if (InvertChanged != null)
                InvertChanged(this, e);
        }

        private void OnSignalChanged(SignalChangedEventArgs e)
        {
            if (SignalChanged != null)
                SignalChanged(this, e);
        }

        private void OnTimeChanged(TimeChangedEventArgs e)
        {
            if (TimeChanged != null)
                TimeChanged(this, e);
        }

        private void OnSynchroChanged(SynchroChangedEventArgs e)
        {
            if (SynchroChanged != null)
                SynchroChanged(this, e);
        }

        private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
        {
            // The sender's own event arguments are not used; the current IsActive of both panels
            // is read instead, so the forwarded event always reflects both channels.
            OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
            // Needed because a channel panel is 94 px tall when active and 35 px when collapsed;
            // without the relayout the panels below would keep their old positions and overlap or
            // leave a gap.
            OnResize(new EventArgs());
        }

        private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
        {
            OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, false, false));
        }

        private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
        {
            OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
        }

        private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
        {
            // Forwards the range index and signal mode of A and B; the other two index slots get 0
            // and the other two modes get Voltage1.
            OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, 0, 0, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, SignalMode.Voltage1, SignalMode.Voltage1));
        }

        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            // Stored before raising so a later ParentChanged replay reports the index the time
            // label currently shows.
            TimeIndex = e.TimeIndex;
            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }

        private void SynchroPan_SynchroChanged(object sender, SynchroPanel.SynchroChangedEventArgs e)
        {
            // Copies every trigger value before forwarding, for the same replay reason as
            // TimeIndex; the edge flag is passed to each of the four edge positions of the
            // outgoing event.
            SynchroMode = e.Mode;
            SynchroChannel = e.Channel;
            IsFront = e.IsFront;
            Holdoff = e.Holdoff;
            Wait = e.Wait;
            OnSynchroChanged(new SynchroChangedEventArgs(e.Mode, e.Channel, e.IsFront, e.IsFront, e.IsFront, e.IsFront, e.Holdoff, e.Wait));
        }

        /// <summary>
        /// On attach, enables key handling and raises all six events with the current state, in the
        /// order active, coupling, invert, signal, time, trigger. On detach, only the key gate is
        /// closed.
        /// </summary>
        private void PanelControlOscilloscope_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
                OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, false, false));
                OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
                OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, 0, 0, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, SignalMode.Voltage1, SignalMode.Voltage1));
                OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
                OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode, SynchroChannel, IsFront, IsFront, IsFront, IsFront, Holdoff, Wait));
            }
            else IsEventHandlersEnabled = false;
        }

        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier bits, so Keys.A matches only a bare A while
            // Keys.A|Keys.Control matches only Ctrl+A. The checks are independent ifs, but at most
            // one can match a given key.
            if (!IsEventHandlersEnabled) return;

            if (e.KeyData == Keys.A)
            {
                // A bare A or B toggles that channel's expanded state, reports both channels, then
                // relays out because the channel's height changed.
                ChannelPanelA.IsActive = !ChannelPanelA.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
                OnResize(new EventArgs());
            }

            if (e.KeyData == Keys.B)
            {
                ChannelPanelB.IsActive = !ChannelPanelB.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
                OnResize(new EventArgs());
            }

            // Ctrl+A or Ctrl+B moves key focus only to a channel that is currently active;
            // pressing it for a collapsed channel leaves focus where it was.
            if (e.KeyData == (Keys.A | Keys.Control) && ChannelPanelA.IsActive)
            {
                ChannelPanelA.IsKeyFocused = true;
                ChannelPanelB.IsKeyFocused = false;
            }

            if (e.KeyData == (Keys.B | Keys.Control) && ChannelPanelB.IsActive)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = true;
            }

            // Up and Down go to the focused channel by clicking its range buttons
            // programmatically, so clamping, label update and SignalChanged all run through
            // ButtonUpDown_Click. A disabled or hidden button does not raise Click from
            // PerformClick, so a key pressed at the end of the range does nothing.
            if (e.KeyData == Keys.Up)
            {
                if (ChannelPanelA.IsKeyFocused)
                    ChannelPanelA.ButtonUpPerformClick();
                else if (ChannelPanelB.IsKeyFocused)
                    ChannelPanelB.ButtonUpPerformClick();
            }

            if (e.KeyData == Keys.Down)
            {
                if (ChannelPanelA.IsKeyFocused)
                    ChannelPanelA.ButtonDownPerformClick();
                else if (ChannelPanelB.IsKeyFocused)
                    ChannelPanelB.ButtonDownPerformClick();
            }

            // Left and Right step the timebase through TimePan's buttons in the same way, ignoring
            // channel focus.
            if (e.KeyData == Keys.Left)
            {
                TimePan.ButtonLeftPerformClick();
            }

            if (e.KeyData == Keys.Right)
            {
                TimePan.ButtonRightPerformClick();
            }
        }

        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {
            // Repainting is enough because ChannelPanel.OnPaint reads the channel colours from
            // AppMainForm on every paint.
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
        }

        /// <summary>
        /// Header for one channel: a clickable title letter, an outline and, when active, range
        /// stepping buttons, a range label, AC/DC and invert toggles, and a signal-type combo.
        /// Changes are raised as small single-channel events.
        /// </summary>
        private class ChannelPanel : Panel
        {
            private bool isActive = true;
            private bool isKeyFocused = false;
            private bool isDC = false;
            private bool isInverted = false;
            /// <summary>
            /// Selects the title letter and the paint colour; values outside 0..3 fall back to A in
            /// both places.
            /// </summary>
            private int ChannelIndex = 0;
            private int rangeIndex = 0;
            private SignalMode signalMode = SignalMode.Voltage1;

            /// <summary>
            /// Points to whichever of the two outline paths matches IsActive; the paths are built
            /// once in the constructor and only swapped afterwards.
            /// </summary>
            private GraphicsPath BoundPath;
            private GraphicsPath BoundActivePath = new GraphicsPath();
            private GraphicsPath BoundInactivePath = new GraphicsPath();
            
            private string Title;
            private PointF TitleLocation;

            private Button ButtonDown = new Button();
            private Button ButtonUp = new Button();
            private Button ButtonACDC = new Button();
            private Button ButtonInvert = new Button();
            private Label LabelValue = new Label();
            private ComboBox CbSignal = new ComboBox();
            /// <summary>
            /// Both invert-button images are kept so the click handler and Reset can swap between
            /// them; they are loaded from embedded resources named relative to ChannelPanel's
            /// namespace.
            /// </summary>
            private Bitmap BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
            private Bitmap BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));

            /// <summary>
            /// Range labels, one row per signal type and ordered from widest to narrowest range.
            /// Rows are indexed by (int)SignalMode and by the combo's SelectedIndex, so the numeric
            /// values of the SignalMode members and the combo item order must both line up with
            /// these rows. Row lengths are 8, 8, 8, 5, 4 and 4.
            /// </summary>
            private string[][] LabelValueStrings =
            {
                new string[] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V" },
                new string[] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" },
                new string[] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" },
                new string[] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" },
                new string[] { "±100 A", "±50 A", "±20 A", "±10 A" },
                new string[] { "±1 kA", "±500 A", "±200 A", "±100 A" }
            };

            public ChannelPanel(int index)
                : base()
            {
                ToolTip toolTip = new ToolTip();

                ChannelIndex = index;

                switch (ChannelIndex)
                {
                    case 0:  Title = "A"; break;
                    case 1:  Title = "B"; break;
                    case 2:  Title = "C"; break;
                    case 3:  Title = "D"; break;
                    default: Title = "A"; break;
                }

                // The active outline starts at (10,32), runs down the left side, rounds the
                // bottom-left corner, crosses the bottom, rounds the bottom-right, rises up the
                // right side, rounds the top-right and ends at (30,16). That leaves the top-left
                // corner open for the title letter drawn at the origin.
                BoundActivePath.AddLine(10, 32, 10, 85);
                BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
                BoundActivePath.AddLine(15, 90, 293, 90);
                BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
                BoundActivePath.AddLine(298, 85, 298, 21);
                BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
                BoundActivePath.AddLine(293, 16, 30, 16);
                BoundPath = BoundActivePath;
                // A collapsed channel draws only the top edge, from x=30 to 298, which fits inside
                // the 35 px height used when inactive.
                BoundInactivePath.AddLine(30, 16, 298, 16);

                ButtonDown.Name = "ButtonDown";
                ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
                ButtonDown.Size = new Size(56, 25);
                ButtonDown.Location = new Point(48, 28);
                // Both range buttons share one handler, which tells them apart by Name; renaming a
                // button would make its click a no-op.
                ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

                ButtonUp.Name = "ButtonUp";
                ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
                // Starts disabled because the range starts at index 0, the widest range, and Up
                // decrements the index.
                ButtonUp.Enabled = false;
                ButtonUp.Size = new Size(56, 25);
                ButtonUp.Location = new Point(187, 28);
                ButtonUp.Click += new EventHandler(ButtonUpDown_Click);

                LabelValue.Text = LabelValueStrings[0][0];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(71, 23);
                LabelValue.Location = new Point(110, 29);

                ButtonACDC.Text = "AC";
                ButtonACDC.Size = new Size(36, 25);
                ButtonACDC.Location = new Point(254, 28);
                ButtonACDC.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
                ButtonACDC.Click += new EventHandler(ButtonACDC_Click);
                // The tooltip text is assigned on mouse enter and cleared on leave; one ToolTip
                // instance from the constructor serves both toggle buttons.
                ButtonACDC.MouseEnter += (sender, e) =>
                {
                    toolTip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);
                };
                ButtonACDC.MouseLeave += (sender, e) =>
                {
                    toolTip.SetToolTip(ButtonACDC, null);
                };

                ButtonInvert.Image = BmpNoninv;
                ButtonInvert.Size = new Size(36, 25);
                ButtonInvert.Location = new Point(254, 58);
                ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
                ButtonInvert.MouseEnter += (sender, e) =>
                {
                    toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);
                };
                ButtonInvert.MouseLeave += (sender, e) =>
                {
                    toolTip.SetToolTip(ButtonInvert, null);
                };

                CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
                CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                // The selection is set before the handler is attached, so construction raises no
                // SignalChanged; every combo item index must have a row in LabelValueStrings.
                CbSignal.SelectedIndex = 0;
                CbSignal.Size = new Size(220, 23);
                CbSignal.Location = new Point(22, 58);
                CbSignal.SelectedIndexChanged += new EventHandler(CbSignal_SelectedIndexChanged);

                // 94 px is the active height; the IsActive setter switches between 94 and 35.
                Size = new Size(302, 94);
                TitleLocation = new PointF(0, 0);
                this.DoubleBuffered = true;

                this.Controls.Add(ButtonDown);
                this.Controls.Add(LabelValue);
                this.Controls.Add(ButtonUp);
                this.Controls.Add(ButtonACDC);
                this.Controls.Add(CbSignal);
                this.Controls.Add(ButtonInvert);
            }

            public event ActiveChangedEventHandler ActiveChanged;

            public event CouplingChangedEventHandler CouplingChanged;

            public event InvertChangedEventHandler InvertChanged;

            public event SignalChangedEventHandler SignalChanged;

            /// <summary>
            /// Setting IsActive resizes the panel, swaps the outline, shows or hides every child
            /// control and repaints. It does not raise ActiveChanged; only the title click does
            /// that.
            /// </summary>
            public bool IsActive
            {
                get { return isActive; }
                set
                {
                    isActive = value;
                    if (value)
                    {
                        Height = 94;
                        BoundPath = BoundActivePath;
                    }
                    else
                    {
                        Height = 35;
                        BoundPath = BoundInactivePath;
                    }
                    if (ButtonDown != null) ButtonDown.Visible = value;
                    if (ButtonUp != null) ButtonUp.Visible = value;
                    if (LabelValue != null) LabelValue.Visible = value;
                    if (ButtonACDC != null) ButtonACDC.Visible = value;
                    if (ButtonInvert != null) ButtonInvert.Visible = value;
                    if (CbSignal != null) CbSignal.Visible = value;
                    Refresh();
                }
            }

            public bool IsKeyFocused
            {
                get { return isKeyFocused; }
                set
                {
                    isKeyFocused = value;
                }
            }

            /// <summary>
            /// These setters only store the value. They update no button text, label or image and
            /// raise no event, so the click handlers and Reset are responsible for keeping the
            /// visible controls in step.
            /// </summary>
            public bool IsDC
            {
                get { return isDC; }
                set { isDC = value; }
            }

            public bool IsInverted
            {
                get { return isInverted; }
                set { isInverted = value; }
            }

            public int RangeIndex
            {
                get { return rangeIndex; }
                set { rangeIndex = value; }
            }

            public SignalMode SignalMode
            {
                get { return signalMode; }
                set { signalMode = value; }
            }

            /// <summary>
            /// Restores every default and sets the matching control visuals directly, so no
            /// ActiveChanged, CouplingChanged or InvertChanged is raised. The CbSignal assignment
            /// raises SignalChanged through its handler only if the selection actually changes; it
            /// also clears key focus, including for channel A.
            /// </summary>
            public void Reset()
            {
                IsActive = true;
                IsKeyFocused = false;
                IsDC = false;
                IsInverted = false;
                RangeIndex = 0;
                SignalMode = SignalMode.Voltage1;
                ButtonACDC.Text = "AC";
                ButtonInvert.Image = BmpNoninv;
                ButtonDown.Enabled = true;
                ButtonUp.Enabled = false;
                LabelValue.Text = LabelValueStrings[0][0];
                CbSignal.SelectedIndex = 0;
                TitleLocation = new PointF(0, 0);
            }

            /// <summary>
            /// Lets the owner drive the range buttons from keys while keeping all range logic in
            /// the Click handler.
            /// </summary>
            public void ButtonUpPerformClick()
            {
                ButtonUp.PerformClick();
            }

            public void ButtonDownPerformClick()
            {
                ButtonDown.PerformClick();
            }

            /// <summary>
            /// The colour is looked up at every paint, so a preferences change only needs a repaint
            /// to take effect. The title is drawn at TitleLocation, which mouse movement shifts by
            /// one pixel.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;

                Color color;
                switch (ChannelIndex)
                {
                    case 0:  color = AppMainForm.ColorA; break;
                    case 1:  color = AppMainForm.ColorB; break;
                    case 2:  color = AppMainForm.ColorC; break;
                    case 3:  color = AppMainForm.ColorD; break;
                    default: color = AppMainForm.ColorA; break;
                }
                g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(color), TitleLocation);
                g.DrawPath(new Pen(color, 3), BoundPath);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                // The title hit box is x 2..26, y 6..30 in panel coordinates, the same box used by
                // OnMouseClick. Hovering offsets the title to (1,1) for a pressed look, and only
                // the 26x26 title area is invalidated to keep repaints small.
                if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
                    TitleLocation = new PointF(1, 1);
                else
                    TitleLocation = new PointF(0, 0);

                Rectangle area = new Rectangle(2, 6, 26, 26);
                Invalidate(area);
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                // A click on the title toggles the channel and raises ActiveChanged with the new
                // state; the owner responds by relaying out, since the height has just changed.
                if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
                {
                    IsActive = !IsActive;
                    OnActiveChanged(new ActiveChangedEventArgs(IsActive));
                }
            }

            private void OnActiveChanged(ActiveChangedEventArgs e)
            {
                if (ActiveChanged != null)
                    ActiveChanged(this, e);
            }

            private void OnCouplingChanged(CouplingChangedEventArgs e)
            {
                if (CouplingChanged != null)
                    CouplingChanged(this, e);
            }

            private void OnInvertChanged(InvertChangedEventArgs e)
            {
                if (InvertChanged != null)
                    InvertChanged(this, e);
            }

            private void OnSignalChanged(SignalChangedEventArgs e)
            {
                if (SignalChanged != null)
                    SignalChanged(this, e);
            }

            /// <summary>
            /// Flips the coupling flag and the button caption together, then reports the new flag;
            /// the sender cast guards against the handler being attached to a non-button.
            /// </summary>
            private void ButtonACDC_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    IsDC = !IsDC;
                    button.Text = (IsDC) ? "DC" : "AC";
                    OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
                }
            }

            private void ButtonInvert_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    // Flips the flag and swaps between the two preloaded images so the button
                    // shows the current polarity.
                    IsInverted = !IsInverted;
                    button.Image = (IsInverted) ? BmpInv : BmpNoninv;
                    OnInvertChanged(new InvertChangedEventArgs(IsInverted));
                }
            }

            /// <summary>
            /// Down raises the index toward narrower ranges, Up lowers it toward wider ones, and
            /// the result is clamped to the current row. Example in Voltage1 (8 entries): at index
            /// 7 Down gives 8, which is clamped back to 7, Down is disabled and the label stays
            /// "±0.1 V". From index 1, Up gives 0, Up is disabled and the label shows "±20 V".
            /// </summary>
            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    switch (button.Name)
                    {
                        case "ButtonDown": RangeIndex++; break;
                        case "ButtonUp": RangeIndex--; break;
                    }
                    if (RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1)
                        RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
                    if (RangeIndex < 0)
                        RangeIndex = 0;
                    // Button states are recomputed from the clamped index on every click, so
                    // switching rows can never leave a button enabled past either end of a row.
                    ButtonDown.Enabled = (RangeIndex == LabelValueStrings[(int)SignalMode].Length - 1) ? false : true;
                    ButtonUp.Enabled = (RangeIndex == 0) ? false : true;
                    LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];
                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }

            private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox combobox = sender as ComboBox;
                if (combobox != null)
                {
                    // A new signal type always restarts at range index 0, because an index valid
                    // in an 8-entry voltage row may not exist in the 4-entry current rows.
                    RangeIndex = 0;
                    // The label row here comes from the combo index while SignalMode is updated
                    // just below; the two agree only while combo items and enum values follow the
                    // same row order.
                    LabelValue.Text = LabelValueStrings[combobox.SelectedIndex][RangeIndex];
                    ButtonDown.Enabled = true;
                    ButtonUp.Enabled = false;
                    switch (combobox.SelectedIndex)
                    {
                        case 0: SignalMode = SignalMode.Voltage1; break;
                        case 1: SignalMode = SignalMode.Voltage10; break;
                        case 2: SignalMode = SignalMode.Voltage20; break;
                        case 3: SignalMode = SignalMode.Current20; break;
                        case 4: SignalMode = SignalMode.Current60; break;
                        case 5: SignalMode = SignalMode.Current600; break;
                        default: SignalMode = SignalMode.Voltage1; break;
                    }
                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }

            /// <summary>
            /// Delegate and argument types for the single-channel events; each argument object
            /// carries only the one value that changed, and the owner rebuilds the two-channel view
            /// itself.
            /// </summary>
            public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);

            public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);

            public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

            public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

            public class ActiveChangedEventArgs : EventArgs
            {
                public readonly bool IsActive;
                public ActiveChangedEventArgs(bool isActive)
                {
                    IsActive = isActive;
                }
            }

            public class CouplingChangedEventArgs : EventArgs
            {
                public readonly bool IsDC;
                public CouplingChangedEventArgs(bool isDC)
                {
                    IsDC = isDC;
                }
            }

            public class InvertChangedEventArgs : EventArgs
            {
                public readonly bool IsInverted;
                public InvertChangedEventArgs(bool isInverted)
                {
                    IsInverted = isInverted;
                }
            }

            /// <summary>
            /// Index is the row position within LabelValueStrings for Mode, not a voltage or
            /// current value.
            /// </summary>
            public class SignalChangedEventArgs : EventArgs
            {
                public readonly int Index;
                public readonly SignalMode Mode;
                public SignalChangedEventArgs(int index, SignalMode mode)
                {
                    Index = index;
                    Mode = mode;
                }
            }
        }

        /// <summary>
        /// Timebase selector: left and right buttons step through a fixed list of time-per-division
        /// labels, and each step raises TimeChanged with the new index.
        /// </summary>
        private class TimePanel : Panel
        {
            /// <summary>
            /// Starts at 12, the "10 ms" entry, matching the owner's TimeIndex default.
            /// </summary>
            private int Index = 12;
            Button ButtonLeft = new Button();
            Button ButtonRight = new Button();
            Label LabelValue = new Label();
            /// <summary>
            /// Twenty entries, indices 0..19, in the 1-2-5 sequence from 1 µs to 2 s.
            /// </summary>
            private string[] LabelValueStrings =
            {
                "1 µs", "2 µs", "5 µs", "10 µs", "20 µs", "50 µs", "100 µs", "200 µs", "500 µs",
                "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms", "100 ms", "200 ms", "500 ms",
                "1 s", "2 s"
            };

            public TimePanel()
                : base()
            {
                // The group box holds the controls, and its bottom edge sets the panel height,
                // which is 60 px.
                GroupBox group = new GroupBox();
                group.Text = AppStrings.TimePanelTitleText;
                group.Size = new Size(288, 60);
                group.Location = new Point(10, 0);
                group.Controls.Add(ButtonLeft);
                group.Controls.Add(ButtonRight);
                group.Controls.Add(LabelValue);

                ButtonLeft.Name = "ButtonLeft";
                ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
                ButtonLeft.Size = new Size(80, 25);
                ButtonLeft.Location = new Point(12, 26);
                // Both buttons share one handler and are told apart by Name, as in ChannelPanel.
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
                LabelValue.Size = new Size(96, 23);
                LabelValue.Location = new Point(98, 27);

                this.Size = new Size(302, group.Bottom);
                this.Controls.Add(group);
            }

            public event TimeChangedEventHandler TimeChanged;

            /// <summary>
            /// Restores index 12 and enables both buttons, which is valid because 12 is neither end
            /// of the list. No TimeChanged is raised, so listeners keep the previous index until
            /// the next click.
            /// </summary>
            public void Reset()
            {
                ButtonLeft.Enabled = true;
                ButtonRight.Enabled = true;
                Index = 12;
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
                    TimeChanged(this, e);
            }

            private void ButtonLeftRight_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    // Left lowers the index and Right raises it, with clamping to 0..19. Example:
                    // at 19, Right gives 20, which is clamped back to 19, and Right is disabled.
                    // At 1, Left gives 0, Left is disabled and the label shows "1 µs". TimeChanged
                    // is raised even when clamping left the index unchanged.
                    switch (button.Name)
                    {
                        case "ButtonLeft": Index--; break;
                        case "ButtonRight": Index++; break;
                    }
                    if (Index < 0) Index = 0;
                    if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;
                    LabelValue.Text = LabelValueStrings[Index];
                    ButtonLeft.Enabled = (Index == 0) ? false : true;
                    ButtonRight.Enabled = (Index == LabelValueStrings.Length - 1) ? false : true;
                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }

            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

            /// <summary>
            /// TimeIndex is a position in LabelValueStrings, not a duration.
            /// </summary>
            public class TimeChangedEventArgs : EventArgs
            {
                public readonly int TimeIndex;
                public TimeChangedEventArgs(int timeIndex)
                {
                    TimeIndex = timeIndex;
                }
            }
        }

        /// <summary>
        /// Trigger settings: mode, source channel, edge, holdoff and wait. Every control change
        /// raises SynchroChanged with the complete current set of values, not just the one that
        /// changed.
        /// </summary>
        private class SynchroPanel : Panel
        {
            /// <summary>
            /// Live copies of the control values; each handler updates one field and then sends all
            /// five, so these fields must stay current.
            /// </summary>
            private SynchroMode Mode = SynchroMode.Auto;
            private SynchroChannel Channel = SynchroChannel.A;
            private bool IsFront = true;
            private double Holdoff = 0;
            private double Wait = 0;
            private ComboBox CbSyncMode = new ComboBox();
            private ComboBox CbSyncChannel = new ComboBox();
            private RadioButton RbFront = new RadioButton();
            private RadioButton RbBack = new RadioButton();
            private TransparentTrackBar TrbHoldoff = new TransparentTrackBar();
            private TransparentTrackBar TrbWait = new TransparentTrackBar();

            public SynchroPanel()
                : base()
            {
                Label LHoldoff = new Label();
                Label LWait = new Label();
                ToolTip toolTip = new ToolTip();

                // The group box is 126 px high and sets the panel height; the owner places this
                // panel last in its stack.
                GroupBox group = new GroupBox();
                group.Text = AppStrings.SynchroPanelTitleText;
                group.Size = new Size(288, 126);
                group.Location = new Point(10, 0);
                group.Controls.Add(CbSyncMode);
                group.Controls.Add(CbSyncChannel);
                group.Controls.Add(RbFront);
                group.Controls.Add(RbBack);
                group.Controls.Add(LHoldoff);
                group.Controls.Add(TrbHoldoff);
                group.Controls.Add(LWait);
                group.Controls.Add(TrbWait);

                CbSyncMode.Items.AddRange(AppStrings.SynchroPanelCbSyncModeText);
                CbSyncMode.DropDownStyle = ComboBoxStyle.DropDownList;
                // Selections for both combos are set before their handlers are attached, so
                // construction raises no SynchroChanged.
                CbSyncMode.SelectedIndex = 0;
                CbSyncMode.Size = new Size(114, 24);
                CbSyncMode.Location = new Point(12, 26);
                CbSyncMode.SelectedIndexChanged += new EventHandler(CbSyncMode_SelectedIndexChanged);

                // The channel combo lists only A and B, matching the two channels this control
                // has.
                CbSyncChannel.Items.AddRange(new string[]{"A", "B"});
                CbSyncChannel.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSyncChannel.SelectedIndex = 0;
                CbSyncChannel.Size = new Size(60, 24);
                CbSyncChannel.Location = new Point(CbSyncMode.Right + 5, 26);
                CbSyncChannel.SelectedIndexChanged += new EventHandler(CbSyncChannel_SelectedIndexChanged);

                // Both radio buttons sit in the same group box, so checking one unchecks the
                // other; they are drawn as toggle buttons. RbFront starts checked before its
                // handler is attached.
                RbFront.Name = "RbFront";
                RbFront.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
                RbFront.Appearance = Appearance.Button;
                RbFront.Checked = true;
                RbFront.Size = new Size(36, 25);
                RbFront.Location = new Point(204, 26);
                RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbFront.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText); };
                RbFront.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbFront, null); };

                RbBack.Name = "RbBack";
                RbBack.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
                RbBack.Appearance = Appearance.Button;
                RbBack.Size = new Size(36, 25);
                RbBack.Location = new Point(RbFront.Right + 4, 26);
                RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbBack.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText); };
                RbBack.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbBack, null); };

                LHoldoff.Text = AppStrings.SynchroPanelHoldoffText;
                // The holdoff label height follows its font height plus 3 px; the wait label below
                // uses AutoSize instead.
                LHoldoff.Size = new Size(110, LHoldoff.Font.Height + 3);
                LHoldoff.Location = new Point(16, CbSyncChannel.Bottom + 18);

                // Both sliders start at 0, matching the Holdoff and Wait defaults; their values
                // are copied into the fields on ValueChanged.
                TrbHoldoff.Value = 0;
                TrbHoldoff.Size = new Size(125, 29);
                TrbHoldoff.Location = new Point(160, CbSyncChannel.Bottom + 12);
                TrbHoldoff.TickCount = 5;
                TrbHoldoff.StickValue = 0;
                TrbHoldoff.ValueChanged += new EventHandler(TrbHoldoff_ValueChanged);

                LWait.Text = AppStrings.SynchroPanelWaitText;
                LWait.AutoSize = true;
                LWait.Location = new Point(16, LHoldoff.Bottom + 16);

                TrbWait.Value = 0;
                TrbWait.Size = new Size(125, 29);
                TrbWait.Location = new Point(160, LHoldoff.Bottom + 10);
                TrbWait.TickCount = 5;
                TrbWait.StickValue = 0;
                TrbWait.ValueChanged += new EventHandler(TrbWait_ValueChanged);

                this.Size = new Size(302, group.Bottom);
                this.Controls.Add(group);
            }

            public event SynchroChangedEventHandler SynchroChanged;

            /// <summary>
            /// Fields are reset before the controls, so any change handler triggered by the control
            /// assignments sends the already-reset values rather than a mix of old and new ones.
            /// </summary>
            public void Reset()
            {
                Mode = SynchroMode.Auto;
                Channel = SynchroChannel.A;
                IsFront = true;
                Holdoff = 0;
                Wait = 0;
                CbSyncMode.SelectedIndex = 0;
                CbSyncChannel.SelectedIndex = 0;
                RbFront.Checked = true;
                TrbHoldoff.Value = 0;
                TrbWait.Value = 0;
            }

            private void OnSynchroChanged(SynchroChangedEventArgs e)
            {
                if (SynchroChanged != null)
                    SynchroChanged(this, e);
            }

            /// <summary>
            /// Combo positions 0, 1 and 2 map to Auto, Free and Single; any other index falls back
            /// to Auto.
            /// </summary>
            private void CbSyncMode_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox combobox = sender as ComboBox;
                if (combobox != null)
                {
                    switch (combobox.SelectedIndex)
                    {
                        case 0: Mode = SynchroMode.Auto; break;
                        case 1: Mode = SynchroMode.Free; break;
                        case 2: Mode = SynchroMode.Single; break;
                        default: Mode = SynchroMode.Auto; break;
                    }
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }

            private void CbSyncChannel_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox combobox = sender as ComboBox;
                if (combobox != null)
                {
                    switch (combobox.SelectedIndex)
                    {
                        case 0: Channel = SynchroChannel.A; break;
                        case 1: Channel = SynchroChannel.B; break;
                        default: Channel = SynchroChannel.A; break;
                    }
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }

            private void RbFrontBack_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton radiobutton = sender as RadioButton;
                // CheckedChanged fires on both the button being unchecked and the one being
                // checked; the Checked test keeps only the latter, so one edge switch raises
                // SynchroChanged once.
                if (radiobutton != null && radiobutton.Checked)
                {
                    switch (radiobutton.Name)
                    {
                        case "RbFront": IsFront = true; break;
                        case "RbBack": IsFront = false; break;
                        default: IsFront = true; break;
                    }
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }

            private void TrbHoldoff_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trackbar = sender as TransparentTrackBar;
                if (trackbar != null)
                {
                    // The slider value is stored as a double and sent unchanged; the units of
                    // holdoff and wait are left to subscribers.
                    Holdoff = trackbar.Value;
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }

            private void TrbWait_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trackbar = sender as TransparentTrackBar;
                if (trackbar != null)
                {
                    Wait = trackbar.Value;
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }

            public delegate void SynchroChangedEventHandler(object sender, SynchroChangedEventArgs e);

            /// <summary>
            /// Immutable snapshot of all five trigger settings at the moment of a change.
            /// </summary>
            public class SynchroChangedEventArgs : EventArgs
            {
                public readonly SynchroMode Mode;
                public readonly SynchroChannel Channel;
                public readonly bool IsFront;
                public readonly double Holdoff;
                public readonly double Wait;
                public SynchroChangedEventArgs(SynchroMode mode,
                    SynchroChannel channel, bool isFront, double holdoff, double wait)
                {
                    Mode = mode;
                    Channel = channel;
                    IsFront = isFront;
                    Holdoff = holdoff;
                    Wait = wait;
                }
            }
        }
    }
}
