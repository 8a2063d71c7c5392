/*
 * Builds a docked control column of four channel panels (A to D), a time-base panel and a trigger
 * panel. It turns their single-control change events into aggregate events for the rest of the
 * program. Each nested panel reports only its own control; the handlers here re-read all four
 * channel panels, or the stored time and trigger values, and raise one outer event with the full
 * state. When the control gains a parent, it raises all six outer events once with the current
 * state and starts acting on EventManager key commands; losing the parent stops those commands.
 * Toggling a channel changes that panel's height, so OnResize is run again to restack the column.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelControlOscilloscopeDemo : Panel
    {
        // fields
        bool IsEventHandlersEnabled;
        /// <summary>
        /// These six fields copy the last values reported by TimePan and SynchroPan, so that
        /// attaching to a parent can replay them. Channel state is not copied, because the handlers
        /// read it straight from the four channel panels each time.
        /// </summary>
        bool IsFront;
        int TimeIndex;
        double Holdoff;
        double Wait;
        SynchroMode SynchroMode;
        SynchroChannel SynchroChannel;

        Label TitleLabel;
        /// <summary>
        /// OnResize stacks these panels in A, B, C, D order, each directly under the previous one.
        /// </summary>
        ChannelPanel ChannelPanelA, ChannelPanelB, ChannelPanelC, ChannelPanelD;
        TimePanel TimePan;
        SynchroPanel SynchroPan;

        // events
        public event ActiveChangedEventHandler ActiveChanged;
        /// <summary>
        /// Like ActiveChanged above, each outer event carries the complete state for its topic (all
        /// four channels, or every trigger setting) rather than just the control that changed. A
        /// subscriber can therefore apply the arguments as they are, without remembering earlier
        /// ones.
        /// </summary>
        public event CouplingChangedEventHandler CouplingChanged;
        public event InvertChangedEventHandler InvertChanged;
        public event SignalChangedEventHandler SignalChanged;
        public event TimeChangedEventHandler TimeChanged;
        public event SynchroChangedEventHandler SynchroChanged;

        // constructors
        public PanelControlOscilloscopeDemo()
        {
            // Stays false until ParentChanged sees a non-null Parent;
            // EventManager_MainFormKeyCommand returns at once while it is false.
            IsEventHandlersEnabled = false;
            IsFront = true;
            // Must match TimePanel's starting Index, which is also 12 ("10 ms" in its table),
            // because ParentChanged reports this field before the user has touched the time panel.
            TimeIndex = 12;
            Holdoff = 0;
            Wait = 0;
            // These trigger defaults mirror the initial fields of SynchroPanel for the same
            // reason: they are replayed on attach before any SynchroChanged has arrived.
            SynchroMode = SynchroMode.Auto;
            SynchroChannel = SynchroChannel.A;
            TitleLabel = new Label();
            // The index given to each ChannelPanel selects its title letter and its drawing color.
            ChannelPanelA = new ChannelPanel(0);
            ChannelPanelB = new ChannelPanel(1);
            ChannelPanelC = new ChannelPanel(2);
            ChannelPanelD = new ChannelPanel(3);
            TimePan = new TimePanel();
            SynchroPan = new SynchroPanel();

            TitleLabel.Text = AppStrings.PanelControlOscilloscopeTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
            TitleLabel.Size = new Size(250, 22);
            TitleLabel.Location = new Point(36, 2);

            ChannelPanelA.IsActive = true;
            ChannelPanelB.IsActive = true;
            ChannelPanelC.IsActive = true;
            ChannelPanelD.IsActive = true;
            // Channel A starts with key focus, so the Up and Down keys act on A until Ctrl plus
            // another channel letter moves the focus.
            ChannelPanelA.IsKeyFocused = true;

            // All four panels share one handler per event. Each handler ignores which panel raised
            // the event and rebuilds the outer arguments from all four panels.
            ChannelPanelA.ActiveChanged += ChannelPanel_ActiveChanged;
            ChannelPanelB.ActiveChanged += ChannelPanel_ActiveChanged;
            ChannelPanelC.ActiveChanged += ChannelPanel_ActiveChanged;
            ChannelPanelD.ActiveChanged += ChannelPanel_ActiveChanged;
            ChannelPanelA.CouplingChanged += ChannelPanel_CouplingChanged;
            ChannelPanelB.CouplingChanged += ChannelPanel_CouplingChanged;
            ChannelPanelC.CouplingChanged += ChannelPanel_CouplingChanged;
            ChannelPanelD.CouplingChanged += ChannelPanel_CouplingChanged;
            ChannelPanelA.InvertChanged += ChannelPanel_InvertChanged;
            ChannelPanelB.InvertChanged += ChannelPanel_InvertChanged;
            ChannelPanelC.InvertChanged += ChannelPanel_InvertChanged;
            ChannelPanelD.InvertChanged += ChannelPanel_InvertChanged;
            ChannelPanelA.SignalChanged += ChannelPanel_SignalChanged;
            ChannelPanelB.SignalChanged += ChannelPanel_SignalChanged;
            ChannelPanelC.SignalChanged += ChannelPanel_SignalChanged;
            ChannelPanelD.SignalChanged += ChannelPanel_SignalChanged;

            TimePan.TimeChanged += TimePan_TimeChanged;
            SynchroPan.SynchroChanged += SynchroPan_SynchroChanged;

            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;

            // MainForm events
            ParentChanged += PanelControlOscilloscope_ParentChanged;
            // These subscriptions are to application-wide events. The key handler checks
            // IsEventHandlersEnabled so that it acts only while this control has a parent; the
            // preferences handler has no such check.
            EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
            EventManager.MainFormPreferencesChanged += EventManager_MainFormPreferencesChanged;

            // Only TitleLabel gets a fixed location here; OnResize places the stacked panels below
            // it.
            Controls.Add(TitleLabel);
            Controls.Add(ChannelPanelA);
            Controls.Add(ChannelPanelB);
            Controls.Add(ChannelPanelC);
            Controls.Add(ChannelPanelD);
            Controls.Add(TimePan);
            Controls.Add(SynchroPan);
        }

        // implementation
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // The gradient runs left to right, from the dark system color to the normal control
            // color, for a 3-pixel rule under the title. TitleLabel spans y 2 to 24 (location 2,
            // height 22), so the bar fills y 24 to 26 and starts at x 4, ending 5 pixels short of
            // the right edge.
            LinearGradientBrush br = new LinearGradientBrush(
                new Point(4, 0), new Point(ClientSize.Width - 4, 0),
                SystemColors.ControlDarkDark, SystemColors.Control);

            g.FillRectangle(br, 4, 24, ClientSize.Width - 9, 3);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // An inactive channel panel is 35 high instead of 94, so it pulls everything below it
            // up. With all four active: A sits at y 30 (title bottom 24 + 6), B at 124, C at 218,
            // D at 312, TimePan at 414 (406 + 8), and SynchroPan at 484, since TimePan is 60 high.
            ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
            ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
            ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
            ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
            TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
            SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
        }

        /// <summary>
        /// Like the five raisers that follow, this invokes the outer event only when it has
        /// subscribers, so raising it with none attached does not throw.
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
            // Besides the combined active flags, the column must be restacked, because the panel
            // that toggled has just changed its own height in its IsActive setter.
            OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
            OnResize(new EventArgs());
        }

        private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
        {
            OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, ChannelPanelC.IsDC, ChannelPanelD.IsDC));
        }

        private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
        {
            OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, ChannelPanelC.IsInverted, ChannelPanelD.IsInverted));
        }

        private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
        {
            OnSignalChanged(new SignalChangedEventArgs(
                ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex,
                ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
        }

        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            // TimeIndex is stored so that a later ParentChanged replays the latest time-base step
            // rather than the default.
            TimeIndex = e.TimeIndex;
            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }

        private void SynchroPan_SynchroChanged(object sender, SynchroPanel.SynchroChangedEventArgs e)
        {
            // The five trigger values are stored for replay on attach, just as TimeIndex is.
            SynchroMode = e.Mode;
            SynchroChannel = e.Channel;
            IsFront = e.IsFront;
            Holdoff = e.Holdoff;
            Wait = e.Wait;
            // The four boolean slots of the outer arguments are all filled from the single IsFront
            // value, matching the snapshot built in PanelControlOscilloscope_ParentChanged.
            OnSynchroChanged(new SynchroChangedEventArgs(e.Mode, e.Channel, e.IsFront, e.IsFront, e.IsFront, e.IsFront, e.Holdoff, e.Wait));
        }

        /// <summary>
        /// ParentChanged also fires when the control moves from one parent to another. Each attach
        /// to a non-null parent replays the full state, so the new consumer starts in sync with the
        /// panels.
        /// </summary>
        private void PanelControlOscilloscope_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;

                // The order is channels first (active, coupling, invert, signal), then time base,
                // then trigger.
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, ChannelPanelC.IsDC, ChannelPanelD.IsDC));
                OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, ChannelPanelC.IsInverted, ChannelPanelD.IsInverted));
                OnSignalChanged(new SignalChangedEventArgs(
                    ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex,
                    ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
                OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
                OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode, SynchroChannel, IsFront, IsFront, IsFront, IsFront, Holdoff, Wait));
            }
            else
            {
                // Detached, the control ignores key commands, but its nested panels still raise
                // events from mouse input.
                IsEventHandlersEnabled = false;
            }
        }

        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            // Each test compares the whole KeyData, modifiers included, so Ctrl+A does not also
            // match this plain A branch. A plain letter toggles that channel, reports all four
            // active flags and restacks the column.
            if (e.KeyData == Keys.A)
            {
                ChannelPanelA.IsActive = !ChannelPanelA.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new EventArgs());
            }
            if (e.KeyData == Keys.B)
            {
                ChannelPanelB.IsActive = !ChannelPanelB.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new EventArgs());
            }
            if (e.KeyData == Keys.C)
            {
                ChannelPanelC.IsActive = !ChannelPanelC.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new EventArgs());
            }
            if (e.KeyData == Keys.D)
            {
                ChannelPanelD.IsActive = !ChannelPanelD.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new EventArgs());
            }
            // Ctrl plus a letter moves key focus to that channel, but only if it is active.
            // Exactly one channel is then marked as focused.
            if (e.KeyData == (Keys.A | Keys.Control) && ChannelPanelA.IsActive)
            {
                ChannelPanelA.IsKeyFocused = true;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            if (e.KeyData == (Keys.B | Keys.Control) && ChannelPanelB.IsActive)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = true;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            if (e.KeyData == (Keys.C | Keys.Control) && ChannelPanelC.IsActive)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = true;
                ChannelPanelD.IsKeyFocused = false;
            }
            if (e.KeyData == (Keys.D | Keys.Control) && ChannelPanelD.IsActive)
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = true;
            }
            // Up clicks ButtonUp on the first focused panel in A to D order. That click moves
            // RangeIndex toward 0, which is the widest range in each row; for example, ±10 V goes
            // to ±20 V.
            if (e.KeyData == Keys.Up)
            {
                if (ChannelPanelA.IsKeyFocused)
                    ChannelPanelA.ButtonUpPerformClick();
                else if (ChannelPanelB.IsKeyFocused)
                    ChannelPanelB.ButtonUpPerformClick();
                else if (ChannelPanelC.IsKeyFocused)
                    ChannelPanelC.ButtonUpPerformClick();
                else if (ChannelPanelD.IsKeyFocused)
                    ChannelPanelD.ButtonUpPerformClick();
            }
            // Down clicks ButtonDown, which moves toward the last, most sensitive entry of the
            // row. Going through the buttons keeps clamping and label updates in
            // ButtonUpDown_Click.
            if (e.KeyData == Keys.Down)
            {
                if (ChannelPanelA.IsKeyFocused)
                    ChannelPanelA.ButtonDownPerformClick();
                else if (ChannelPanelB.IsKeyFocused)
                    ChannelPanelB.ButtonDownPerformClick();
                else if (ChannelPanelC.IsKeyFocused)
                    ChannelPanelC.ButtonDownPerformClick();
                else if (ChannelPanelD.IsKeyFocused)
                    ChannelPanelD.ButtonDownPerformClick();
            }
            // Left and Right step the time base through TimePanel's own buttons, so its clamping,
            // label and TimeChanged event apply unchanged.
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
        /// Each ChannelPanel reads its color from AppMainForm on every paint, so forcing a repaint
        /// here shows changed colors at once.
        /// </summary>
        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
            ChannelPanelC.Refresh();
            ChannelPanelD.Refresh();
        }

        // ---------------------------------------------------------------

        class ChannelPanel : Panel
        {
            /// <summary>
            /// The per-channel argument types carry only this panel's new value. The outer handlers
            /// receive them but read all four panels instead.
            /// </summary>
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

            public class SignalChangedEventArgs : EventArgs
            {
                /// <summary>
                /// Index is the RangeIndex and Mode the signal mode; together they select one cell
                /// of LabelValueStrings.
                /// </summary>
                public readonly int Index;
                public readonly SignalMode Mode;

                public SignalChangedEventArgs(int index, SignalMode mode)
                {
                    Index = index;
                    Mode = mode;
                }
            }

            public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);
            public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);
            public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
            public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

            /// <summary>
            /// isActive drives the panel height, the outline and which child controls are visible.
            /// The other backing fields are plain state that the outer panel reads.
            /// </summary>
            bool isActive;
            bool isKeyFocused;
            bool isDC;
            bool isInverted;
            /// <summary>
            /// ChannelIndex 0 to 3 picks the title letter and color; any other value falls back to
            /// A in both switches.
            /// </summary>
            int ChannelIndex;
            int rangeIndex;
            SignalMode signalMode;

            /// <summary>
            /// BoundPath points at one of the two prebuilt paths, and the IsActive setter swaps
            /// between them. Neither path is rebuilt after the constructor.
            /// </summary>
            GraphicsPath BoundPath,
                         BoundActivePath,
                         BoundInactivePath;
            string Title;
            /// <summary>
            /// TitleLocation shifts by one pixel while the mouse is over the title, as a hover cue.
            /// </summary>
            PointF TitleLocation;
            Button ButtonDown,
                   ButtonUp,
                   ButtonACDC,
                   ButtonInvert;
            Label LabelValue;
            ComboBox CbSignal;
            Bitmap BmpNoninv,
                   BmpInv;
            /// <summary>
            /// Each row is one signal mode and each column one RangeIndex, widest range first. The
            /// rows have 8, 8, 8, 5, 4 and 4 entries, so the last valid RangeIndex depends on the
            /// selected mode.
            /// </summary>
            string[][] LabelValueStrings;


            public bool IsActive
            {
                get
                {
                    return isActive;
                }
                set
                {
                    isActive = value;

                    // 94 is the full height with controls, and 35 leaves just the title and the
                    // top line of the outline.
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

                    // The null checks matter because the constructor assigns IsActive before the
                    // buttons, label, combo box and paths exist. At that moment BoundPath is set
                    // to a null path, and the constructor assigns it again later.
                    if (ButtonDown != null) ButtonDown.Visible = value;
                    if (ButtonUp != null) ButtonUp.Visible = value;
                    if (LabelValue != null) LabelValue.Visible = value;
                    if (ButtonACDC != null) ButtonACDC.Visible = value;
                    if (ButtonInvert != null) ButtonInvert.Visible = value;
                    if (CbSignal != null) CbSignal.Visible = value;

                    // Refresh repaints right away, so the outline switches between the two paths
                    // as soon as the state changes.
                    Refresh();
                }
            }
            public bool IsKeyFocused
            {
                get
                {
                    return isKeyFocused;
                }
                set
                {
                    isKeyFocused = value;
                }
            }
            /// <summary>
            /// This setter, like those of IsInverted, RangeIndex and SignalMode, only stores the
            /// value. The button text, invert image, LabelValue and arrow-button states are updated
            /// by the click handlers, so setting these properties directly leaves the controls
            /// showing old values.
            /// </summary>
            public bool IsDC
            {
                get
                {
                    return isDC;
                }
                set
                {
                    isDC = value;
                }
            }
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
            public int RangeIndex
            {
                get
                {
                    return rangeIndex;
                }
                set
                {
                    rangeIndex = value;
                }
            }
            public SignalMode SignalMode
            {
                get
                {
                    return signalMode;
                }
                set
                {
                    signalMode = value;
                }
            }

            public event ActiveChangedEventHandler ActiveChanged;
            public event CouplingChangedEventHandler CouplingChanged;
            public event InvertChangedEventHandler InvertChanged;
            public event SignalChangedEventHandler SignalChanged;

            public ChannelPanel(int index)
            {
                // IsActive is assigned first, while the child controls and paths are still null;
                // see the null checks in its setter.
                IsActive = true;
                IsKeyFocused = false;
                IsDC = false;
                IsInverted = false;
                RangeIndex = 0;
                this.SignalMode = SignalMode.Voltage1;
                BoundActivePath = new GraphicsPath();
                BoundInactivePath = new GraphicsPath();
                ButtonDown = new Button();
                ButtonUp = new Button();
                ButtonACDC = new Button();
                ButtonInvert = new Button();
                LabelValue = new Label();
                CbSignal = new ComboBox();
                // The Bitmap(Type, string) constructor loads an embedded resource located relative
                // to the type's namespace. Wrapping it in a second Bitmap gives the panel its own
                // copy.
                BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
                BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
                ToolTip tt = new ToolTip();
                LabelValueStrings = new string[][] {
                        new string[] {
                            "\u00b120 V", "\u00b110 V", "\u00b15 V", "\u00b12 V", "\u00b11 V", "\u00b10.5 V", "\u00b10.2 V", "\u00b10.1 V",
                        },
                        new string[] {
                            "\u00b1200 V", "\u00b1100 V", "\u00b150 V", "\u00b120 V", "\u00b110 V", "\u00b15 V", "\u00b12 V", "\u00b11 V",
                        },
                        new string[] {
                            "\u00b1400 V", "\u00b1200 V", "\u00b1100 V", "\u00b140 V", "\u00b120 V", "\u00b110 V", "\u00b14 V", "\u00b12 V",
                        },
                        new string[] {
                            "\u00b120 A", "\u00b110 A", "\u00b15 A", "\u00b12 A", "\u00b11 A"
                        },
                        new string[] {
                            "\u00b1100 A", "\u00b150 A", "\u00b120 A", "\u00b110 A"
                        },
                        new string[] {
                            "\u00b11 kA", "\u00b1500 A", "\u00b1200 A", "\u00b1100 A"
                        },
                    };

                // Title comes from the index given by the outer panel; OnPaint draws it in the
                // top-left corner.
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

                // The active outline runs from the left edge at y 32 down to a rounded bottom-left
                // corner, along the bottom at y 90, and up the right side at x 298. It then runs
                // along the top at y 16 back to x 30. The figure is never closed, so the top-left
                // corner stays open for the title letter.
                BoundActivePath.AddLine(10, 32, 10, 85);
                // With a start angle of 180 and a sweep of -90, the arc runs from (10, 85) to (15,
                // 90). The angles are in GDI+ order, which is clockwise, so the negative sweep
                // goes counterclockwise.
                BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);

                BoundActivePath.AddLine(15, 90, 293, 90);
                BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);

                BoundActivePath.AddLine(298, 85, 298, 21);
                BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);

                BoundActivePath.AddLine(293, 16, 30, 16);

                BoundPath = BoundActivePath;

                // When the panel is inactive, only the top line at y 16 is drawn, starting at x 30
                // to leave room for the title.
                BoundInactivePath.AddLine(30, 16, 298, 16);

                ButtonDown.Name = "ButtonDown";
                ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
                ButtonDown.Size = new Size(56, 25);
                ButtonDown.Location = new Point(48, 28);
                // Both arrow buttons share one handler that tells them apart by Name. The Name
                // strings must therefore stay "ButtonDown" and "ButtonUp".
                ButtonDown.Click += new EventHandler(ButtonUpDown_Click);
                ButtonUp.Name = "ButtonUp";
                ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
                // ButtonUp starts disabled because RangeIndex starts at 0, the first entry of the
                // row.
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
                // One ToolTip is shared by the panel's buttons. Its text is set when the mouse
                // enters a button and cleared when it leaves.
                ButtonACDC.MouseEnter += (sender, e) => { tt.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText); };
                ButtonACDC.MouseLeave += (sender, e) => { tt.SetToolTip(ButtonACDC, null); };
                ButtonInvert.Image = BmpNoninv;
                ButtonInvert.Size = new Size(36, 25);
                ButtonInvert.Location = new Point(254, 58);
                ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
                ButtonInvert.MouseEnter += (sender, e) => { tt.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText); };
                ButtonInvert.MouseLeave += (sender, e) => { tt.SetToolTip(ButtonInvert, null); };
                CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
                CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                // SelectedIndex is set before the handler is attached, so construction raises no
                // SignalChanged.
                CbSignal.SelectedIndex = 0;
                CbSignal.Size = new Size(220, 23);
                CbSignal.Location = new Point(22, 58);
                CbSignal.SelectedIndexChanged += new EventHandler(CbSignal_SelectedIndexChanged);

                // 302 by 94 matches the active height that the IsActive setter uses.
                Size = new Size(302, 94);
                TitleLocation = new PointF(0, 0);
                DoubleBuffered = true;

                Controls.Add(ButtonDown);
                Controls.Add(LabelValue);
                Controls.Add(ButtonUp);
                Controls.Add(ButtonACDC);
                Controls.Add(CbSignal);
                Controls.Add(ButtonInvert);
            }

            /// <summary>
            /// Reset restores the defaults in both state and controls. Setting IsActive triggers a
            /// repaint, but no ActiveChanged is raised. Setting CbSignal.SelectedIndex to 0 runs
            /// CbSignal_SelectedIndexChanged, and so raises SignalChanged, only if the index was
            /// different.
            /// </summary>
            public void Reset()
            {
                IsActive = true;
                IsKeyFocused = false;
                IsDC = false;
                IsInverted = false;
                RangeIndex = 0;
                this.SignalMode = SignalMode.Voltage1;
                ButtonACDC.Text = "AC";
                ButtonInvert.Image = BmpNoninv;
                ButtonDown.Enabled = true;
                ButtonUp.Enabled = false;
                LabelValue.Text = LabelValueStrings[0][0];
                CbSignal.SelectedIndex = 0;
                TitleLocation = new PointF(0, 0);
            }

            /// <summary>
            /// The outer key handler calls these so that key presses go through the same Click
            /// handler as mouse clicks.
            /// </summary>
            public void ButtonUpPerformClick()
            {
                ButtonUp.PerformClick();
            }

            public void ButtonDownPerformClick()
            {
                ButtonDown.PerformClick();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;

                Color c;
                // The color is looked up on each paint, which lets
                // EventManager_MainFormPreferencesChanged show new colors with a simple Refresh.
                switch (ChannelIndex)
                {
                    case 0:
                        c = AppMainForm.ColorA;
                        break;

                    case 1:
                        c = AppMainForm.ColorB;
                        break;

                    case 2:
                        c = AppMainForm.ColorC;
                        break;

                    case 3:
                        c = AppMainForm.ColorD;
                        break;

                    default:
                        c = AppMainForm.ColorA;
                        break;
                }

                g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(c), TitleLocation);
                // A 3-pixel pen traces whichever path IsActive selected: the full outline or just
                // the top line.
                g.DrawPath(new Pen(c, 3), BoundPath);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                // The hotspot is x 2 to 26 and y 6 to 30, inclusive, around the title letter.
                if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
                    TitleLocation = new PointF(1, 1);
                else
                    TitleLocation = new PointF(0, 0);

                // Only the 26-pixel square at (2, 6) is invalidated, which covers the title in
                // both its normal and shifted positions.
                Rectangle r = new Rectangle(2, 06, 26, 26);
                Invalidate(r);
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                // The same hotspot as in OnMouseMove toggles the channel. The outer handler then
                // reports all four flags and restacks the column for the new height.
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

            private void ButtonACDC_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;
                if (b != null)
                {
                    // The button text follows the new coupling: "DC" when IsDC is true, "AC"
                    // otherwise.
                    IsDC = !IsDC;
                    b.Text = IsDC ? "DC" : "AC";

                    OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
                }
            }

            private void ButtonInvert_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;
                if (b != null)
                {
                    IsInverted = !IsInverted;
                    // The button image follows the new state, using the two bitmaps loaded in the
                    // constructor.
                    b.Image = IsInverted ? BmpInv : BmpNoninv;

                    OnInvertChanged(new InvertChangedEventArgs(IsInverted));
                }
            }

            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                Button b = sender as Button;
                if (b != null)
                {
                    // Down increments RangeIndex (a narrower range) and Up decrements it (a wider
                    // range); Name strings other than these two leave it unchanged.
                    switch (b.Name)
                    {
                        case "ButtonDown":
                            RangeIndex += 1;
                            break;

                        case "ButtonUp":
                            RangeIndex -= 1;
                            break;
                    }
                    // The result is clamped to the current row. For example, in a 4-entry row at
                    // RangeIndex 3, Down gives 4, which is clamped back to 3. The row is found
                    // with (int)SignalMode.
                    if (RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1) RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
                    if (RangeIndex < 0) RangeIndex = 0;

                    // Each arrow is disabled at its end of the row, so in the example above Down
                    // stays disabled. SignalChanged is still raised even when the clamp left the
                    // index where it was.
                    ButtonDown.Enabled = RangeIndex == LabelValueStrings[(int)SignalMode].Length - 1 ? false : true;
                    ButtonUp.Enabled = RangeIndex == 0 ? false : true;
                    LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];

                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }

            private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox c = sender as ComboBox;
                if (c != null)
                {
                    // Changing the mode resets the range to the widest entry, so both arrow states
                    // are reset as well.
                    RangeIndex = 0;
                    // The label row here is chosen by SelectedIndex, while ButtonUpDown_Click uses
                    // (int)SignalMode. Both must select the same row for the label and the limits
                    // to agree.
                    LabelValue.Text = LabelValueStrings[c.SelectedIndex][RangeIndex];
                    ButtonDown.Enabled = true;
                    ButtonUp.Enabled = false;
                    // Combo indices 0 to 5 map in order to the six SignalMode values; any other
                    // index falls back to Voltage1.
                    switch (c.SelectedIndex)
                    {
                        case 0:
                            this.SignalMode = SignalMode.Voltage1;
                            break;
                        case 1:
                            this.SignalMode = SignalMode.Voltage10;
                            break;
                        case 2:
                            this.SignalMode = SignalMode.Voltage20;
                            break;
                        case 3:
                            this.SignalMode = SignalMode.Current20;
                            break;
                        case 4:
                            this.SignalMode = SignalMode.Current60;
                            break;
                        case 5:
                            this.SignalMode = SignalMode.Current600;
                            break;
                        default:
                            this.SignalMode = SignalMode.Voltage1;
                            break;
                    }

                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, this.SignalMode));
                }
            }
        }

        // ---------------------------------------------------------------

        class TimePanel : Panel
        {
            public class TimeChangedEventArgs : EventArgs
            {
                /// <summary>
                /// TimeIndex is a position in TimePanel's LabelValueStrings, from 0 to 19.
                /// </summary>
                public readonly int TimeIndex;

                public TimeChangedEventArgs(int timeIndex)
                {
                    TimeIndex = timeIndex;
                }
            }

            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

            /// <summary>
            /// Index starts at 12, which is "10 ms" in the table below.
            /// </summary>
            int Index;
            Button ButtonLeft, ButtonRight;
            Label LabelValue;
            string[] LabelValueStrings;

            public event TimeChangedEventHandler TimeChanged;

            public TimePanel()
            {
                GroupBox group = new GroupBox();
                ButtonLeft = new Button();
                ButtonRight = new Button();
                LabelValue = new Label();
                Index = 12;
                // The 20 entries step in 1-2-5 order from 1 µs to 2 s, so the valid indices are 0
                // to 19.
                LabelValueStrings = new string[] {
                        "1 \u00b5s", "2 \u00b5s", "5 \u00b5s", "10 \u00b5s", "20 \u00b5s", "50 \u00b5s", "100 \u00b5s", "200 \u00b5s", "500 \u00b5s", "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms", "100 ms", "200 ms", "500 ms", "1 s", "2 s"
                    };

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

                // The panel height is the group's bottom, 60, which OnResize uses to place
                // SynchroPan.
                Size = new Size(302, group.Bottom);

                Controls.Add(group);
            }

            /// <summary>
            /// Reset does not raise TimeChanged. Both buttons are enabled because 12 lies between
            /// the ends of the table.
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
                Button b = sender as Button;
                if (b != null)
                {
                    // Left shortens the time step and Right lengthens it. The switch on Name means
                    // these strings must match the button names set in the constructor.
                    switch (b.Name)
                    {
                        case "ButtonLeft":
                            Index--;
                            break;

                        case "ButtonRight":
                            Index++;
                            break;
                    }
                    // Clamping after the step keeps the index in range. For example, at 19, Right
                    // gives 20, which is clamped back to 19; Right is then disabled, and
                    // TimeChanged is still raised.
                    if (Index < 0) Index = 0;
                    if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;

                    LabelValue.Text = LabelValueStrings[Index];
                    ButtonLeft.Enabled = Index == 0 ? false : true;
                    ButtonRight.Enabled = Index == LabelValueStrings.Length - 1 ? false : true;

                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }
        }

        // ---------------------------------------------------------------

        class SynchroPanel : Panel
        {
            public class SynchroChangedEventArgs : EventArgs
            {
                /// <summary>
                /// Each argument set is a full snapshot of the five trigger settings, not just the
                /// one that changed.
                /// </summary>
                public readonly SynchroMode Mode;
                public readonly SynchroChannel Channel;
                public readonly bool IsFront;
                public readonly double Holdoff, Wait;

                public SynchroChangedEventArgs(SynchroMode mode, SynchroChannel channel, bool isFront, double holdoff, double wait)
                {
                    Mode = mode;
                    Channel = channel;
                    IsFront = isFront;
                    Holdoff = holdoff;
                    Wait = wait;
                }
            }

            public delegate void SynchroChangedEventHandler(object sender, SynchroChangedEventArgs e);

            /// <summary>
            /// These fields mirror the controls, so every handler can raise a complete snapshot
            /// after updating a single field.
            /// </summary>
            SynchroMode Mode;
            SynchroChannel Channel;
            bool IsFront;
            double Holdoff;
            double Wait;
            ComboBox CbSyncMode, CbSyncChannel;
            RadioButton RbFront, RbBack;
            TransparentTrackBar TrbHoldoff, TrbWait;

            public event SynchroChangedEventHandler SynchroChanged;

            public SynchroPanel()
            {
                GroupBox group = new GroupBox();
                CbSyncMode = new ComboBox();
                CbSyncChannel = new ComboBox();
                RbFront = new RadioButton();
                RbBack = new RadioButton();
                Label LbHoldoff = new Label();
                Label LbWait = new Label();
                TrbHoldoff = new TransparentTrackBar();
                TrbWait = new TransparentTrackBar();
                ToolTip tt = new ToolTip();

                // These defaults agree with the initial control states set below: first mode,
                // channel A, RbFront checked and both trackbars at 0.
                Mode = SynchroMode.Auto;
                Channel = SynchroChannel.A;
                IsFront = true;
                Holdoff = 0;
                Wait = 0;

                group.Text = AppStrings.SynchroPanelTitleText;
                group.Size = new Size(288, 126);
                group.Location = new Point(10, 0);
                group.Controls.Add(CbSyncMode);
                group.Controls.Add(CbSyncChannel);
                group.Controls.Add(RbFront);
                group.Controls.Add(RbBack);
                group.Controls.Add(LbHoldoff);
                group.Controls.Add(TrbHoldoff);
                group.Controls.Add(LbWait);
                group.Controls.Add(TrbWait);
                CbSyncMode.Items.AddRange(AppStrings.SynchroPanelCbSyncModeText);
                CbSyncMode.DropDownStyle = ComboBoxStyle.DropDownList;
                // Like RbFront.Checked and the trackbar values below, the initial selection is
                // made before its handler is attached, so construction raises no SynchroChanged.
                CbSyncMode.SelectedIndex = 0;
                CbSyncMode.Size = new Size(114, 24);
                CbSyncMode.Location = new Point(12, 26);
                CbSyncMode.SelectedIndexChanged += new EventHandler(CbSyncMode_SelectedIndexChanged);
                // The item order A to D must match the index mapping in
                // CbSyncChannel_SelectedIndexChanged.
                CbSyncChannel.Items.AddRange(new string[] { "A", "B", "C", "D" });
                CbSyncChannel.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSyncChannel.SelectedIndex = 0;
                CbSyncChannel.Size = new Size(60, 24);
                CbSyncChannel.Location = new Point(CbSyncMode.Right + 5, 26);
                CbSyncChannel.SelectedIndexChanged += new EventHandler(CbSyncChannel_SelectedIndexChanged);
                RbFront.Name = "RbFront";
                // Both radio buttons use Appearance.Button, so they look like toggle buttons;
                // checking one clears the other because they share the group.
                RbFront.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
                RbFront.Appearance = Appearance.Button;
                RbFront.Checked = true;
                RbFront.Size = new Size(36, 25);
                RbFront.Location = new Point(204, 26);
                RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbFront.MouseEnter += (sender, e) => { tt.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText); };
                RbFront.MouseLeave += (sender, e) => { tt.SetToolTip(RbFront, null); };
                RbBack.Name = "RbBack";
                RbBack.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
                RbBack.Appearance = Appearance.Button;
                RbBack.Size = new Size(36, 25);
                RbBack.Location = new Point(RbFront.Right + 4, 26);
                RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
                RbBack.MouseEnter += (sender, e) => { tt.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText); };
                RbBack.MouseLeave += (sender, e) => { tt.SetToolTip(RbBack, null); };
                LbHoldoff.Text = AppStrings.SynchroPanelHoldoffText;
                // The label is three pixels taller than its font; the controls below are placed
                // relative to its bottom.
                LbHoldoff.Size = new Size(110, LbHoldoff.Font.Height + 3);
                LbHoldoff.Location = new Point(16, CbSyncChannel.Bottom + 18);
                TrbHoldoff.Value = 0;
                TrbHoldoff.Size = new Size(125, 29);
                TrbHoldoff.Location = new Point(160, CbSyncChannel.Bottom + 12);
                TrbHoldoff.TickCount = 5;
                TrbHoldoff.StickValue = 0;
                TrbHoldoff.ValueChanged += new EventHandler(TrbHoldoff_ValueChanged);
                LbWait.Text = AppStrings.SynchroPanelWaitText;
                LbWait.AutoSize = true;
                LbWait.Location = new Point(16, LbHoldoff.Bottom + 16);
                TrbWait.Value = 0;
                TrbWait.Size = new Size(125, 29);
                TrbWait.Location = new Point(160, LbHoldoff.Bottom + 10);
                TrbWait.TickCount = 5;
                TrbWait.StickValue = 0;
                TrbWait.ValueChanged += new EventHandler(TrbWait_ValueChanged);

                Size = new Size(302, group.Bottom);

                Controls.Add(group);
            }

            public void Reset()
            {
                // Fields are reset before controls. Any SynchroChanged raised by the control
                // changes that follow therefore already carries the reset values.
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

            private void CbSyncMode_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox c = sender as ComboBox;
                if (c != null)
                {
                    // Indices 0 to 2 map to Auto, Free and Single; any other index falls back to
                    // Auto.
                    switch (c.SelectedIndex)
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

            private void CbSyncChannel_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox c = sender as ComboBox;
                if (c != null)
                {
                    // Indices 0 to 3 map to channels A to D in the same order as the combo items;
                    // other values fall back to A.
                    switch (c.SelectedIndex)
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

            private void RbFrontBack_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton r = sender as RadioButton;
                // Switching between the two radio buttons fires CheckedChanged on both of them.
                // The Checked test lets only the newly checked one raise SynchroChanged, giving
                // one event per switch.
                if (r != null && r.Checked)
                {
                    // Selection is decided by Name, so "RbFront" and "RbBack" must match the names
                    // set in the constructor.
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

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }

            private void TrbHoldoff_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trb = sender as TransparentTrackBar;
                if (trb != null)
                {
                    // Holdoff takes the trackbar's current Value directly, and the event then
                    // carries it with the other four stored settings.
                    Holdoff = trb.Value;

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }

            private void TrbWait_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trb = sender as TransparentTrackBar;
                if (trb != null)
                {
                    // Wait is handled exactly like Holdoff, from its own trackbar.
                    Wait = trb.Value;

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFront, Holdoff, Wait));
                }
            }
        }
    }
}
