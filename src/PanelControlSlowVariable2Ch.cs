/*
 * Builds a two-channel settings panel with a title, two ChannelPanel strips (A and B) and a
 * TimePanel for choosing a time span. Each ChannelPanel handles channel on/off, AC/DC coupling,
 * inversion, signal type and range. Every change inside a strip or the time panel is re-raised by
 * the outer panel as its own event, which carries the current state of both channels rather than
 * only the one that changed. The measurement and key handlers fed by EventManager do nothing until
 * the panel has a parent, and on being parented it replays its whole state once. Main-form key
 * commands toggle channels, move key focus and press the strips' buttons through PerformClick, so
 * keys follow the same path as mouse clicks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Owns the two channel strips and the time panel, lays them out in a vertical stack and
    /// re-publishes their changes as combined two-channel events.
    /// </summary>
    public class PanelControlSlowVariable2Ch : Panel
    {

        /// <summary>
        /// Gates the EventManager measurement and key handlers; set true only while the panel has a
        /// parent, so a detached panel ignores global measurement and keyboard traffic.
        /// </summary>
        private bool IsEventHandlersEnabled;

        /// <summary>
        /// Last time index reported by the TimePanel, kept so the parent-change replay can resend
        /// it without asking the TimePanel.
        /// </summary>
        private int TimeIndex;

        private System.Windows.Forms.Label TitleLabel;

        private ChannelPanel ChannelPanelA, ChannelPanelB;

        private TimePanel TimePan;


        /// <summary>
        /// Backing delegates for the public events below; the add/remove accessors combine into
        /// these fields and the On* methods invoke them after a null check, so raising with no
        /// subscribers is a no-op.
        /// </summary>
        private ActiveChangedEventHandler activeChangedHandler;

        private CouplingChangedEventHandler couplingChangedHandler;

        private InvertChangedEventHandler invertChangedHandler;

        private SignalChangedEventHandler signalChangedHandler;

        private TimeChangedEventHandler timeChangedHandler;

        public event ActiveChangedEventHandler ActiveChanged
        {
            add
            {
                this.activeChangedHandler += value;
            }
            remove
            {
                this.activeChangedHandler -= value;
            }
        }

        public event CouplingChangedEventHandler CouplingChanged
        {
            add
            {
                this.couplingChangedHandler += value;
            }
            remove
            {
                this.couplingChangedHandler -= value;
            }
        }

        public event InvertChangedEventHandler InvertChanged
        {
            add
            {
                this.invertChangedHandler += value;
            }
            remove
            {
                this.invertChangedHandler -= value;
            }
        }

        public event SignalChangedEventHandler SignalChanged
        {
            add
            {
                this.signalChangedHandler += value;
            }
            remove
            {
                this.signalChangedHandler -= value;
            }
        }

        public event TimeChangedEventHandler TimeChanged
        {
            add
            {
                this.timeChangedHandler += value;
            }
            remove
            {
                this.timeChangedHandler -= value;
            }
        }

        /// <summary>
        /// Creates the child controls, wires the strips' events to the aggregating handlers and
        /// subscribes to the EventManager events; child positions are left to OnResize.
        /// </summary>
        public PanelControlSlowVariable2Ch()
            : base()
        {

            // Starts disabled; PanelControlSlowVariable_ParentChanged turns it on once the panel
            // is placed in a parent.
            IsEventHandlersEnabled = false;
            TimeIndex = 0;

            TitleLabel = new Label();
            ChannelPanelA = new ChannelPanel(0);
            ChannelPanelB = new ChannelPanel(1);
            TimePan = new TimePanel();

            TitleLabel.Text = AppStrings.PanelControlSlowVariableTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
            TitleLabel.Size = new Size(250, 22);
            TitleLabel.Location = new Point(36, 2);

            ChannelPanelA.IsActive = true;
            ChannelPanelB.IsActive = true;

            // Channel A starts with key focus, so Up/Down keys adjust A until Ctrl+B moves focus.
            ChannelPanelA.IsKeyFocused = true;

            // Both strips share one handler per event kind, because each handler reads the state
            // of both strips rather than the sender's event data.
            ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelA.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelB.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);

            TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

            // Fill docking makes the panel take its parent's size, which raises the resize that
            // positions the children.
            this.Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;

            // The parent-change handler enables the EventManager handlers and pushes the initial
            // state to subscribers.
            this.ParentChanged += new EventHandler(PanelControlSlowVariable_ParentChanged);

            // Subscribes to application-wide static events; the measurement and key handlers check
            // IsEventHandlersEnabled, the preferences handler does not.
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

            this.Controls.Add(TitleLabel);
            this.Controls.Add(ChannelPanelA);
            this.Controls.Add(ChannelPanelB);
            this.Controls.Add(TimePan);
        }

        /// <summary>
        /// Draws a 3-pixel horizontal rule under the title at y = 24, shading from the dark control
        /// colour at the left edge to the plain control colour at the right.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {

            Graphics graphic = e.Graphics;
            graphic.SmoothingMode = SmoothingMode.HighQuality;

            // The gradient runs from x = 4 to ClientSize.Width - 4 along a horizontal line, so the
            // colour varies only across the width.
            LinearGradientBrush br = new LinearGradientBrush(new Point(4, 0),
                                                             new Point(this.ClientSize.Width - 4, 0),
                                                             SystemColors.ControlDarkDark,
                                                             SystemColors.Control);

            // Width is ClientSize.Width - 9, so the bar starts at x = 4 and stops a few pixels
            // short of the right border.
            graphic.FillRectangle(br, 4, 24, this.ClientSize.Width - 9, 3);
        }

        /// <summary>
        /// Stacks the children top-down from their current heights: strip A 6 pixels under the
        /// title, strip B directly below A, and the time panel 8 pixels below B. An inactive strip
        /// is 35 high instead of 94, so collapsing A moves B and the time panel up by 59 pixels.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {

            base.OnResize(e);

            ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
            ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);

            TimePan.Location = new Point(4, ChannelPanelB.Bottom + 8);
        }

        /// <summary>
        /// Raises the outer ActiveChanged; the same null-check pattern is used by the four raisers
        /// below.
        /// </summary>
        private void OnActiveChanged(ActiveChangedEventArgs e)
        {
            if (activeChangedHandler != null) activeChangedHandler(this, e);
        }

        private void OnCouplingChanged(CouplingChangedEventArgs e)
        {
            if (couplingChangedHandler != null) couplingChangedHandler(this, e);
        }

        private void OnInvertChanged(InvertChangedEventArgs e)
        {
            if (invertChangedHandler != null) invertChangedHandler(this, e);
        }

        private void OnSignalChanged(SignalChangedEventArgs e)
        {
            if (signalChangedHandler != null) signalChangedHandler(this, e);
        }

        private void OnTimeChanged(TimeChangedEventArgs e)
        {
            if (timeChangedHandler != null) timeChangedHandler(this, e);
        }


        /// <summary>
        /// Ignores which strip fired and its event data; it reports the active state of both
        /// strips, with the last two slots set to false, then re-runs the layout because a strip's
        /// height has just changed.
        /// </summary>
        private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
        {
            OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));

            OnResize(new EventArgs());
        }

        /// <summary>
        /// Reports the DC flag of both strips, not only the sender's, with the last two slots fixed
        /// to false.
        /// </summary>
        private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
        {

            OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, false, false));
        }

        /// <summary>
        /// Reports the inversion flag of both strips, with the last two slots fixed to false.
        /// </summary>
        private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
        {

            OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
        }

        /// <summary>
        /// Reports both strips' range indexes and signal modes together; the remaining range slots
        /// are 0 and the remaining mode slots are SignalMode.Voltage1.
        /// </summary>
        private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
        {

            OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, 0, 0,
                                                       ChannelPanelA.SignalMode, ChannelPanelB.SignalMode,
                                                       SignalMode.Voltage1, SignalMode.Voltage1));
        }

        /// <summary>
        /// Remembers the new time index for later replays before forwarding it.
        /// </summary>
        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {

            this.TimeIndex = e.TimeIndex;

            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }

        /// <summary>
        /// When the panel gains a parent it enables the EventManager handlers and raises all five
        /// events with the current state, so subscribers start in step with the controls. When it
        /// loses its parent, the handlers are switched off again.
        /// </summary>
        private void PanelControlSlowVariable_ParentChanged(object sender, EventArgs e)
        {

            if (this.Parent != null)
            {
                this.IsEventHandlersEnabled = true;

                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
                OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, false, false));
                OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
                OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, 0, 0,
                                                           ChannelPanelA.SignalMode, ChannelPanelB.SignalMode,
                                                           SignalMode.Voltage1, SignalMode.Voltage1));
                // Uses the stored TimeIndex, which is 0 until the TimePanel has changed it.
                OnTimeChanged(new TimeChangedEventArgs(this.TimeIndex));
            }
            else
            {
                this.IsEventHandlersEnabled = false;
            }
        }

        /// <summary>
        /// Locks the time buttons while a measurement runs so the time span cannot change
        /// mid-measurement.
        /// </summary>
        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {

            if (IsEventHandlersEnabled == false) return;

            TimePan.DisableButtons();
        }

        /// <summary>
        /// Re-enables the time buttons; EnableButtons leaves an end-of-range button disabled.
        /// </summary>
        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {

            if (IsEventHandlersEnabled == false) return;

            TimePan.EnableButtons();
        }

        /// <summary>
        /// A failed measurement unlocks the time buttons in the same way as a normal stop.
        /// </summary>
        private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {

            if (IsEventHandlersEnabled == false) return;

            TimePan.EnableButtons();
        }

        /// <summary>
        /// Maps main-form key commands to channel actions. KeyData must match exactly, so plain A
        /// toggles channel A while Ctrl+A only moves key focus. All checks are independent ifs, but
        /// one KeyData value can match only one of them.
        /// </summary>
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {

            if (IsEventHandlersEnabled == false) return;

            // Toggling a channel resizes its strip, so the layout is redone after the combined
            // event is raised.
            if (e.KeyData == Keys.A)
            {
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

            // Key focus moves only to an active channel; Ctrl+A on an inactive A leaves focus
            // where it was.
            if (e.KeyData == (Keys.Control | Keys.A) &&
                ChannelPanelA.IsActive == true)
            {
                ChannelPanelA.IsKeyFocused = true;
                ChannelPanelB.IsKeyFocused = false;
            }

            if (e.KeyData == (Keys.Control | Keys.B) &&
                ChannelPanelB.IsActive == true)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = true;
            }

            // If both strips were ever flagged as focused, A wins. Up presses the strip's Up
            // button, which lowers RangeIndex toward the largest range.
            if (e.KeyData == Keys.Up)
            {
                if (ChannelPanelA.IsKeyFocused) ChannelPanelA.ButtonUpPerformClick();
                else if (ChannelPanelB.IsKeyFocused) ChannelPanelB.ButtonUpPerformClick();
            }

            if (e.KeyData == Keys.Down)
            {
                if (ChannelPanelA.IsKeyFocused) ChannelPanelA.ButtonDownPerformClick();
                else if (ChannelPanelB.IsKeyFocused) ChannelPanelB.ButtonDownPerformClick();
            }

            // Left and Right drive the time panel's buttons; PerformClick does nothing while a
            // button is disabled, so the keys respect the measurement lock and the range ends.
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
        /// Repaints both strips so colour preferences read in their OnPaint take effect; this
        /// handler is not gated by IsEventHandlersEnabled.
        /// </summary>
        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {

            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
        }


        /// <summary>
        /// One channel strip: a clickable coloured title letter inside a rounded outline, range
        /// down/up buttons around a range label, an AC/DC toggle, an invert toggle and a
        /// signal-type list. Every user change updates its properties and raises one of four events
        /// carrying that strip's new value.
        /// </summary>
        private class ChannelPanel : Panel
        {

            public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);

            public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);

            public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

            public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

            private bool isActive;

            private bool isKeyFocused;

            private bool isDC;

            private bool isInverted;

            /// <summary>
            /// Chooses both the title letter and the drawing colour; values 0 to 3 map to A to D,
            /// and any other value falls back to A.
            /// </summary>
            private int ChannelIndex;

            /// <summary>
            /// Index into the current signal mode's row of LabelValueStrings; 0 is the widest range
            /// and each step down selects a smaller one.
            /// </summary>
            private int rangeIndex;

            private SignalMode signalMode;

            /// <summary>
            /// BoundPath is the outline actually painted and points at one of the two prebuilt
            /// paths, chosen by IsActive.
            /// </summary>
            private GraphicsPath BoundPath, BoundActivePath, BoundInactivePath;

            private string Title;

            private PointF TitleLocation;

            private Button ButtonDown, ButtonUp, ButtonACDC, ButtonInvert;

            private Label LabelValue;

            private ComboBox CbSignal;

            private Bitmap BmpNoninv, BmpInv;

            /// <summary>
            /// Range captions, one row per signal type, indexed first by signal type and then by
            /// RangeIndex. The rows hold 8, 8, 8, 5, 4 and 4 entries, which set the clamp limits
            /// for the range buttons.
            /// </summary>
            private string[][] LabelValueStrings;


            private ActiveChangedEventHandler activeChangedHandler;

            private CouplingChangedEventHandler couplingChangedHandler;

            private InvertChangedEventHandler invertChangedHandler;

            private SignalChangedEventHandler signalChangedHandler;

            public event ActiveChangedEventHandler ActiveChanged
            {
                add
                {
                    this.activeChangedHandler += value;
                }
                remove
                {
                    this.activeChangedHandler -= value;
                }
            }

            public event CouplingChangedEventHandler CouplingChanged
            {
                add
                {
                    this.couplingChangedHandler += value;
                }
                remove
                {
                    this.couplingChangedHandler -= value;
                }
            }

            public event InvertChangedEventHandler InvertChanged
            {
                add
                {
                    this.invertChangedHandler += value;
                }
                remove
                {
                    this.invertChangedHandler -= value;
                }
            }

            public event SignalChangedEventHandler SignalChanged
            {
                add
                {
                    this.signalChangedHandler += value;
                }
                remove
                {
                    this.signalChangedHandler -= value;
                }
            }

            /// <summary>
            /// Switching active state resizes the strip (94 pixels active, 35 inactive), swaps the
            /// painted outline, shows or hides every inner control and repaints.
            /// </summary>
            public bool IsActive
            {

                get { return isActive; }

                set
                {
                    isActive = value;

                    if (value == true)
                    {
                        this.Height = 94;
                        BoundPath = BoundActivePath;
                    }
                    else
                    {
                        this.Height = 35;
                        BoundPath = BoundInactivePath;
                    }

                    // The null checks are needed because the constructor sets IsActive before the
                    // buttons, label and list are created.
                    if (ButtonDown != null) ButtonDown.Visible = value;
                    if (ButtonUp != null) ButtonUp.Visible = value;
                    if (LabelValue != null) LabelValue.Visible = value;
                    if (ButtonACDC != null) ButtonACDC.Visible = value;
                    if (ButtonInvert != null) ButtonInvert.Visible = value;
                    if (CbSignal != null) CbSignal.Visible = value;
                    this.Refresh();
                }
            }

            public bool IsKeyFocused
            {

                get { return isKeyFocused; }

                set { isKeyFocused = value; }
            }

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
            /// Builds the strip for the given channel index. The order matters: IsActive is set
            /// before the outline paths exist, so BoundPath is null at first and is assigned
            /// explicitly once the active path is built.
            /// </summary>
            public ChannelPanel(int index)
            {

                // Runs the IsActive setter, which sets the height to 94 while the child controls
                // are still null.
                IsActive = true;
                IsKeyFocused = false;
                IsDC = true;
                IsInverted = false;
                RangeIndex = 0;
                SignalMode = IXVOTIX.SignalMode.Voltage1;

                BoundActivePath = new GraphicsPath();
                BoundInactivePath = new GraphicsPath();

                ButtonDown = new Button();
                ButtonUp = new Button();
                ButtonACDC = new Button();
                ButtonInvert = new Button();

                LabelValue = new Label();

                CbSignal = new ComboBox();

                // Both invert-button images are loaded once from embedded resources resolved
                // relative to ChannelPanel, then swapped on each toggle.
                BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
                BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));

                // One tooltip is shared by the AC/DC and invert buttons; its text is set on mouse
                // enter and cleared on leave.
                ToolTip toolTip = new ToolTip();

                LabelValueStrings = new string[6][]
                    {
                        new string[8] {"±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V"},
                        new string[8] {"±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V"},
                        new string[8] {"±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V"},
                        new string[5] {"±20 A", "±10 A", "±5 A", "±2 A", "±1 A"},
                        new string[4] {"±100 A", "±50 A", "±20 A", "±10 A"},
                        new string[4] {"±1 kA", "±500 A", "±200 A", "±100 A"}
                     };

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

                // Traces the active outline counter-clockwise from (10,32) down the left side,
                // across the bottom with rounded corners, up the right side and along the top back
                // to x = 30. The top-left is left open for the title letter.
                BoundActivePath.AddLine(10, 32, 10, 85);
                BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
                BoundActivePath.AddLine(15, 90, 293, 90);
                BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
                BoundActivePath.AddLine(298, 85, 298, 21);
                BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
                BoundActivePath.AddLine(293, 16, 30, 16);

                BoundPath = BoundActivePath;

                // The inactive outline is only the top line from x = 30 to 298, matching the
                // 35-pixel collapsed height.
                BoundInactivePath.AddLine(30, 16, 298, 16);

                // The Name values are what ButtonUpDown_Click switches on to pick the direction,
                // so they must stay as written.
                ButtonDown.Name = "ButtonDown";
                ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
                ButtonDown.Size = new Size(56, 25);
                ButtonDown.Location = new Point(48, 28);
                ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

                ButtonUp.Name = "ButtonUp";
                ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
                // RangeIndex starts at 0, the top of the range list, so Up begins disabled.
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

                ButtonACDC.Text = "DC";
                ButtonACDC.Size = new Size(36, 25);
                ButtonACDC.Location = new Point(254, 28);
                ButtonACDC.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
                ButtonACDC.Click += new EventHandler(ButtonACDC_Click);
                ButtonACDC.MouseEnter += delegate(object sender, EventArgs e)
                {
                    toolTip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);
                };
                ButtonACDC.MouseLeave += delegate(object sender, EventArgs e)
                {
                    toolTip.SetToolTip(ButtonACDC, null);
                };

                ButtonInvert.Image = BmpNoninv;
                ButtonInvert.Size = new Size(36, 25);
                ButtonInvert.Location = new Point(254, 58);
                ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
                ButtonInvert.MouseEnter += delegate(object sender, EventArgs e)
                {
                    toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);
                };
                ButtonInvert.MouseLeave += delegate(object sender, EventArgs e)
                {
                    toolTip.SetToolTip(ButtonInvert, null);
                };

                // The list items come from AppStrings; each item's index is used as a row of
                // LabelValueStrings, so the list must not hold more than six items.
                CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
                CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                // The index is set before SelectedIndexChanged is wired, so construction raises no
                // SignalChanged.
                CbSignal.SelectedIndex = 0;
                CbSignal.Size = new Size(220, 23);
                CbSignal.Location = new Point(22, 58);
                CbSignal.SelectedIndexChanged += new EventHandler(CbSignal_SelectedIndexChanged);


                this.Size = new Size(302, 94);
                TitleLocation = new PointF(0, 0);
                DoubleBuffered = true;

                this.Controls.Add(ButtonDown);
                this.Controls.Add(LabelValue);
                this.Controls.Add(ButtonUp);
                this.Controls.Add(ButtonACDC);
                this.Controls.Add(CbSignal);
                this.Controls.Add(ButtonInvert);
            }

            /// <summary>
            /// Returns the strip to active, unfocused, AC, non-inverted, the first signal type and
            /// the widest range, and syncs the buttons and label with it. It raises no events;
            /// because IsActive is set, the height and visibility are reset too.
            /// </summary>
            public void Reset()
            {
                IsActive = true;
                IsKeyFocused = false;
                IsDC = false;
                IsInverted = false;
                RangeIndex = 0;
                SignalMode = IXVOTIX.SignalMode.Voltage1;

                ButtonACDC.Text = "AC";
                ButtonInvert.Image = BmpNoninv;
                ButtonDown.Enabled = true;
                ButtonUp.Enabled = false;
                LabelValue.Text = LabelValueStrings[0][0];
                // Changing the list index here runs CbSignal_SelectedIndexChanged if the index was
                // not already 0, which raises SignalChanged.
                CbSignal.SelectedIndex = 0;
                TitleLocation = new PointF(0, 0);
            }

            /// <summary>
            /// Used for keyboard control; PerformClick goes through ButtonUpDown_Click, and nothing
            /// happens if the button is disabled.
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
            /// Paints the title letter and the current outline in the channel's colour, which is
            /// read from AppMainForm on every paint so preference changes show up after a Refresh.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {

                Graphics graphic = e.Graphics;
                graphic.SmoothingMode = SmoothingMode.HighQuality;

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

                graphic.DrawString(Title , new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(color), TitleLocation);
                graphic.DrawPath(new Pen(color, 3), BoundPath);
            }

            /// <summary>
            /// Shifts the title letter by one pixel while the pointer is over the 24x24 title area,
            /// and invalidates only the title rectangle to keep the repaint small.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30) TitleLocation = new PointF(1, 1);
                else TitleLocation = new PointF(0, 0);

                Rectangle rect = new Rectangle(2, 6, 26, 26);
                this.Invalidate(rect);
            }

            /// <summary>
            /// A click inside the title area toggles the channel and reports the new state; the
            /// outer panel then aggregates both channels and re-lays out.
            /// </summary>
            protected override void OnMouseClick(MouseEventArgs e)
            {
                if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
                {
                    IsActive = !(IsActive);

                    OnActiveChanged(new ActiveChangedEventArgs(IsActive));
                }
            }

            private void OnActiveChanged(ActiveChangedEventArgs e)
            {
                if (activeChangedHandler != null) activeChangedHandler(this, e);
            }

            private void OnCouplingChanged(CouplingChangedEventArgs e)
            {
                if (couplingChangedHandler != null) couplingChangedHandler(this, e);
            }

            private void OnInvertChanged(InvertChangedEventArgs e)
            {
                if (invertChangedHandler != null) invertChangedHandler(this, e);
            }

            private void OnSignalChanged(SignalChangedEventArgs e)
            {
                if (signalChangedHandler != null) signalChangedHandler(this, e);
            }

            /// <summary>
            /// Flips between DC and AC, relabels the sending button and reports the new coupling.
            /// </summary>
            private void ButtonACDC_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;
                if (b != null)
                {
                    this.IsDC = !(this.IsDC);

                    b.Text = this.IsDC ? "DC" : "AC";

                    OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
                }
            }

            /// <summary>
            /// Flips inversion, swaps the button image and reports the new flag.
            /// </summary>
            private void ButtonInvert_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;
                if (b != null)
                {
                    this.IsInverted = !(this.IsInverted);

                    b.Image = (IsInverted) ? BmpInv : BmpNoninv;

                    OnInvertChanged(new InvertChangedEventArgs(IsInverted));
                }
            }

            /// <summary>
            /// Down increases RangeIndex toward smaller ranges and Up decreases it, then the index
            /// is clamped to the row for the current SignalMode, taken by its numeric value.
            /// Example: with the row of four current ranges at index 3, Down gives 4, which clamps
            /// back to 3 and disables Down.
            /// </summary>
            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;
                if (b != null)
                {
                    switch (b.Name)
                    {
                        case "ButtonDown":
                            this.RangeIndex++;
                            break;
                        case "ButtonUp":
                            this.RangeIndex--;
                            break;
                    }

                    if (RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1)
                        RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;

                    if (RangeIndex < 0)
                        RangeIndex = 0;

                    // The end buttons are re-derived from the clamped index every time, so at
                    // index 0 only Down is enabled.
                    ButtonDown.Enabled = (RangeIndex == LabelValueStrings[(int)SignalMode].Length - 1) ? false : true;
                    ButtonUp.Enabled = (RangeIndex == 0) ? false : true;

                    LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];

                    // Raised even when clamping left the index unchanged.
                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }

            /// <summary>
            /// A new signal type resets the range to the widest entry (index 0) of that type's row,
            /// sets the button states to match and maps the list index to a SignalMode. The
            /// resulting SignalChanged always reports index 0.
            /// </summary>
            private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox c = sender as ComboBox;
                if (c != null)
                {
                    RangeIndex = 0;

                    // The caption row is taken from the list index directly, before the switch
                    // below sets SignalMode.
                    LabelValue.Text = LabelValueStrings[c.SelectedIndex][RangeIndex];

                    ButtonDown.Enabled = true;
                    ButtonUp.Enabled = false;

                    switch (c.SelectedIndex)
                    {
                        case 0:
                            SignalMode = IXVOTIX.SignalMode.Voltage1;
                            break;
                        case 1:
                            SignalMode = IXVOTIX.SignalMode.Voltage10;
                            break;
                        case 2:
                            SignalMode = IXVOTIX.SignalMode.Voltage20;
                            break;
                        case 3:
                            SignalMode = IXVOTIX.SignalMode.Current20;
                            break;
                        case 4:
                            SignalMode = IXVOTIX.SignalMode.Current60;
                            break;
                        case 5:
                            SignalMode = IXVOTIX.SignalMode.Current600;
                            break;
                        default:
                            SignalMode = IXVOTIX.SignalMode.Voltage1;
                            break;

                    }

                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }

            /// <summary>
            /// Event data carrying one strip's new active state; the fields are readonly, so each
            /// event holds a fixed snapshot.
            /// </summary>
            public class ActiveChangedEventArgs : EventArgs
            {

                public readonly bool IsActive;

                public ActiveChangedEventArgs(bool isActive)
                    : base()
                {
                    IsActive = isActive;
                }
            }

            public class CouplingChangedEventArgs : EventArgs
            {

                public readonly bool IsDC;

                public CouplingChangedEventArgs(bool isDC)
                    : base()
                {
                    IsDC = isDC;
                }
            }

            public class InvertChangedEventArgs : EventArgs
            {

                public readonly bool IsInverted;

                public InvertChangedEventArgs(bool isInverted)
                    : base()
                {
                    this.IsInverted = isInverted;
                }
            }

            /// <summary>
            /// Carries the range index together with the signal mode, because the index only has
            /// meaning within that mode's row of captions.
            /// </summary>
            public class SignalChangedEventArgs : EventArgs
            {

                public readonly int Index;

                public readonly SignalMode Mode;

                public SignalChangedEventArgs(int index, SignalMode mode)
                    : base()
                {
                    Index = index;
                    Mode = mode;
                }
            }
        }

        /// <summary>
        /// Time-span selector: Left and Right buttons step through a fixed list of eight durations
        /// shown in a label, and each step raises TimeChanged with the new index. It can also lock
        /// and unlock its buttons for measurements.
        /// </summary>
        private class TimePanel : Panel
        {

            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

            /// <summary>
            /// Position in LabelValueStrings, kept between 0 and 7 by the click handler.
            /// </summary>
            private int Index;

            private Button ButtonLeft, ButtonRight;

            private Label LabelValue;

            private string[] LabelValueStrings;


            private TimeChangedEventHandler timeChangedHandler;


            public event TimeChangedEventHandler TimeChanged
            {
                add
                {
                    this.timeChangedHandler += value;
                }
                remove
                {
                    this.timeChangedHandler -= value;
                }
            }

            public TimePanel()
                : base()
            {

                GroupBox groupbox = new GroupBox();

                ButtonLeft = new Button();
                ButtonRight = new Button();

                LabelValue = new Label();

                Index = 0;
                // Index 0 is the shortest span, 30 s, and index 7 the longest, 100 min.
                LabelValueStrings = new string[] { "30 s", "60 s", "120 s", "5 min", "10 min", "20 min", "50 min", "100 min" };

                groupbox.Text = AppStrings.TimePanelTitleText;
                groupbox.Size = new Size(288, 60);
                groupbox.Location = new Point(10, 0);

                groupbox.Controls.Add(ButtonLeft);
                groupbox.Controls.Add(ButtonRight);
                groupbox.Controls.Add(LabelValue);

                // The Name values select the step direction in ButtonLeftRight_Click. Left starts
                // disabled because Index starts at 0.
                ButtonLeft.Name = "ButtonLeft";
                ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
                ButtonLeft.Enabled = false;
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
                LabelValue.Size = new Size(96, 23);
                LabelValue.Location = new Point(98, 27);

                // The panel height equals the group box's bottom edge (0 + 60), so the panel fits
                // the box exactly.
                this.Size = new Size(302, groupbox.Bottom);
                this.Controls.Add(groupbox);
            }

            /// <summary>
            /// Returns to the first duration and the matching button states without raising
            /// TimeChanged.
            /// </summary>
            public void Reset()
            {
                ButtonLeft.Enabled = false;
                ButtonRight.Enabled = true;
                Index = 0;
                LabelValue.Text = LabelValueStrings[Index];
            }

            /// <summary>
            /// Enables only the buttons that can still move: at Index 7 only Left comes on, at
            /// Index 0 only Right. It never disables a button, so it relies on the state set by
            /// DisableButtons or the last click.
            /// </summary>
            public void EnableButtons()
            {
                if (Index != 0) ButtonLeft.Enabled = true;
                if (Index != LabelValueStrings.Length - 1) ButtonRight.Enabled = true;
            }

            public void DisableButtons()
            {
                ButtonLeft.Enabled = false;
                ButtonRight.Enabled = false;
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
                if (timeChangedHandler != null) timeChangedHandler(this, e);
            }

            /// <summary>
            /// Left steps toward shorter spans and Right toward longer, clamped to 0 to 7. The
            /// label and both button states are then refreshed, and TimeChanged is raised with the
            /// clamped index even if it did not change.
            /// </summary>
            private void ButtonLeftRight_Click(object sender, EventArgs e)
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

                    ButtonLeft.Enabled = (Index == 0) ? false : true;
                    ButtonRight.Enabled = (Index == LabelValueStrings.Length - 1) ? false : true;

                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }

            /// <summary>
            /// Event data holding the selected time index as a readonly snapshot; the outer panel
            /// stores and forwards it.
            /// </summary>
            public class TimeChangedEventArgs : EventArgs
            {

                public readonly int TimeIndex;

                public TimeChangedEventArgs(int timeIndex)
                    : base()
                {
                    TimeIndex = timeIndex;
                }
            }
        }
    }
}
