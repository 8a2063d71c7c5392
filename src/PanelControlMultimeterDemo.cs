/*
 * Builds a control panel for a four-channel meter display: a title, four stacked channel strips (A
 * to D) and a time-scale stepper. It forwards their changes as its own ActiveChanged,
 * SignalChanged and TimeChanged events. Each channel strip keeps its own active flag, range index
 * and signal mode. When any one changes, the outer panel builds new event args from the current
 * state of all four channels, not just the sender. Keyboard commands arrive through the static
 * EventManager and are handled only while the panel has a parent. Collapsing or expanding a
 * channel triggers a relayout that restacks everything below it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace IXVOTIX
{
    public class PanelControlMultimeterDemo : System.Windows.Forms.Panel
    {
        public event ActiveChangedEventHandler ActiveChanged;
        public event SignalChangedEventHandler SignalChanged;
        public event TimeChangedEventHandler TimeChanged;
        /// <summary>
        /// Gates the global key command handler; it is true only while the panel is attached to a
        /// parent and is set in the ParentChanged handler.
        /// </summary>
        private bool IsEventHandlersEnabled;
        /// <summary>
        /// Last time-scale index reported by TimePan. It starts at 1 to match TimePanel's own
        /// starting Index and is republished whenever the panel gets a parent.
        /// </summary>
        private int TimeIndex;
        private System.Windows.Forms.Label TitleLabel;
        private PanelControlMultimeterDemo.ChannelPanel ChannelPanelA;
        private PanelControlMultimeterDemo.ChannelPanel ChannelPanelB;
        private PanelControlMultimeterDemo.ChannelPanel ChannelPanelC;
        private PanelControlMultimeterDemo.ChannelPanel ChannelPanelD;
        private PanelControlMultimeterDemo.TimePanel TimePan;
        public PanelControlMultimeterDemo()
        {
            // Initialize fields
            IsEventHandlersEnabled = false;
            TimeIndex = 1;
            // Initialize controls
            TitleLabel = new System.Windows.Forms.Label();
            // The constructor argument picks each channel's letter title and paint color: 0 to 3
            // give A to D.
            ChannelPanelA = new PanelControlMultimeterDemo.ChannelPanel(0);
            ChannelPanelB = new PanelControlMultimeterDemo.ChannelPanel(1);
            ChannelPanelC = new PanelControlMultimeterDemo.ChannelPanel(2);
            ChannelPanelD = new PanelControlMultimeterDemo.ChannelPanel(3);
            TimePan = new PanelControlMultimeterDemo.TimePanel();
            // Configure controls
            this.TitleLabel.Text = AppStrings.PanelControlMultimeterTitleText;
            this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.TitleLabel.Font = new System.Drawing.Font("MS Sans Serif", 9.0f, System.Drawing.FontStyle.Bold);
            this.TitleLabel.Size = new System.Drawing.Size(250, 22);
            this.TitleLabel.Location = new System.Drawing.Point(36, 2);
            this.ChannelPanelA.IsActive = true;
            this.ChannelPanelB.IsActive = true;
            this.ChannelPanelC.IsActive = true;
            this.ChannelPanelD.IsActive = true;
            // Only channel A starts with keyboard focus, so Up and Down keys step its range until
            // Ctrl plus another letter moves focus.
            this.ChannelPanelA.IsKeyFocused = true;
            // All four channels share one handler because it republishes the state of every
            // channel, not only the sender's.
            this.ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(this.ChannelPanel_ActiveChanged);
            this.ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(this.ChannelPanel_ActiveChanged);
            this.ChannelPanelC.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(this.ChannelPanel_ActiveChanged);
            this.ChannelPanelD.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(this.ChannelPanel_ActiveChanged);
            this.ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler(this.ChannelPanel_SignalChanged);
            this.ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler(this.ChannelPanel_SignalChanged);
            this.ChannelPanelC.SignalChanged += new ChannelPanel.SignalChangedEventHandler(this.ChannelPanel_SignalChanged);
            this.ChannelPanelD.SignalChanged += new ChannelPanel.SignalChangedEventHandler(this.ChannelPanel_SignalChanged);
            this.TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(this.TimePan_TimeChanged);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DoubleBuffered = true;
            // Attaching to or detaching from a parent switches key handling on and off, and
            // attaching also sends the starting state.
            this.ParentChanged += new System.EventHandler(this.PanelControlMultimeter_ParentChanged);
            // Subscribes to application-wide events on the static EventManager; key commands are
            // ignored until IsEventHandlersEnabled is set.
            EventManager.MainFormKeyCommand += new System.Windows.Forms.KeyEventHandler(this.EventManager_MainFormKeyCommand);
            EventManager.MainFormPreferencesChanged += new System.EventHandler(this.EventManager_MainFormPreferencesChanged);
            // Add controls
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.ChannelPanelA);
            this.Controls.Add(this.ChannelPanelB);
            this.Controls.Add(this.ChannelPanelC);
            this.Controls.Add(this.ChannelPanelD);
            this.Controls.Add(this.TimePan);
        }
        /// <summary>
        /// Draws a 3-pixel bar under the title, from y 24 to 27. Its gradient runs from the dark
        /// control color at the left to the normal control color at the right edge.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            LinearGradientBrush br = new LinearGradientBrush(new Point(4, 0), new Point(this.ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
            g.FillRectangle(br, 4, 24, this.ClientSize.Width - 9, 3);
        }
        /// <summary>
        /// Restacks the channel strips top to bottom from their current heights, so a strip that
        /// collapses to 35 pixels or expands to 94 moves everything below it. Example: the title
        /// label ends at 2 + 22 = 24, so A sits at 30. B then starts at 124 if A is active, or at
        /// 65 if A is collapsed. The time panel follows D with an 8-pixel gap.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
            ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
            ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
            ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
            TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
        }
        /// <summary>
        /// Raises the outer event only when something has subscribed; the other two On* helpers
        /// follow the same pattern.
        /// </summary>
        private void OnActiveChanged(ActiveChangedEventArgs e)
        {
            if (ActiveChanged != null) {
                ActiveChanged(this, e);
            }
        }
        private void OnSignalChanged(SignalChangedEventArgs e)
        {
            if (SignalChanged != null) {
                SignalChanged(this, e);
            }
        }
        private void OnTimeChanged(TimeChangedEventArgs e)
        {
            if (TimeChanged != null) {
                TimeChanged(this, e);
            }
        }
        /// <summary>
        /// Ignores the sender's own args and reports all four active flags. It then relayouts
        /// because the sender's height has just changed.
        /// </summary>
        private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
        {
            OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
            OnResize(new System.EventArgs());
        }
        /// <summary>
        /// Sends the range indices and signal modes of all four channels in A to D order, whichever
        /// channel changed.
        /// </summary>
        private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
        {
            OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
        }
        /// <summary>
        /// Caches the new index so a later reparenting can republish it, then forwards it
        /// unchanged.
        /// </summary>
        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            TimeIndex = e.TimeIndex;
            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }
        /// <summary>
        /// On attach, turns key handling on and raises all three events with the current state so
        /// listeners start in sync. On detach, key commands stop being processed.
        /// </summary>
        private void PanelControlMultimeter_ParentChanged(object sender, System.EventArgs e)
        {
            if (this.Parent != null) {
                IsEventHandlersEnabled = true;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
                OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
            } else {
                IsEventHandlersEnabled = false;
            }
        }
        /// <summary>
        /// Dispatches application key commands. A bare letter A to D toggles that channel's active
        /// state and relayouts. Ctrl plus a letter moves keyboard focus to that channel. Up and
        /// Down step the focused channel's range, and Left and Right step the time scale. KeyData
        /// includes modifiers, so Keys.A matches only an unmodified A and never matches Ctrl+A.
        /// </summary>
        private void EventManager_MainFormKeyCommand(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled) {
                return;
            }
            if (e.KeyData == Keys.A) {
                ChannelPanelA.IsActive = !ChannelPanelA.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new System.EventArgs());
            }
            if (e.KeyData == Keys.B) {
                ChannelPanelB.IsActive = !ChannelPanelB.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new System.EventArgs());
            }
            if (e.KeyData == Keys.C) {
                ChannelPanelC.IsActive = !ChannelPanelC.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new System.EventArgs());
            }
            if (e.KeyData == Keys.D) {
                ChannelPanelD.IsActive = !ChannelPanelD.IsActive;
                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
                OnResize(new System.EventArgs());
            }
            // The == is evaluated before the non-short-circuit &, so this reads as "key is Ctrl+A
            // and A is active". Focus is set exclusively, so at most one channel holds it.
            if (e.KeyData == (Keys.A | Keys.Control) & ChannelPanelA.IsActive) {
                ChannelPanelA.IsKeyFocused = true;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            if (e.KeyData == (Keys.B | Keys.Control) & ChannelPanelB.IsActive) {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = true;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            if (e.KeyData == (Keys.C | Keys.Control) & ChannelPanelC.IsActive) {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = true;
                ChannelPanelD.IsKeyFocused = false;
            }
            if (e.KeyData == (Keys.D | Keys.Control) & ChannelPanelD.IsActive) {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = true;
            }
            // Up clicks the focused channel's up button, which lowers RangeIndex toward the first
            // entry of its range list. The else-if chain acts only on the first focused channel in
            // A to D order.
            if (e.KeyData == Keys.Up) {
                if (ChannelPanelA.IsKeyFocused) {
                    ChannelPanelA.ButtonUpPerformClick();
                } else if (ChannelPanelB.IsKeyFocused) {
                    ChannelPanelB.ButtonUpPerformClick();
                } else if (ChannelPanelC.IsKeyFocused) {
                    ChannelPanelC.ButtonUpPerformClick();
                } else if (ChannelPanelD.IsKeyFocused) {
                    ChannelPanelD.ButtonUpPerformClick();
                }
            }
            // Down raises RangeIndex toward the last entry of the row. Clamping in
            // ButtonUpDown_Click keeps the index in bounds however often the key is pressed.
            if (e.KeyData == Keys.Down) {
                if (ChannelPanelA.IsKeyFocused) {
                    ChannelPanelA.ButtonDownPerformClick();
                } else if (ChannelPanelB.IsKeyFocused) {
                    ChannelPanelB.ButtonDownPerformClick();
                } else if (ChannelPanelC.IsKeyFocused) {
                    ChannelPanelC.ButtonDownPerformClick();
                } else if (ChannelPanelD.IsKeyFocused) {
                    ChannelPanelD.ButtonDownPerformClick();
                }
            }
            // Left and Right go straight to the time panel, which has no focus of its own.
            if (e.KeyData == Keys.Left) {
                TimePan.ButtonLeftPerformClick();
            }
            if (e.KeyData == Keys.Right) {
                TimePan.ButtonRightPerformClick();
            }
        }
        /// <summary>
        /// Repaints each channel at once; its OnPaint rereads AppMainForm.ColorA to ColorD on every
        /// paint.
        /// </summary>
        private void EventManager_MainFormPreferencesChanged(object sender, System.EventArgs e)
        {
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
            ChannelPanelC.Refresh();
            ChannelPanelD.Refresh();
        }
        /// <summary>
        /// One channel strip: a clickable letter title, a range stepper (down button, value label,
        /// up button) and a signal-type combo box inside a colored rounded outline. Clicking the
        /// letter collapses or expands the strip. The stepper and combo box update RangeIndex and
        /// SignalMode and raise SignalChanged, which the outer panel collects.
        /// </summary>
        private class ChannelPanel : System.Windows.Forms.Panel
        {
            public event ActiveChangedEventHandler ActiveChanged;
            public event SignalChangedEventHandler SignalChanged;
            private bool isActive;
            public bool IsActive {
                get { return isActive; }
                // Switches between the expanded form (94 pixels) and the collapsed form (35
                // pixels), swaps the outline path and shows or hides the inner controls. The null
                // checks matter because the constructor sets IsActive before it creates the paths
                // and controls. At that point BoundPath is set to null, and the constructor
                // assigns it later.
                set {
                    isActive = value;
                    if (value) {
                        this.Height = 94;
                        BoundPath = BoundActivePath;
                    } else {
                        this.Height = 35;
                        BoundPath = BoundInactivePath;
                    }
                    if (ButtonDown != null) {
                        ButtonDown.Visible = value;
                    }
                    if (ButtonUp != null) {
                        ButtonUp.Visible = value;
                    }
                    if (LabelValue != null) {
                        LabelValue.Visible = value;
                    }
                    if (CbSignal != null) {
                        CbSignal.Visible = value;
                    }
                    // Refresh repaints right away so the outline change is visible at once; moving
                    // the strips below it is left to the parent's relayout.
                    this.Refresh();
                }
            }
            private bool isKeyFocused;
            public bool IsKeyFocused {
                get { return isKeyFocused; }
                set { isKeyFocused = value; }
            }

            /// <summary>
            /// Values 0 to 3 select Title and outline color; any other value falls back to A.
            /// </summary>
            private int ChannelIndex;

            /// <summary>
            /// Position within the current signal mode's row of LabelValueStrings; 0 is the first
            /// entry.
            /// </summary>
            private int rangeIndex;
            public int RangeIndex {
                get { return rangeIndex; }
                set { rangeIndex = value; }
            }
            private SignalMode signalMode;
            public SignalMode SignalMode {
                get { return signalMode; }
                set { signalMode = value; }
            }

            /// <summary>
            /// The path currently drawn; it points at one of the two prebuilt paths below.
            /// </summary>
            private GraphicsPath BoundPath;
            private GraphicsPath BoundActivePath;
            private GraphicsPath BoundInactivePath;
            private string Title;
            private PointF TitleLocation;
            private System.Windows.Forms.Button ButtonDown;
            private System.Windows.Forms.Button ButtonUp;
            private System.Windows.Forms.Label LabelValue;
            private System.Windows.Forms.ComboBox CbSignal;
            /// <summary>
            /// Holds one row per signal mode, indexed by (int)SignalMode and by the combo box
            /// index. The rows have 8, 8, 8, 5, 4 and 4 entries, so the largest RangeIndex depends
            /// on the mode.
            /// </summary>
            private string[][] LabelValueStrings;

            public ChannelPanel(int index)
            {
                // Runs the IsActive setter before the paths and controls exist, which its null
                // checks allow for.
                this.IsActive = true;
                this.IsKeyFocused = false;
                this.RangeIndex = 0;
                this.SignalMode = SignalMode.Voltage1;
                BoundActivePath = new GraphicsPath();
                BoundInactivePath = new GraphicsPath();
                ButtonDown = new System.Windows.Forms.Button();
                ButtonUp = new System.Windows.Forms.Button();
                LabelValue = new System.Windows.Forms.Label();
                CbSignal = new System.Windows.Forms.ComboBox();
                ToolTip tt = new ToolTip();
                LabelValueStrings = new [] { new [] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±500 mV", "±200 mV", "±100 mV" }, new [] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" }, new [] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" }, new [] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" }, new [] { "±100 A", "±50 A", "±20 A", "±10 A" }, new [] { "±1 kA", "±500 A", "±200 A", "±100 A" } };
                this.ChannelIndex = index;
                switch (ChannelIndex) {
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
                // Builds an open outline with rounded corners. It runs down the left side from y
                // 32, along the bottom and up the right, then back along the top only to x 30,
                // leaving the upper-left corner open for the letter.
                BoundActivePath.AddLine(10, 32, 10, 85);
                BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
                BoundActivePath.AddLine(15, 90, 293, 90);
                BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
                BoundActivePath.AddLine(298, 85, 298, 21);
                BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
                BoundActivePath.AddLine(293, 16, 30, 16);
                this.BoundPath = BoundActivePath;
                // The collapsed form is only the top edge, from x 30 to the right side.
                BoundInactivePath.AddLine(30, 16, 298, 16);
                ButtonDown.Name = "ButtonDown";
                // Loads an embedded resource scoped to this type's namespace and copies it into a
                // new Bitmap.
                ButtonDown.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeterDemo.ChannelPanel), "Pictures.DownArrow.png"));
                ButtonDown.Size = new Size(56, 25);
                ButtonDown.Location = new Point(91, 28);
                ButtonDown.Click += ButtonUpDown_Click;
                ButtonUp.Name = "ButtonUp";
                ButtonUp.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeterDemo.ChannelPanel), "Pictures.UpArrow.png"));
                // Up starts disabled because RangeIndex starts at 0, the first entry of every row.
                ButtonUp.Enabled = false;
                ButtonUp.Size = new Size(56, 25);
                ButtonUp.Location = new Point(234, 28);
                ButtonUp.Click += ButtonUpDown_Click;
                LabelValue.Text = LabelValueStrings[0][0];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(75, 23);
                LabelValue.Location = new Point(153, 29);
                CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
                CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                // Set before the handler is attached a few lines below, so construction raises no
                // SignalChanged.
                CbSignal.SelectedIndex = 0;
                CbSignal.Size = new Size(240, 23);
                CbSignal.Location = new Point(49, 58);
                CbSignal.SelectedIndexChanged += CbSignal_SelectedIndexChanged;
                this.Size = new Size(302, 94);
                this.TitleLocation = new PointF(0, 0);
                this.DoubleBuffered = true;
                this.Controls.Add(ButtonDown);
                this.Controls.Add(LabelValue);
                this.Controls.Add(ButtonUp);
                this.Controls.Add(CbSignal);
            }
            /// <summary>
            /// Restores the constructed defaults. If the combo box was on another item, setting
            /// SelectedIndex to 0 fires CbSignal_SelectedIndexChanged, which raises SignalChanged
            /// with index 0 and Voltage1.
            /// </summary>
            public void Reset()
            {
                this.IsActive = true;
                this.IsKeyFocused = false;
                this.RangeIndex = 0;
                this.SignalMode = SignalMode.Voltage1;
                ButtonDown.Enabled = true;
                ButtonUp.Enabled = false;
                LabelValue.Text = LabelValueStrings[0][0];
                CbSignal.SelectedIndex = 0;
                this.TitleLocation = new PointF(0, 0);
            }
            /// <summary>
            /// Lets the outer panel drive the stepper from the keyboard through the same Click path
            /// as a mouse press.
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
            /// Picks the channel color on every paint, so a changed color shows up on the next
            /// repaint.
            /// </summary>
            protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;
                Color cl;
                switch (ChannelIndex) {
                    case 0:
                        cl = AppMainForm.ColorA;
                        break;
                    case 1:
                        cl = AppMainForm.ColorB;
                        break;
                    case 2:
                        cl = AppMainForm.ColorC;
                        break;
                    case 3:
                        cl = AppMainForm.ColorD;
                        break;
                    default:
                        cl = AppMainForm.ColorA;
                        break;
                }
                // While the mouse hovers over the letter, TitleLocation is shifted by one pixel,
                // which gives it a pressed look.
                g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(cl), TitleLocation);
                g.DrawPath(new Pen(cl, 3), BoundPath);
            }
            /// <summary>
            /// The hit area for the letter is x 2 to 26 and y 6 to 30, and each mouse move
            /// invalidates only a 26-by-26 region starting at (2, 6).
            /// </summary>
            protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
            {
                if (e.X >= 2 & e.X <= 26 & e.Y >= 6 & e.Y <= 30) {
                    this.TitleLocation = new PointF(1, 1);
                } else {
                    this.TitleLocation = new PointF(0, 0);
                }
                this.Invalidate(new Rectangle(2, 6, 26, 26));
            }
            /// <summary>
            /// Clicking the letter toggles the strip and raises ActiveChanged; the outer panel then
            /// relayouts.
            /// </summary>
            protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
            {
                if (e.X >= 2 & e.X <= 26 & e.Y >= 6 & e.Y <= 30) {
                    this.IsActive = !this.IsActive;
                    OnActiveChanged(new ActiveChangedEventArgs(this.IsActive));
                }
            }
            private void OnActiveChanged(ActiveChangedEventArgs e)
            {
                if (ActiveChanged != null) {
                    ActiveChanged(this, e);
                }
            }
            private void OnSignalChanged(SignalChangedEventArgs e)
            {
                if (SignalChanged != null) {
                    SignalChanged(this, e);
                }
            }
            /// <summary>
            /// Both stepper buttons share this handler and are told apart by Name. Down increments
            /// RangeIndex and Up decrements it; the result is clamped to the current row. Example:
            /// in a mode whose row has 4 entries, RangeIndex 3 plus Down gives 4, which is clamped
            /// back to 3. ButtonDown is then disabled and the label stays on the last entry.
            /// </summary>
            private void ButtonUpDown_Click(object sender, System.EventArgs e)
            {
                Button button = sender as Button;
                if (button != null) {
                    switch (button.Name) {
                        case "ButtonDown":
                            RangeIndex++;
                            break;
                        case "ButtonUp":
                            RangeIndex--;
                            break;
                    }
                    if (RangeIndex > LabelValueStrings[(int)this.SignalMode].Length - 1) {
                        RangeIndex = LabelValueStrings[(int)this.SignalMode].Length - 1;
                    }
                    if (RangeIndex < 0) {
                        RangeIndex = 0;
                    }
                    // The buttons' enabled states follow the clamped index, so a button is
                    // disabled exactly when its end of the row is reached.
                    ButtonDown.Enabled = RangeIndex != LabelValueStrings[(int)this.SignalMode].Length - 1;
                    ButtonUp.Enabled = RangeIndex != 0;
                    LabelValue.Text = LabelValueStrings[(int)this.SignalMode][RangeIndex];
                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, this.SignalMode));
                }
            }
            /// <summary>
            /// Changing the signal type restarts at RangeIndex 0 and returns the buttons to their
            /// first-entry state. The label looks up its row by combo index, while SignalMode is
            /// set afterwards by the switch. Other methods find the row through (int)SignalMode.
            /// </summary>
            private void CbSignal_SelectedIndexChanged(object sender, System.EventArgs e)
            {
                ComboBox comboBox = sender as ComboBox;
                if (comboBox != null) {
                    RangeIndex = 0;
                    LabelValue.Text = LabelValueStrings[comboBox.SelectedIndex][RangeIndex];
                    ButtonDown.Enabled = true;
                    ButtonUp.Enabled = false;
                    switch (comboBox.SelectedIndex) {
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
                    // Raised after SignalMode is updated, so listeners get the new mode together
                    // with index 0.
                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, this.SignalMode));
                }
            }

            /// <summary>
            /// Carries only the sender's new flag; the outer panel does not read it and queries all
            /// four channels instead.
            /// </summary>
            public class ActiveChangedEventArgs : System.EventArgs
            {
                public readonly bool IsActive; 
                public ActiveChangedEventArgs(bool isActive)
                {
                    this.IsActive = isActive;
                }
            }
            public class SignalChangedEventArgs : System.EventArgs
            {
                public readonly int Index;
                public readonly SignalMode Mode;
                public SignalChangedEventArgs(int index, SignalMode mode)
                {
                    this.Index = index;
                    this.Mode = mode;
                }
            }
            public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);
            public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);
        }
        /// <summary>
        /// Time-scale stepper: a group box with left and right buttons around a label showing one
        /// of three durations. It raises TimeChanged with the new index after each step.
        /// </summary>
        private class TimePanel : System.Windows.Forms.Panel
        {
            public event TimeChangedEventHandler TimeChanged;
            private int Index;
            private System.Windows.Forms.Button ButtonLeft;
            private System.Windows.Forms.Button ButtonRight;
            private System.Windows.Forms.Label LabelValue;
            private string[] LabelValueStrings;
            public TimePanel()
            {
                var groupBox = new System.Windows.Forms.GroupBox();
                ButtonLeft = new System.Windows.Forms.Button();
                ButtonRight = new System.Windows.Forms.Button();
                LabelValue = new System.Windows.Forms.Label();
                // Starts on the middle entry, so both buttons start enabled.
                Index = 1;
                LabelValueStrings = new [] {
                    "5 s",
                    "10 s",
                    "20 s"
                };
                groupBox.Text = AppStrings.TimePanelTitleText;
                groupBox.Size = new Size(288, 60);
                groupBox.Location = new Point(10, 0);
                groupBox.Controls.Add(ButtonLeft);
                groupBox.Controls.Add(ButtonRight);
                groupBox.Controls.Add(LabelValue);
                ButtonLeft.Name = "ButtonLeft";
                ButtonLeft.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeterDemo.TimePanel), "Pictures.LeftArrow.png"));
                ButtonLeft.Size = new Size(80, 25);
                ButtonLeft.Location = new Point(12, 26);
                ButtonLeft.Click += ButtonLeftRight_Click;
                ButtonRight.Name = "ButtonRight";
                ButtonRight.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeterDemo.TimePanel), "Pictures.RightArrow.png"));
                ButtonRight.Size = new Size(80, 25);
                ButtonRight.Location = new Point(200, 26);
                ButtonRight.Click += ButtonLeftRight_Click;
                LabelValue.Text = LabelValueStrings[Index];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(96, 23);
                LabelValue.Location = new Point(98, 27);
                // The panel's height follows the group box's bottom edge, which is 0 + 60.
                this.Size = new Size(302, groupBox.Bottom);
                this.Controls.Add(groupBox);
            }
            /// <summary>
            /// Returns to the middle entry without raising TimeChanged, so listeners and the outer
            /// TimeIndex keep the previous index.
            /// </summary>
            public void Reset()
            {
                ButtonLeft.Enabled = true;
                ButtonRight.Enabled = true;
                Index = 1;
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
                if (TimeChanged != null) {
                    TimeChanged(this, e);
                }
            }
            /// <summary>
            /// Left lowers Index and Right raises it, clamped to 0 to 2, and the button at a
            /// reached end is disabled. Example: from 1, Right gives 2, the label shows "20 s" and
            /// ButtonRight is disabled. TimeChanged is raised on every click, even when clamping
            /// leaves the index unchanged.
            /// </summary>
            private void ButtonLeftRight_Click(object sender, System.EventArgs e)
            {
                Button button = sender as Button;
                if (button != null) {
                    switch (button.Name) {
                        case "ButtonLeft":
                            Index -= 1;
                            break;
                        case "ButtonRight":
                            Index += 1;
                            break;
                    }
                    if (Index < 0) {
                        Index = 0;
                    }
                    if (Index > LabelValueStrings.Length - 1) {
                        Index = LabelValueStrings.Length - 1;
                    }
                    LabelValue.Text = LabelValueStrings[Index];
                    ButtonLeft.Enabled = Index != 0;
                    ButtonRight.Enabled = Index != LabelValueStrings.Length - 1;
                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }
            /// <summary>
            /// Index into the three-entry time list, from 0 to 2.
            /// </summary>
            public class TimeChangedEventArgs : System.EventArgs
            {
                public readonly int TimeIndex; 
                public TimeChangedEventArgs(int timeIndex)
                {
                    this.TimeIndex = timeIndex;
                }
            }
            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
        }
    }
}
