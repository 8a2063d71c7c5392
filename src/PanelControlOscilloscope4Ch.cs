/*
 * Builds a panel of oscilloscope-style controls: four channel strips (A to D), a time-setting
 * group and a synchro group, stacked from top to bottom. Each nested panel raises narrow events
 * about its own state. The outer panel listens to those events, reads the current values of all
 * four channels or keeps copies of the time and synchro values, and raises wider events of its
 * own. When the panel gets a parent it republishes every setting once, and from then on it accepts
 * key commands from the main form. A channel changes height when it is collapsed or expanded, so
 * the outer panel restacks its children after every such change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IXVOTIX
{
    /// <summary>
    /// Owns one title label, four ChannelPanel instances, one TimePanel and one SynchroPanel, and
    /// is the only subscriber to their events in this code. Subscribers outside see only the outer
    /// events declared below, never the nested panels themselves.
    /// </summary>
    public class PanelControlOscilloscope4Ch : Panel
    {
        /// <summary>
        /// Outer events that carry combined state. ActiveChanged, CouplingChanged and InvertChanged
        /// each pass four flags, one per channel in A, B, C, D order. SignalChanged passes four
        /// range indexes and then four signal modes. TimeChanged and SynchroChanged pass the cached
        /// time and synchro values.
        /// </summary>
        public event ActiveChangedEventHandler ActiveChanged;
        public event CouplingChangedEventHandler CouplingChanged;
        public event InvertChangedEventHandler InvertChanged;
        public event SignalChangedEventHandler SignalChanged;
        public event TimeChangedEventHandler TimeChanged;
        public event SynchroChangedEventHandler SynchroChanged;
        //--------------------------------------------------------------------------------
        private bool IsEventHandlersEnabled;
        //--------------------------------------------------------------------------------
        private bool IsFront = true;
        /// <summary>
        /// Copies of the TimePanel and SynchroPanel state, refreshed by their change handlers.
        /// ParentChanged can then republish them without reading private members of those panels.
        /// The start values match the panels' own defaults; for example, 12 is the TimePanel's
        /// starting index.
        /// </summary>
        private int TimeIndex = 12;
        private double Holdoff = 0;
        private double Wait = 0;
        private SynchroMode SynchroMode = SynchroMode.Auto;
        private SynchroChannel SynchroChannel = SynchroChannel.A;
        //--------------------------------------------------------------------------------
        private Label TitleLabel = new Label();
        //--------------------------------------------------------------------------------
        private ChannelPanel ChannelPanelA = new ChannelPanel(0);
        /// <summary>
        /// The index given to each ChannelPanel picks its title letter and its drawing colour: 0,
        /// 1, 2 and 3 map to A, B, C and D.
        /// </summary>
        private ChannelPanel ChannelPanelB = new ChannelPanel(1);
        private ChannelPanel ChannelPanelC = new ChannelPanel(2);
        private ChannelPanel ChannelPanelD = new ChannelPanel(3);
        /// <summary>
        /// The time and synchro panels are positioned in OnResize, below whichever channel is last.
        /// </summary>
        private TimePanel TimePan = new TimePanel();
        private SynchroPanel SynchroPan = new SynchroPanel();
        //--------------------------------------------------------------------------------
        public PanelControlOscilloscope4Ch()
        {
            // Stays false until ParentChanged finds a parent, so key commands are ignored while
            // the panel is detached.
            IsEventHandlersEnabled = false;
            //--------------------------------------------------------------------------------
            TitleLabel.Text = AppStrings.PanelControlOscilloscopeTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
            TitleLabel.Size = new Size(250, 22);
            // At (36, 2) with a height of 22, the label's Bottom is 24. OnPaint draws its strip at
            // y 24, and OnResize places channel A at 24 + 6 = 30.
            TitleLabel.Location = new Point(36, 2);
            //--------------------------------------------------------------------------------
            ChannelPanelA.IsActive = true;
            // Only A and B start expanded. Each ChannelPanel constructor sets a height of 94, so
            // the false assignments here shrink C and D to 35 through the IsActive setter.
            ChannelPanelB.IsActive = true;
            ChannelPanelC.IsActive = false;
            ChannelPanelD.IsActive = false;
            // A starts with key focus, so Up and Down adjust channel A until a Ctrl+letter command
            // moves the focus.
            ChannelPanelA.IsKeyFocused = true;
            // All four channels share one handler per event kind. Those handlers ignore the sender
            // and the payload and read every channel afresh, so the outer events always describe
            // all four channels.
            ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelC.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelD.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelA.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelB.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelC.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelD.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelC.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelD.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelC.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelD.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            // These two handlers first store the incoming values in the cached fields and then
            // forward them.
            TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);
            SynchroPan.SynchroChanged += new SynchroPanel.SynchroChangedEventHandler(SynchroPan_SynchroChanged);
            //--------------------------------------------------------------------------------
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            // Double buffering paints through an off-screen buffer, which cuts flicker when the
            // channels repaint or move.
            DoubleBuffered = true;
            //--------------------------------------------------------------------------------
            this.ParentChanged += new EventHandler(PanelControlOscilloscope_ParentChanged);
            // EventManager is static, so key commands reach this panel whatever control has focus,
            // as long as the main form raises them.
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);
            //--------------------------------------------------------------------------------
            Controls.Add(TitleLabel);
            Controls.Add(ChannelPanelA);
            Controls.Add(ChannelPanelB);
            Controls.Add(ChannelPanelC);
            Controls.Add(ChannelPanelD);
            Controls.Add(TimePan);
            Controls.Add(SynchroPan);
        }
        //--------------------------------------------------------------------------------
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // HighQuality smoothing antialiases the gradient strip.
            g.SmoothingMode = SmoothingMode.HighQuality;
            //--------------------------------------------------------------------------------
            LinearGradientBrush brush = new LinearGradientBrush(new Point(4, 0), new Point(ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
            g.FillRectangle(brush, 4, 24, ClientSize.Width - 9, 3);
        }
        //--------------------------------------------------------------------------------
        protected override void OnResize(EventArgs e)
        {
            // The base call comes first so that Resize subscribers run before the children move.
            // It also runs whenever this class calls OnResize itself after a channel changes
            // height.
            base.OnResize(e);
            //--------------------------------------------------------------------------------
            ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
            ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
            ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
            ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
            // Gaps of 8 and 10 pixels separate the channel stack, the time group and the synchro
            // group.
            TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
            SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
        }
        //--------------------------------------------------------------------------------
        private void OnActiveChanged(ActiveChangedEventArgs e)
        {
            // Every raiser here follows the same pattern: do nothing when there are no
            // subscribers, otherwise call them with this panel as the sender.
            if (ActiveChanged != null)
            {
                ActiveChanged(this, e);
            }
        }
        private void OnCouplingChanged(CouplingChangedEventArgs e)
        {
            if (CouplingChanged != null)
            {
                CouplingChanged(this, e);
            }
        }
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
        //--------------------------------------------------------------------------------
        //======================================= Private handlers ==============================================
        private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
        {
            // Reached when a channel's title is clicked. That channel's IsActive setter has
            // already changed its height, so after publishing all four flags the children are
            // restacked.
            OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));

            // OnResize is called directly because the outer panel's own size has not changed, so
            // no Resize would fire by itself.
            OnResize(new EventArgs());
        }
        //--------------------------------------------------------------------------------
        private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
        {
            // The payload says only which channel changed, so all four DC flags are read again to
            // build the combined event.
            OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, ChannelPanelC.IsDC, ChannelPanelD.IsDC));
        }
        //--------------------------------------------------------------------------------
        private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
        {
            // Builds the same kind of four-channel snapshot for the inversion flags.
            OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, ChannelPanelC.IsInverted, ChannelPanelD.IsInverted));
        }
        //--------------------------------------------------------------------------------
        private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
        {
            // Four range indexes come first, then four signal modes, both in A to D order. Each
            // index selects an entry in its channel's label table for that mode.
            OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
        }
        //--------------------------------------------------------------------------------
        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            // Cached so that ParentChanged can republish the latest time index.
            TimeIndex = e.TimeIndex;
            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }
        //--------------------------------------------------------------------------------
        private void SynchroPan_SynchroChanged(object sender, SynchroPanel.SynchroChangedEventArgs e)
        {
            // Stores each synchro value before raising the outer event, so a later republish sends
            // the same values. The single edge flag fills four argument positions of the outer
            // args type.
            this.SynchroMode = e.Mode;
            this.SynchroChannel = e.Channel;
            this.IsFront = e.IsFront;
            this.Holdoff = e.Holdoff;
            this.Wait = e.Wait;
            OnSynchroChanged(new SynchroChangedEventArgs(e.Mode, e.Channel, e.IsFront, e.IsFront, e.IsFront, e.IsFront, e.Holdoff, e.Wait));
        }
        //--------------------------------------------------------------------------------
        private void PanelControlOscilloscope_ParentChanged(object sender, EventArgs e)
        {
            // Setting the flag and raising every event in turn lets a subscriber that attached
            // before parenting receive a full initial state without waiting for a user action.
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;
                // The channel values are read live from the panels. The time and synchro values
                // come from the cached fields.
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, ChannelPanelC.IsDC, ChannelPanelD.IsDC));
                OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, ChannelPanelC.IsInverted, ChannelPanelD.IsInverted));
                OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
                OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
                OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode, SynchroChannel, IsFront, IsFront, IsFront, IsFront, Holdoff, Wait));
            }
            else
            {
                // Key commands stop once the panel is removed from its parent.
                IsEventHandlersEnabled = false;
            }
        }
        //--------------------------------------------------------------------------------
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so each branch below matches one exact combination.
            // For example, Shift+A matches none of them.
            if (!IsEventHandlersEnabled)
            {
                return;
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.A)
            {
                // A plain letter collapses or expands that channel, publishes all four flags and
                // restacks the children, the same path as a click on the title. Key focus stays
                // where it was.
                ChannelPanelA.IsActive = !ChannelPanelA.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                //-------------------------------------------------
                OnResize(new EventArgs());
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.B)
            {
                ChannelPanelB.IsActive = !ChannelPanelB.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                //-------------------------------------------------
                OnResize(new EventArgs());
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.C)
            {
                ChannelPanelC.IsActive = !ChannelPanelC.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                //-------------------------------------------------
                OnResize(new EventArgs());
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.D)
            {
                ChannelPanelD.IsActive = !ChannelPanelD.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                //-------------------------------------------------
                OnResize(new EventArgs());
            }
            //-------------------------------------------------
            if (e.KeyData == (Keys.A | Keys.Control) && ChannelPanelA.IsActive)
            {
                // Ctrl+letter moves key focus to that channel only if it is expanded. All four
                // flags are written so that at most one channel holds the focus.
                ChannelPanelA.IsKeyFocused = true;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            //-------------------------------------------------
            if (e.KeyData == (Keys.B | Keys.Control) && ChannelPanelB.IsActive)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = true;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            //-------------------------------------------------
            if (e.KeyData == (Keys.C | Keys.Control) && ChannelPanelC.IsActive)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = true;
                ChannelPanelD.IsKeyFocused = false;
            }
            //-------------------------------------------------
            if (e.KeyData == (Keys.D | Keys.Control) && ChannelPanelD.IsActive)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = true;
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.Up)
            {
                // Up goes to the first key-focused channel in A to D order by clicking its up
                // button from code. The up button lowers RangeIndex, for example from "±10 V" back
                // to "±20 V".
                if (ChannelPanelA.IsKeyFocused)
                {
                    ChannelPanelA.ButtonUpPerformClick();
                }
                else if (ChannelPanelB.IsKeyFocused)
                {
                    ChannelPanelB.ButtonUpPerformClick();
                }
                else if (ChannelPanelC.IsKeyFocused)
                {
                    ChannelPanelC.ButtonUpPerformClick();
                }
                else if (ChannelPanelD.IsKeyFocused)
                {
                    ChannelPanelD.ButtonUpPerformClick();
                }
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.Down)
            {
                // Down clicks the down button of the focused channel, which raises RangeIndex
                // toward the smaller ranges at the end of its table.
                if (ChannelPanelA.IsKeyFocused)
                {
                    ChannelPanelA.ButtonDownPerformClick();
                }
                else if (ChannelPanelB.IsKeyFocused)
                {
                    ChannelPanelB.ButtonDownPerformClick();
                }
                else if (ChannelPanelC.IsKeyFocused)
                {
                    ChannelPanelC.ButtonDownPerformClick();
                }
                else if (ChannelPanelD.IsKeyFocused)
                {
                    ChannelPanelD.ButtonDownPerformClick();
                }
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.Left)
            {
                // Left and Right click the time panel's buttons, which step its index and raise
                // TimeChanged. That in turn updates TimeIndex here.
                TimePan.ButtonLeftPerformClick();
            }
            //-------------------------------------------------
            if (e.KeyData == Keys.Right)
            {
                TimePan.ButtonRightPerformClick();
            }
        }
        //--------------------------------------------------------------------------------
        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {
            // Refresh makes each channel repaint at once. ChannelPanel.OnPaint reads AppMainForm's
            // channel colours on every paint, so changed colours appear without any other step.
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
            ChannelPanelC.Refresh();
            ChannelPanelD.Refresh();
        }
        //--------------------------------------------------------------------------------
        //======================================= Private class ==============================================
        //========================================= Channel ===============================================
        private class ChannelPanel : Panel
        {
            /// <summary>
            /// One channel strip. It has a coloured letter title that can be clicked to collapse
            /// it, range step buttons with a value label, AC/DC and invert toggles, and a
            /// signal-mode list. It raises one narrow event per setting that carries only this
            /// channel's values.
            /// </summary>
            private bool isActive = true;
            private bool isKeyFocused = false;
            //--------------------------------------------------------------------------------
            private bool isDC = false;
            /// <summary>
            /// Coupling and inversion flags. The property setters store them only; the click
            /// handlers update the button text or image.
            /// </summary>
            private bool isInverted = false;
            //--------------------------------------------------------------------------------
            private int ChannelIndex = 0;
            /// <summary>
            /// rangeIndex is a position in the label table row chosen by (int)signalMode. It is
            /// kept within that row only by the up/down click handler and by resets to 0.
            /// </summary>
            private int rangeIndex = 0;
            private SignalMode signalMode = SignalMode.Voltage1;
            //--------------------------------------------------------------------------------
            private GraphicsPath BoundPath = null;
            private GraphicsPath BoundActivePath = new GraphicsPath();
            private GraphicsPath BoundInactivePath = new GraphicsPath();
            //--------------------------------------------------------------------------------
            private string Title;
            /// <summary>
            /// OnMouseMove sets this to (1, 1) while the pointer is over the title and to (0, 0)
            /// otherwise. The letter therefore shifts one pixel as a hover cue.
            /// </summary>
            private PointF TitleLocation;
            //--------------------------------------------------------------------------------
            private Button ButtonDown = new Button();
            private Button ButtonUp = new Button();
            private Button ButtonACDC = new Button();
            private Button ButtonInvert = new Button();
            private Label LabelValue = new Label();
            private ComboBox CbSignal = new ComboBox();
            //--------------------------------------------------------------------------------
            private Bitmap BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
            private Bitmap BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
            //--------------------------------------------------------------------------------
            private string[][] LabelValueStrings = new string[][] { new string[] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V" },
                                                                    new string[] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" },
                                                                    new string[] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" },
                                                                    new string[] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" },
                                                                    new string[] { "±100 A", "±50 A", "±20 A", "±10 A" },
                                                                    new string[] { "±1 kA", "±500 A", "±200 A", "±100 A" } };
            //--------------------------------------------------------------------------------
            public bool IsActive
            {
                get
                {
                    return isActive;
                }
                set
                {
                    // Changing IsActive resizes the strip, switches the frame path and shows or
                    // hides every inner control. It raises no event: callers that need
                    // notification raise ActiveChanged themselves.
                    isActive = value;
                    if (value)
                    {
                        // 94 is the full strip and 35 leaves only the title and the line beside
                        // it. The outer panel's restacking depends on these heights.
                        Height = 94;
                        BoundPath = BoundActivePath;
                    }
                    else
                    {
                        Height = 35;
                        BoundPath = BoundInactivePath;
                    }
                    if (ButtonDown != null)
                    {
                        ButtonDown.Visible = value;
                    }
                    if (ButtonUp != null)
                    {
                        ButtonUp.Visible = value;
                    }
                    if (LabelValue != null)
                    {
                        LabelValue.Visible = value;
                    }
                    if (ButtonACDC != null)
                    {
                        ButtonACDC.Visible = value;
                    }
                    if (ButtonInvert != null)
                    {
                        ButtonInvert.Visible = value;
                    }
                    if (CbSignal != null)
                    {
                        CbSignal.Visible = value;
                    }
                    // Refresh repaints right away, so the frame path matches the new state without
                    // waiting for the message queue.
                    Refresh();
                }
            }
            //--------------------------------------------------------------------------------
            public bool IsKeyFocused
            {
                get
                {
                    return isKeyFocused;
                }
                set
                {
                    // A plain store; the outer key handler keeps at most one channel focused.
                    isKeyFocused = value;
                }
            }
            //--------------------------------------------------------------------------------
            public bool IsDC
            {
                get
                {
                    return isDC;
                }
                set
                {
                    // Stores the flag only. ButtonACDC's text is changed by the click handler and
                    // by Reset, not here.
                    isDC = value;
                }
            }
            //--------------------------------------------------------------------------------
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
            //--------------------------------------------------------------------------------
            public int RangeIndex
            {
                get
                {
                    return rangeIndex;
                }
                set
                {
                    // No clamping happens here. ButtonUpDown_Click clamps against the current
                    // mode's table row, and the other writers set 0.
                    rangeIndex = value;
                }
            }
            //--------------------------------------------------------------------------------
            public SignalMode SignalMode
            {
                get
                {
                    return signalMode;
                }
                set
                {
                    // Plain store; CbSignal_SelectedIndexChanged maps the list position to a
                    // SignalMode value before it gets here.
                    signalMode = value;
                }
            }
            //--------------------------------------------------------------------------------
            public ChannelPanel(int index)
            {
                // One ToolTip is shared by both toggle buttons through the lambdas below, which
                // set the tip text on enter and clear it on leave.
                ToolTip toolTip = new ToolTip();
                ChannelIndex = index;
                // Indexes outside 0–3 fall back to "A", and OnPaint uses the same fallback for the
                // colour.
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
                //--------------------------------------------------------------------------------
                BoundActivePath.AddLine(10, 32, 10, 85);
                BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
                BoundActivePath.AddLine(15, 90, 293, 90);
                BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
                BoundActivePath.AddLine(298, 85, 298, 21);
                BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 00, -90);
                BoundActivePath.AddLine(293, 16, 30, 16);
                BoundPath = BoundActivePath;
                // The collapsed frame is only the top line from x 30 to 298, at the same height as
                // the active frame's top edge.
                BoundInactivePath.AddLine(30, 16, 298, 16);
                //--------------------------------------------------------------------------------
                ButtonDown.Name = "ButtonDown";
                ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
                ButtonDown.Size = new Size(56, 25);
                ButtonDown.Location = new Point(48, 28);
                ButtonDown.Click += new EventHandler(ButtonUpDown_Click);
                //--------------------------------------------------------------------------------
                ButtonUp.Name = "ButtonUp";
                ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
                // The range starts at index 0, the first table entry, so up starts disabled and
                // down enabled, the same as after Reset.
                ButtonUp.Enabled = false;
                ButtonUp.Size = new Size(56, 25);
                ButtonUp.Location = new Point(187, 28);
                ButtonUp.Click += new EventHandler(ButtonUpDown_Click);
                //--------------------------------------------------------------------------------
                LabelValue.Text = LabelValueStrings[0][0];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(71, 23);
                LabelValue.Location = new Point(110, 29);
                //--------------------------------------------------------------------------------
                ButtonACDC.Text = "AC";
                ButtonACDC.Size = new Size(36, 25);
                ButtonACDC.Location = new Point(254, 28);
                ButtonACDC.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
                ButtonACDC.Click += new EventHandler(ButtonACDC_Click);
                // The tip text is set on MouseEnter and cleared on MouseLeave, so the tip shows
                // only while the pointer is over the button.
                ButtonACDC.MouseEnter += new EventHandler((sender, e) => {toolTip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);});
                ButtonACDC.MouseLeave += new EventHandler((sender, e) => {toolTip.SetToolTip(ButtonACDC, null);});
                //--------------------------------------------------------------------------------
                ButtonInvert.Image = BmpNoninv;
                ButtonInvert.Size = new Size(36, 25);
                ButtonInvert.Location = new Point(254, 58);
                ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
                ButtonInvert.MouseEnter += new EventHandler((sender, e) => {toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);});
                ButtonInvert.MouseLeave += new EventHandler((sender, e) => {toolTip.SetToolTip(ButtonInvert, null);});
                //--------------------------------------------------------------------------------
                CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
                CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSignal.SelectedIndex = 0;
                CbSignal.Size = new Size(220, 23);
                CbSignal.Location = new Point(22, 58);
                CbSignal.SelectedIndexChanged += new EventHandler(CbSignal_SelectedIndexChanged);
                //--------------------------------------------------------------------------------
                Size = new Size(302, 94);
                TitleLocation = new PointF(0, 0);
                DoubleBuffered = true;
                //--------------------------------------------------------------------------------
                Controls.Add(ButtonDown);
                Controls.Add(LabelValue);
                Controls.Add(ButtonUp);
                Controls.Add(ButtonACDC);
                Controls.Add(CbSignal);
                Controls.Add(ButtonInvert);
            }
            //======================================= Public events ==============================================
            //========================================= ActiveChanged ===============================================
            public event ActiveChangedEventHandler ActiveChanged;
            //========================================= CouplingChanged ===============================================
            public event CouplingChangedEventHandler CouplingChanged;
            //========================================= InvertChanged ===============================================
            public event InvertChangedEventHandler InvertChanged;
            //========================================= SignalChanged ===============================================
            public event SignalChangedEventHandler SignalChanged;
            //--------------------------------------------------------------------------------
            //======================================= Public methods ==============================================
            public void Reset()
            {
                // Restores every default and each control that shows state. Only the IsActive
                // setter refreshes the drawing; the other properties are plain stores.
                IsActive = true;
                IsKeyFocused = false;
                IsDC = false;
                IsInverted = false;
                RangeIndex = 0;
                SignalMode = SignalMode.Voltage1;
                //--------------------------------------------------------------------------------
                ButtonACDC.Text = "AC";
                ButtonInvert.Image = BmpNoninv;
                ButtonDown.Enabled = true;
                ButtonUp.Enabled = false;
                LabelValue.Text = LabelValueStrings[0][0];
                // If the list was not already at 0, this change runs
                // CbSignal_SelectedIndexChanged, which repeats the reset of the range and raises
                // SignalChanged.
                CbSignal.SelectedIndex = 0;
                //--------------------------------------------------------------------------------
                TitleLocation = new PointF(0, 0);
            }
            //--------------------------------------------------------------------------------
            public void ButtonUpPerformClick()
            {
                // Lets the outer key handler drive this button. PerformClick raises Click only
                // when the button can be selected, so a disabled or hidden button ignores it.
                ButtonUp.PerformClick();
            }
            //--------------------------------------------------------------------------------
            public void ButtonDownPerformClick()
            {
                ButtonDown.PerformClick();
            }
            //======================================= Protected event handlers ==============================================
            //--------------------------------------------------------------------------------
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                // HighQuality smoothing antialiases the title glyph and the 3-pixel frame.
                g.SmoothingMode = SmoothingMode.HighQuality;
                //--------------------------------------------------------------------------------
                Color color;
                // The colour is looked up on every paint rather than stored, so a Refresh after a
                // preferences change picks up new colours.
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
                // The letter is drawn in 18-point Arial Black at TitleLocation, which moves by one
                // pixel while hovered.
                g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(color), TitleLocation);
                // The same colour draws either the full frame or the single top line, depending on
                // which path IsActive chose.
                g.DrawPath(new Pen(color, 3), BoundPath);
            }
            //--------------------------------------------------------------------------------
            protected override void OnMouseMove(MouseEventArgs e)
            {
                // The square from 2 to 26 in x and 6 to 30 in y is the title hit area.
                // OnMouseClick tests the same square.
                if ((e.X >= 2) && (e.X <= 26) && (e.Y >= 6) && (e.Y <= 30))
                {
                    TitleLocation = new PointF(1, 1);
                }
                else
                {
                    TitleLocation = new PointF(0, 0);
                }
                //--------------------------------------------------------------------------------
                Rectangle rect = new Rectangle(2, 6, 26, 26);
                Invalidate(rect);
            }
            //--------------------------------------------------------------------------------
            protected override void OnMouseClick(MouseEventArgs e)
            {
                // A click on the title toggles the strip through the IsActive setter and then
                // reports the new state. The outer panel restacks its children in response.
                if ((e.X >= 2) && (e.X <= 26) && (e.Y >= 6) && (e.Y <= 30))
                {
                    IsActive = !IsActive;
                    OnActiveChanged(new ActiveChangedEventArgs(IsActive));
                }
            }
            //======================================= Event raisers ==============================================
            //========================================= ActiveChanged ===============================================
            private void OnActiveChanged(ActiveChangedEventArgs e)
            {
                // Each raiser does nothing when there are no subscribers.
                if (ActiveChanged != null)
                {
                    ActiveChanged(this, e);
                }
            }
            //========================================= CouplingChanged ===============================================
            private void OnCouplingChanged(CouplingChangedEventArgs e)
            {
                if (CouplingChanged != null)
                {
                    CouplingChanged(this, e);
                }
            }
            //========================================= InvertChanged ===============================================
            private void OnInvertChanged(InvertChangedEventArgs e)
            {
                if (InvertChanged != null)
                {
                    InvertChanged(this, e);
                }
            }
            //========================================= SignalChanged ===============================================
            private void OnSignalChanged(SignalChangedEventArgs e)
            {
                if (SignalChanged != null)
                {
                    SignalChanged(this, e);
                }
            }
            //======================================= Private event handlers ==============================================
            //--------------------------------------------------------------------------------
            private void ButtonACDC_Click(object sender, EventArgs e)
            {
                // Toggles the flag, shows "DC" or "AC" to match it, and reports the new coupling.
                Button button = sender as Button;
                if (button != null)
                {
                    IsDC = !IsDC;
                    button.Text = IsDC ? "DC" : "AC";
                    OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
                }
            }
            //--------------------------------------------------------------------------------
            private void ButtonInvert_Click(object sender, EventArgs e)
            {
                // Toggles the flag, swaps the button image between the two preloaded bitmaps, and
                // reports the new state.
                Button button = sender as Button;
                if (button != null)
                {
                    IsInverted = !IsInverted;
                    button.Image = IsInverted ? BmpInv : BmpNoninv;
                    OnInvertChanged(new InvertChangedEventArgs(IsInverted));
                }
            }
            //--------------------------------------------------------------------------------
            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                // One handler serves both range buttons and tells them apart by Name. Down moves
                // to the next, smaller range and Up to the previous, larger one.
                Button button = sender as Button;
                if (button != null)
                {
                    switch (button.Name)
                    {
                        case "ButtonDown":
                            RangeIndex += 1;
                            break;
                        case "ButtonUp":
                            RangeIndex -= 1;
                            break;
                        default:
                            break;
                    }
                    // Clamps to the current mode's row of the label table. The rows hold 8, 8, 8,
                    // 5, 4 and 4 entries. For example, in the fourth row (5 entries) a Down at
                    // index 4 gives 5, which is cut back to 4, "±1 A".
                    if (RangeIndex > (LabelValueStrings[(int)SignalMode].Length - 1))
                    {
                        RangeIndex = (LabelValueStrings[(int)SignalMode].Length - 1);
                    }
                    if (RangeIndex < 0)
                    {
                        RangeIndex = 0;
                    }
                    // At either end the button that would leave the table is disabled. In an
                    // 8-entry row, index 7 disables Down, and index 0 disables Up.
                    ButtonDown.Enabled = RangeIndex == (LabelValueStrings[(int)SignalMode].Length - 1) ? false : true;
                    ButtonUp.Enabled = RangeIndex == (0) ? false : true;
                    // The label shows the clamped entry. The event carries the index and the mode,
                    // so a listener can find the same table position.
                    LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];
                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }
            //--------------------------------------------------------------------------------
            private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox cb = sender as ComboBox;
                if (cb != null)
                {
                    // Any mode change returns to the first range. For example, picking the fifth
                    // entry shows "±100 A" with Up disabled and Down enabled.
                    RangeIndex = 0;
                    // The label row is chosen by the list position here, while the up/down handler
                    // uses (int)SignalMode. Both give the same row as long as the switch below
                    // maps positions 0–5 to modes in table order.
                    LabelValue.Text = LabelValueStrings[cb.SelectedIndex][RangeIndex];
                    ButtonDown.Enabled = true;
                    ButtonUp.Enabled = false;
                    // List positions 0 to 5 map to the six modes in table order. Any other
                    // position falls back to Voltage1.
                    switch (cb.SelectedIndex)
                    {
                        case 0:
                            SignalMode = SignalMode.Voltage1;
                            break;
                        case 1:
                            SignalMode = SignalMode.Voltage10;
                            break;
                        case 2:
                            SignalMode = SignalMode.Voltage20;
                            break;
                        case 3:
                            SignalMode = SignalMode.Current20;
                            break;
                        case 4:
                            SignalMode = SignalMode.Current60;
                            break;
                        case 5:
                            SignalMode = SignalMode.Current600;
                            break;
                        default:
                            SignalMode = SignalMode.Voltage1;
                            break;
                    }
                    // Raised with RangeIndex already reset to 0, so listeners never see an index
                    // left over from the previous mode.
                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }
            //======================================= Public delegates ==============================================
            public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);
            public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);
            public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
            public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);
            //======================================= Public event args ==============================================
            //========================================= ActiveChanged ===============================================
            public class ActiveChangedEventArgs : EventArgs
            {
                /// <summary>
                /// Carries only this strip's new state. The outer handler ignores it and reads all
                /// four strips.
                /// </summary>
                public readonly bool IsActive;
                //--------------------------------------------------------------------------------
                public ActiveChangedEventArgs(bool isActive)
                {
                    this.IsActive = isActive;
                }
            }
            //========================================= CouplingChanged ===============================================
            public class CouplingChangedEventArgs : EventArgs
            {
                public readonly bool IsDC;
                //--------------------------------------------------------------------------------
                public CouplingChangedEventArgs(bool isDC)
                {
                    this.IsDC = isDC;
                }
            }
            //========================================= InvertChanged ===============================================
            public class InvertChangedEventArgs : EventArgs
            {
                public readonly bool IsInverted;
                //--------------------------------------------------------------------------------
                public InvertChangedEventArgs(bool isInverted)
                {
                    IsInverted = isInverted;
                }
            }
            //========================================= SignalChanged ===============================================
            public class SignalChangedEventArgs : EventArgs
            {
                /// <summary>
                /// Index is the range position within the row for Mode in the strip's label table.
                /// </summary>
                public readonly int Index;
                public readonly SignalMode Mode;
                //--------------------------------------------------------------------------------
                public SignalChangedEventArgs(int index, SignalMode mode)
                {
                    Index = index;
                    Mode = mode;
                }
            }
        }
        //========================================= Time ===============================================
        private class TimePanel : Panel
        {
            /// <summary>
            /// A time selector with left and right buttons that step through a fixed table of 20
            /// values, from 1 µs to 2 s. It raises TimeChanged with the new index after each step.
            /// </summary>
            public event TimeChangedEventHandler TimeChanged;
            //--------------------------------------------------------------------------------
            private int Index = 12;
            private Button ButtonLeft = new Button();
            private Button ButtonRight = new Button();
            private Label LabelValue = new Label();
            //--------------------------------------------------------------------------------
            private string[] LabelValueStrings = new string[] { "1 µs", "2 µs", "5 µs", "10 µs", "20 µs", "50 µs", "100 µs", "200 µs", "500 µs", "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms", "100 ms", "200 ms", "500 ms", "1 s", "2 s" };
            //--------------------------------------------------------------------------------
            public TimePanel()
            {
                // The GroupBox is a constructor local; the panel reaches its children only through
                // the button and label fields.
                GroupBox Box = new GroupBox();
                Box.Text = AppStrings.TimePanelTitleText;
                Box.Size = new Size(288, 60);
                Box.Location = new Point(10, 0);
                Box.Controls.Add(ButtonLeft);
                Box.Controls.Add(ButtonRight);
                Box.Controls.Add(LabelValue);
                //--------------------------------------------------------------------------------
                ButtonLeft.Name = "ButtonLeft";
                ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
                ButtonLeft.Size = new Size(80, 25);
                ButtonLeft.Location = new Point(12, 26);
                ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);
                //--------------------------------------------------------------------------------
                ButtonRight.Name = "ButtonRight";
                ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
                ButtonRight.Size = new Size(80, 25);
                ButtonRight.Location = new Point(200, 26);
                ButtonRight.Click += new EventHandler(ButtonLeftRight_Click);
                //--------------------------------------------------------------------------------
                LabelValue.Text = LabelValueStrings[Index];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(96, 23);
                LabelValue.Location = new Point(98, 27);
                //--------------------------------------------------------------------------------
                Size = new Size(302, Box.Bottom);
                //--------------------------------------------------------------------------------
                Controls.Add(Box);
            }
            //--------------------------------------------------------------------------------
            //======================================= Public methods ==============================================
            public void Reset()
            {
                // Returns to index 12 and enables both buttons. It raises no TimeChanged, so the
                // outer panel's TimeIndex is not updated by this call.
                ButtonLeft.Enabled = true;
                ButtonRight.Enabled = true;
                Index = 12;
                LabelValue.Text = LabelValueStrings[Index];
            }
            //--------------------------------------------------------------------------------
            public void ButtonLeftPerformClick()
            {
                // The outer key handler uses these two methods; PerformClick raises Click only
                // when the button can be selected.
                ButtonLeft.PerformClick();
            }
            //--------------------------------------------------------------------------------
            public void ButtonRightPerformClick()
            {
                ButtonRight.PerformClick();
            }
            //======================================= Event raisers ==============================================
            //--------------------------------------------------------------------------------
            private void OnTimeChanged(TimeChangedEventArgs e)
            {
                // No call happens when nothing is subscribed.
                if (TimeChanged != null)
                {
                    TimeChanged(this, e);
                }
            }
            //======================================= Private event handlers ==============================================
            //--------------------------------------------------------------------------------
            private void ButtonLeftRight_Click(object sender, EventArgs e)
            {
                // Left steps to a shorter time and Right to a longer one, chosen by button Name.
                Button button = sender as Button;
                if (button != null)
                {
                    switch (button.Name)
                    {
                        case "ButtonLeft":
                            Index--;
                            break;
                        case "ButtonRight":
                            Index++;
                            break;
                        default:
                            break;
                    }
                    // Clamps to 0–19. For example, Right at index 19 ("2 s") gives 20, which is
                    // cut back to 19.
                    if (Index < 0)
                    {
                        Index = 0;
                    }
                    if (Index > (LabelValueStrings.Length - 1))
                    {
                        Index = LabelValueStrings.Length - 1;
                    }
                    LabelValue.Text = LabelValueStrings[Index];
                    // Each button is disabled at its own end of the table. Right at 19 is
                    // disabled, and so is Left at 0.
                    ButtonLeft.Enabled = Index == 0 ? false : true;
                    ButtonRight.Enabled = Index == (LabelValueStrings.Length - 1) ? false : true;
                    // Raised even when clamping left the index where it was.
                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }
            //======================================= Public delegates ==============================================
            //--------------------------------------------------------------------------------
            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
            //======================================= Public event args ==============================================
            //--------------------------------------------------------------------------------
            public class TimeChangedEventArgs : EventArgs
            {
                /// <summary>
                /// TimeIndex is a position in TimePanel's label table, 0 for "1 µs" up to 19 for "2
                /// s".
                /// </summary>
                public readonly int TimeIndex;
                //--------------------------------------------------------------------------------
                public TimeChangedEventArgs(int timeIndex)
                {
                    this.TimeIndex = timeIndex;
                }
            }
        }
        //========================================= Synchro ===============================================
        private class SynchroPanel : Panel
        {
            /// <summary>
            /// Holds the synchro settings: mode, source channel, edge flag, and holdoff and wait
            /// values. Each control handler updates one field and then raises SynchroChanged with
            /// all five fields.
            /// </summary>
            private SynchroMode Mode = SynchroMode.Auto;
            private SynchroChannel Channel = SynchroChannel.A;
            private bool IsFront = true;
            private double Holdoff = 0;
            private double Wait = 0;
            //--------------------------------------------------------------------------------
            public event SynchroChangedEventHandler SynchroChanged;
            //--------------------------------------------------------------------------------
            private ComboBox CbSyncMode = new ComboBox();
            private ComboBox CbSyncChannel = new ComboBox();
            private RadioButton RbFront = new RadioButton();
            private RadioButton RbBack = new RadioButton();
            private TransparentTrackBar TrbHoldoff = new TransparentTrackBar();
            private TransparentTrackBar TrbWait = new TransparentTrackBar();
            //--------------------------------------------------------------------------------
            public SynchroPanel()
            {
                // The group box, both labels and the tooltip are constructor locals; only the
                // interactive controls are kept as fields.
                GroupBox g = new GroupBox();
                Label LbHoldoff = new Label();
                Label LbWait = new Label();
                ToolTip toolTip = new ToolTip();
                //==================================================================================
                g.Text = AppStrings.SynchroPanelTitleText;
                g.Size = new Size(288, 126);
                g.Location = new Point(10, 0);
                g.Controls.Add(CbSyncMode);
                g.Controls.Add(CbSyncChannel);
                g.Controls.Add(RbFront);
                g.Controls.Add(RbBack);
                g.Controls.Add(LbHoldoff);
                g.Controls.Add(TrbHoldoff);
                g.Controls.Add(LbWait);
                g.Controls.Add(TrbWait);
                //--------------------------------------------------------------------------------
                CbSyncMode.Items.AddRange(AppStrings.SynchroPanelCbSyncModeText);
                CbSyncMode.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSyncMode.SelectedIndex = 0;
                CbSyncMode.Size = new Size(114, 24);
                CbSyncMode.Location = new Point(12, 26);
                CbSyncMode.SelectedIndexChanged += new EventHandler(CbSyncMode_SelectedIndexChanged);
                //--------------------------------------------------------------------------------
                CbSyncChannel.Items.AddRange(new string[] { "A", "B", "C", "D" });
                CbSyncChannel.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSyncChannel.SelectedIndex = 0;
                CbSyncChannel.Size = new Size(60, 24);
                CbSyncChannel.Location = new Point(CbSyncMode.Right + 5, 26);
                CbSyncChannel.SelectedIndexChanged += new EventHandler(CbSyncChannel_SelectedIndexChanged);
                //--------------------------------------------------------------------------------
                RbFront.Name = "RbFront";
                RbFront.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
                RbFront.Appearance = Appearance.Button;
                // Checked is set before CheckedChanged is attached, so building the panel raises
                // no SynchroChanged.
                RbFront.Checked = true;
                RbFront.Size = new Size(36, 25);
                RbFront.Location = new Point(204, 26);
                RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                // The tooltip text is set while the pointer is over each button and cleared on
                // leave.
                RbFront.MouseEnter += new EventHandler((sender, e) => {toolTip.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText);});
                RbFront.MouseLeave += new EventHandler((sender, e) => {toolTip.SetToolTip(RbFront, null);});
                //--------------------------------------------------------------------------------
                RbBack.Name = "RbBack";
                RbBack.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
                RbBack.Appearance = Appearance.Button;
                RbBack.Size = new Size(36, 25);
                RbBack.Location = new Point(RbFront.Right + 4, 26);
                RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbBack.MouseEnter += new EventHandler((sender, e) => {toolTip.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText);});
                RbBack.MouseLeave += new EventHandler((sender, e) => {toolTip.SetToolTip(RbBack, null);});
                //--------------------------------------------------------------------------------
                LbHoldoff.Text = AppStrings.SynchroPanelHoldoffText;
                LbHoldoff.Size = new Size(110, LbHoldoff.Font.Height + 3);
                LbHoldoff.Location = new Point(16, CbSyncChannel.Bottom + 18);
                //--------------------------------------------------------------------------------
                TrbHoldoff.Value = 0;
                TrbHoldoff.Size = new Size(125, 29);
                TrbHoldoff.Location = new Point(160, CbSyncChannel.Bottom + 12);
                TrbHoldoff.TickCount = 5;
                TrbHoldoff.StickValue = 0;
                TrbHoldoff.ValueChanged += new EventHandler(TrbHoldoff_ValueChanged);
                //--------------------------------------------------------------------------------
                LbWait.Text = AppStrings.SynchroPanelWaitText;
                LbWait.AutoSize = true;
                LbWait.Location = new Point(16, (LbHoldoff.Bottom + 16));
                //--------------------------------------------------------------------------------
                TrbWait.Value = 0;
                TrbWait.Size = new Size(125, 29);
                TrbWait.Location = new Point(160, LbHoldoff.Bottom + 10);
                TrbWait.TickCount = 5;
                TrbWait.StickValue = 0;
                TrbWait.ValueChanged += new EventHandler(TrbWait_ValueChanged);
                //--------------------------------------------------------------------------------
                Size = new Size(302, g.Bottom);
                //--------------------------------------------------------------------------------
                Controls.Add(g);
            }
            //--------------------------------------------------------------------------------
            //======================================= Public methods ==============================================
            public void Reset()
            {
                // The fields are reset before the controls. Any control change below can then fire
                // its handler, and the SynchroChanged raised carries the reset values, not old
                // ones.
                Mode = SynchroMode.Auto;
                Channel = SynchroChannel.A;
                IsFront = true;
                Holdoff = 0;
                Wait = 0;
                //--------------------------------------------------------------------------------
                CbSyncMode.SelectedIndex = 0;
                CbSyncChannel.SelectedIndex = 0;
                RbFront.Checked = true;
                TrbHoldoff.Value = 0;
                TrbWait.Value = 0;
            }
            //======================================= Event raisers ==============================================
            //--------------------------------------------------------------------------------
            private void OnSynchroChanged(SynchroChangedEventArgs e)
            {
                // Raised with all five current values, whichever control changed.
                if (SynchroChanged != null)
                {
                    SynchroChanged(this, e);
                }
            }
            //======================================= Private event handlers ==============================================
            //--------------------------------------------------------------------------------
            private void CbSyncMode_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox cb = sender as ComboBox;
                if (cb != null)
                {
                    // Positions outside 0–2 fall back to Auto, the same value the field starts
                    // with.
                    switch (cb.SelectedIndex)
                    {
                        case 0:
                            Mode = SynchroMode.Auto;
                            break;
                        case 1:
                            Mode = SynchroMode.Free;
                            break;
                        case 2:
                            Mode = SynchroMode.Single;
                            break;
                        default:
                            Mode = SynchroMode.Auto;
                            break;
                    }
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }
            //--------------------------------------------------------------------------------
            private void CbSyncChannel_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox cb = sender as ComboBox;
                if (cb != null)
                {
                    // Positions outside 0–3 fall back to channel A.
                    switch (cb.SelectedIndex)
                    {
                        case 0:
                            Channel = SynchroChannel.A;
                            break;
                        case 1:
                            Channel = SynchroChannel.B;
                            break;
                        case 2:
                            Channel = SynchroChannel.C;
                            break;
                        case 3:
                            Channel = SynchroChannel.D;
                            break;
                        default:
                            Channel = SynchroChannel.A;
                            break;
                    }
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }
            //--------------------------------------------------------------------------------
            private void RbFrontBack_CheckedChanged(object sender, EventArgs e)
            {
                // Switching the edge fires CheckedChanged on both buttons, the one that unchecks
                // and the one that checks. Only the checked one is handled, so each switch raises
                // SynchroChanged once.
                RadioButton rb = sender as RadioButton;
                if ((rb != null) && (rb.Checked))
                {
                    switch (rb.Name)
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
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }
            //--------------------------------------------------------------------------------
            private void TrbHoldoff_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trb = sender as TransparentTrackBar;
                if (trb != null)
                {
                    // The track bar's Value is stored as it is. No scaling is done here; Holdoff
                    // is passed on in the same units.
                    Holdoff = trb.Value;
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }
            //--------------------------------------------------------------------------------
            private void TrbWait_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trb = sender as TransparentTrackBar;
                if (trb != null)
                {
                    // Wait is stored the same way as Holdoff and forwarded with the other four
                    // values.
                    Wait = trb.Value;
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }
            //======================================= Public delegates ==============================================
            //--------------------------------------------------------------------------------
            public delegate void SynchroChangedEventHandler(object sender, SynchroChangedEventArgs e);
            //======================================= Public event args ==============================================
            //--------------------------------------------------------------------------------
            public class SynchroChangedEventArgs : EventArgs
            {
                /// <summary>
                /// One snapshot of all five synchro settings. The outer handler copies each of them
                /// into its cached fields.
                /// </summary>
                public readonly SynchroMode Mode;
                public readonly SynchroChannel Channel;
                public readonly bool IsFront;
                public readonly double Holdoff;
                public readonly double Wait;
                //--------------------------------------------------------------------------------
                public SynchroChangedEventArgs(SynchroMode mode, SynchroChannel channel, bool isFront, double holdoff, double wait)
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
