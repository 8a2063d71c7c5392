/*
 * Builds a control panel for four scope channels, a time base and a trigger setup, stacked
 * vertically in one docked panel. Three nested panel classes own their buttons, combo boxes, radio
 * buttons and track bars. Each keeps its own state and raises small events about it. The outer
 * panel subscribes to these events, gathers the values of all four channels or copies the time and
 * trigger values into its own fields, and re-raises them as its public events. Key commands from
 * EventManager toggle channels, choose the key-focused channel and press the range and time
 * buttons through PerformClick, so keys and mouse clicks run the same handlers. When the panel
 * gains a parent it enables key handling and replays every public event with the current state;
 * when it loses its parent it disables key handling again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Outer container. Its nested panel classes are private, so outside code sees only this docked
    /// panel and its six public events.
    /// </summary>
    public class PanelControlSparkscopeDemo : Panel
    {
        /// <summary>
        /// One channel's strip. A clickable title letter folds the strip to 35 pixels or opens it
        /// to 94. Range down and up buttons sit on either side of a label showing the current span.
        /// There are AC/DC and invert toggle buttons and a combo box that picks the signal type.
        /// Each user action updates this panel's state first and then raises one of four events
        /// that carry only this channel's new value.
        /// </summary>
        private class ChannelPanel : Panel
        {
            /// <summary>
            /// Per-panel event signatures. The outer class handles them by reading all four panels
            /// itself, not only the value in the args.
            /// </summary>
            public delegate void ActiveChangedEventHandler(object sender, ChannelPanel.ActiveChangedEventArgs e);
            public delegate void CouplingChangedEventHandler(object sender, ChannelPanel.CouplingChangedEventArgs e);
            public delegate void InvertChangedEventHandler(object sender, ChannelPanel.InvertChangedEventArgs e);
            public delegate void SignalChangedEventHandler(object sender, ChannelPanel.SignalChangedEventArgs e);

            /// <summary>
            /// Each event is raised after the panel's own fields are updated, so a handler can read
            /// any of this panel's properties and get the new state.
            /// </summary>
            public event ActiveChangedEventHandler ActiveChanged;
            public event CouplingChangedEventHandler CouplingChanged;
            public event InvertChangedEventHandler InvertChanged;
            public event SignalChangedEventHandler SignalChanged;

            /// <summary>
            /// Argument classes carry the single value that changed on the panel that raised the
            /// event.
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
                /// Index is the range position within the current signal's row of
                /// LabelValueStrings; Mode is the signal type that selects the row.
                /// </summary>
                public readonly int Index;
                public readonly SignalMode Mode;

                public SignalChangedEventArgs(int index, SignalMode mode)
                {
                    Index = index;
                    Mode = mode;
                }
            }

            /// <summary>
            /// isKeyFocused is read only by the outer key handler, to decide which channel the Up
            /// and Down keys act on.
            /// </summary>
            private bool isActive;
            private bool isKeyFocused;
            private bool isDC;
            private bool isInverted;

            /// <summary>
            /// ChannelIndex 0 to 3 picks the title letter and the drawing colour; any other value
            /// falls back to the letter and colour of A.
            /// </summary>
            private int ChannelIndex;
            private int rangeIndex;
            private SignalMode signalMode;

            /// <summary>
            /// BoundPath is whichever of the two prebuilt outlines OnPaint draws; the IsActive
            /// setter switches between them, so no path is rebuilt on a toggle.
            /// </summary>
            private GraphicsPath BoundPath;
            private GraphicsPath BoundActivePath;
            private GraphicsPath BoundInactivePath;

            private String Title;
            /// <summary>
            /// Draw origin of the title letter; OnMouseMove shifts it by one pixel while the
            /// pointer is over the title.
            /// </summary>
            private PointF TitleLocation;

            private Button ButtonDown;
            private Button ButtonUp;
            private Button ButtonACDC;
            private Button ButtonInvert;
            private Label LabelValue;
            private ComboBox CbSignal;

            /// <summary>
            /// Both invert images are loaded once, and ButtonInvert_Click and Reset swap them into
            /// ButtonInvert.Image.
            /// </summary>
            private Bitmap BmpNoninv;
            private Bitmap BmpInv;

            /// <summary>
            /// Range captions: one row per signal type in combo order, and columns running from the
            /// widest span at 0 to the narrowest. RangeIndex selects a column within the row of the
            /// current SignalMode.
            /// </summary>
            private String[][] LabelValueStrings;

            public bool IsActive
            {
                get
                {
                    return isActive;
                }

                // Sets the height to 94 (every control visible) or 35 (title and top line only),
                // switches the outline and shows or hides each child control. The null checks are
                // needed because the constructor sets IsActive before the child controls exist. At
                // that moment BoundActivePath is still null too, so the constructor assigns
                // BoundPath again once the path is built. Refresh repaints at once. Moving the
                // sibling panels to fit the new height is done by the outer OnResize.
                set
                {
                    isActive = value;
                    if (value)
                    {
                        this.Height = 94;
                        BoundPath = BoundActivePath;
                    }
                    else
                    {
                        this.Height = 35;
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

            /// <summary>
            /// A plain flag, with no repaint and no event. The outer key handler sets it on one
            /// channel at a time and reads it to route the Up and Down keys.
            /// </summary>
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

            public bool IsDC
            {
                get
                {
                    return isDC;
                }

                // Stores the flag only. ButtonACDC_Click and Reset change the AC/DC caption; this
                // setter does not.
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

                // Stores the flag only. ButtonInvert_Click and Reset swap the button image; this
                // setter does not.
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

                // No range check and no label update here. ButtonUpDown_Click clamps the value
                // against the current row after changing it and then sets the caption.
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

                // Writing CbSignal.SelectedIndex raises CbSignal_SelectedIndexChanged when the
                // index actually changes. That handler resets RangeIndex to 0, updates the caption
                // and raises SignalChanged. Inside the handler this setter runs again with the
                // same index, so it does not loop. The cast relies on each enum value's integer
                // equalling the combo position of the same signal type.
                set
                {
                    signalMode = value;
                    if (CbSignal != null) CbSignal.SelectedIndex = (int)value;
                }
            }

            /// <summary>
            /// Creates and lays out one channel's controls. Property setters run here before the
            /// fields they touch exist, which is why IsActive and SignalMode guard against null
            /// controls. CbSignal gets its starting index before its handler is attached, so
            /// building a panel raises no events.
            /// </summary>
            public ChannelPanel(int index)
            {
                // Ini
                {
                    IsActive = true;
                    IsKeyFocused = false;
                    IsDC = false;
                    IsInverted = false;

                    RangeIndex = 0;
                    // CbSignal is still null at this point, so this only sets the field.
                    SignalMode = SignalMode.Voltage1;

                    BoundActivePath = new GraphicsPath();
                    BoundInactivePath = new GraphicsPath();

                    ButtonDown = new Button();
                    ButtonUp = new Button();
                    ButtonACDC = new Button();
                    ButtonInvert = new Button();
                    LabelValue = new Label();
                    CbSignal = new ComboBox();

                    // Bitmap(Type, string) looks the name up as an embedded resource qualified by
                    // this type's namespace. The images must therefore be embedded as
                    // IXVOTIX.Pictures.*.png.
                    BmpNoninv = new Bitmap(new Bitmap(GetType(), "Pictures.Noninv.png"));
                    BmpInv = new Bitmap(new Bitmap(GetType(), "Pictures.Inv.png"));

                    // One ToolTip shared by both toggle buttons. Their text is set on mouse enter
                    // and cleared on mouse leave.
                    ToolTip toolTip = new ToolTip();

                    // Rows hold 8, 8, 8, 5, 4, 4 and 5 captions. Because the lengths differ, the
                    // last valid RangeIndex depends on the current SignalMode, and
                    // ButtonUpDown_Click clamps against the current row's length.
                    LabelValueStrings = new String[][] {
                        new String[] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V" },
                        new String[] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" },
                        new String[] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" },
                        new String[] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" },
                        new String[] { "±100 A", "±50 A", "±20 A", "±10 A" },
                        new String[] { "±1 kA", "±500 A", "±200 A", "±100 A" },
                        new String[] { "±100 kV", "±50 kV", "±20 kV", "±10 kV", "±5 kV" },
                    };

                    // Title
                    ChannelIndex = index;
                    // Indices other than 0 to 3 get the same title as channel A.
                    switch (ChannelIndex)
                    {
                        case 0: Title = "A"; break;
                        case 1: Title = "B"; break;
                        case 2: Title = "C"; break;
                        case 3: Title = "D"; break;
                        default: Title = "A"; break;
                    }

                    // Bound
                    BoundActivePath.AddLine(10, 32, 10, 85);
                    BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180.0F, -90.0F);
                    BoundActivePath.AddLine(15, 90, 293, 90);
                    BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90.0F, -90.0F);
                    BoundActivePath.AddLine(298, 85, 298, 21);
                    BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0.0F, -90.0F);
                    BoundActivePath.AddLine(293, 16, 30, 16);
                    BoundPath = BoundActivePath;

                    // Folded outline: only the top line, from the title gap to the right edge.
                    BoundInactivePath.AddLine(30, 16, 298, 16);

                    // ButtonDown
                    ButtonDown.Name = "ButtonDown";
                    ButtonDown.Image = new Bitmap(new Bitmap(GetType(), "Pictures.DownArrow.png"));
                    ButtonDown.Size = new Size(56, 25);
                    ButtonDown.Location = new Point(48, 28);
                    ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

                    // ButtonUp
                    ButtonUp.Name = "ButtonUp";
                    ButtonUp.Image = new Bitmap(new Bitmap(GetType(), "Pictures.UpArrow.png"));
                    // Up starts disabled because RangeIndex starts at column 0, where no wider
                    // range exists.
                    ButtonUp.Enabled = false;
                    ButtonUp.Size = new Size(56, 25);
                    ButtonUp.Location = new Point(187, 28);
                    ButtonUp.Click += new EventHandler(ButtonUpDown_Click);

                    // LabelValue
                    LabelValue.Text = LabelValueStrings[0][0];
                    LabelValue.BackColor = SystemColors.Window;
                    LabelValue.BorderStyle = BorderStyle.FixedSingle;
                    LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                    LabelValue.AutoSize = false;
                    LabelValue.Size = new Size(71, 23);
                    LabelValue.Location = new Point(110, 29);

                    // ButtonACDC
                    ButtonACDC.Text = "AC";
                    ButtonACDC.Size = new Size(36, 25);
                    ButtonACDC.Location = new Point(254, 28);
                    ButtonACDC.Font = new Font("MS Sans Serif", 9.0f, FontStyle.Bold);
                    ButtonACDC.Click += new EventHandler(ButtonACDC_Click);
                    ButtonACDC.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText); });
                    ButtonACDC.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonACDC, null); });

                    // ButtonInvert
                    ButtonInvert.Image = BmpNoninv;
                    ButtonInvert.Size = new Size(36, 25);
                    ButtonInvert.Location = new Point(254, 58);
                    ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
                    ButtonInvert.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText); });
                    ButtonInvert.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonInvert, null); });
                }

                // CbSignal
                CbSignal.Items.AddRange(AppStrings.ChannelPanelSparkscopeCbSignalItemsText);
                CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                // Set before the handler is attached below, so it raises no SignalChanged during
                // construction.
                CbSignal.SelectedIndex = 0;
                CbSignal.Size = new Size(220, 23);
                CbSignal.Location = new Point(22, 58);
                CbSignal.SelectedIndexChanged += new EventHandler(CbSignal_SelectedIndexChanged);

                // Own
                Size = new Size(302, 94);
                TitleLocation = new PointF(0, 0);
                // Double buffering matters here because OnMouseMove invalidates the title area on
                // every mouse move.
                DoubleBuffered = true;

                Controls.Add(ButtonDown);
                Controls.Add(LabelValue);
                Controls.Add(ButtonUp);
                Controls.Add(ButtonACDC);
                Controls.Add(CbSignal);
                Controls.Add(ButtonInvert);
            }

            /// <summary>
            /// Returns the panel to its construction state. Setting SignalMode writes
            /// CbSignal.SelectedIndex. If another signal was selected, the combo handler runs and
            /// raises SignalChanged. The flag and caption writes after it raise no events.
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

                // Clears the one-pixel hover offset in case the pointer was over the title.
                TitleLocation = new PointF(0, 0);
            }

            /// <summary>
            /// Lets the outer key handler press the range buttons, so the keys run the same
            /// ButtonUpDown_Click path as a mouse click.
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
            /// Draws the title letter at TitleLocation and the current outline with a 3-pixel pen.
            /// Colours are read from AppMainForm on each paint, so calling Refresh is enough to
            /// show changed colours.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;

                // DrawTitle
                Color color;
                // Same index rule as the title letter: an unknown index draws in channel A's
                // colour.
                switch (ChannelIndex)
                {
                    case 0: color = AppMainForm.ColorA; break;
                    case 1: color = AppMainForm.ColorB; break;
                    case 2: color = AppMainForm.ColorC; break;
                    case 3: color = AppMainForm.ColorD; break;
                    default: color = AppMainForm.ColorA; break;
                }
                g.DrawString(Title, new Font("Arial Black", 18.0f, FontStyle.Bold), new SolidBrush(color), TitleLocation);

                // DrawBound
                g.DrawPath(new Pen(color, 3.0f), BoundPath);
            }

            /// <summary>
            /// The box from (2,6) to (26,30) acts as the title button: while the pointer is inside
            /// it, the letter is drawn one pixel down and right. Only a 26-by-26 rectangle at (2,6)
            /// is invalidated, so each move repaints just the title area, whether or not the offset
            /// changed.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (e.X >= 2 && e.X <= 26 &&
                    e.Y >= 6 && e.Y <= 30)
                {
                    TitleLocation = new PointF(1, 1);
                }
                else
                {
                    TitleLocation = new PointF(0, 0);
                }
                Rectangle rect = new Rectangle(2, 6, 26, 26);
                Invalidate(rect);
            }

            /// <summary>
            /// A click inside the same title box used by OnMouseMove folds or opens the channel and
            /// then raises ActiveChanged with the new state. Clicks elsewhere on the panel are
            /// ignored here.
            /// </summary>
            protected override void OnMouseClick(MouseEventArgs e)
            {
                // TitleClick
                if (e.X >= 2 && e.X <= 26 &&
                    e.Y >= 6 && e.Y <= 30)
                {
                    IsActive = !IsActive;
                    OnActiveChanged(new ActiveChangedEventArgs(IsActive));
                }
            }

            /// <summary>
            /// The null check skips the call when nothing is subscribed. Every On... raise helper
            /// in this document follows the same pattern.
            /// </summary>
            private void OnActiveChanged(ActiveChangedEventArgs e)
            {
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

            /// <summary>
            /// Flips the coupling, writes DC or AC on the button, then raises CouplingChanged. The
            /// sender check does nothing if the sender is not a Button.
            /// </summary>
            private void ButtonACDC_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    IsDC = !IsDC;
                    button.Text = IsDC ? "DC" : "AC";

                    OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
                }
            }

            /// <summary>
            /// Flips inversion, shows the matching image, then raises InvertChanged with the new
            /// flag.
            /// </summary>
            private void ButtonInvert_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    IsInverted = !IsInverted;
                    button.Image = IsInverted ? BmpInv : BmpNoninv;

                    OnInvertChanged(new InvertChangedEventArgs(IsInverted));
                }
            }

            /// <summary>
            /// Handles both range buttons. Down moves one column right in the current row, toward
            /// narrower spans; Up moves one column left. For example, in a four-caption row such as
            /// ±100 A to ±10 A, three Down presses from 0 reach 3, and a fourth computes 4, which
            /// is clamped back to 3, and ButtonDown is disabled. The enabled states follow the
            /// clamped index. SignalChanged is raised on every call, even when clamping left the
            /// index unchanged.
            /// </summary>
            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    // Branch
                    switch (button.Name)
                    {
                        case "ButtonDown": RangeIndex++; break;
                        case "ButtonUp": RangeIndex--; break;
                    }

                    // Saturation
                    if (RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1) RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
                    if (RangeIndex < 0) RangeIndex = 0;

                    // Control ButtonDown and ButtonUp Enabled state
                    ButtonDown.Enabled = RangeIndex == LabelValueStrings[(int)SignalMode].Length - 1 ? false : true;
                    ButtonUp.Enabled = RangeIndex == 0 ? false : true;

                    // Change LabelValue String
                    LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];

                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }

            /// <summary>
            /// Choosing a signal type restarts at the widest range: RangeIndex 0, the row's first
            /// caption, Down enabled and Up disabled. The caption is looked up by combo position
            /// before SignalMode is updated. The switch then maps positions 0 to 6 to the enum, and
            /// any other position counts as Voltage1. The SignalMode setter writes the same index
            /// back to the combo, which raises no second change.
            /// </summary>
            private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox cbSignal = sender as ComboBox;
                if (cbSignal != null)
                {
                    RangeIndex = 0;
                    LabelValue.Text = LabelValueStrings[cbSignal.SelectedIndex][RangeIndex];
                    ButtonDown.Enabled = true;
                    ButtonUp.Enabled = false;

                    switch (cbSignal.SelectedIndex)
                    {
                        case 0: SignalMode = SignalMode.Voltage1; break;
                        case 1: SignalMode = SignalMode.Voltage10; break;
                        case 2: SignalMode = SignalMode.Voltage20; break;
                        case 3: SignalMode = SignalMode.Current20; break;
                        case 4: SignalMode = SignalMode.Current60; break;
                        case 5: SignalMode = SignalMode.Current600; break;
                        case 6: SignalMode = SignalMode.Voltage10000; break;
                        default: SignalMode = SignalMode.Voltage1; break;
                    }

                    OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
                }
            }
        }

        /// <summary>
        /// Time-base selector. Left and right buttons step through eleven captions from 1 ms to 2
        /// s, shown in a label between them, and each step raises TimeChanged with the new index.
        /// </summary>
        private class TimePanel : Panel
        {
            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

            public event TimeChangedEventHandler TimeChanged;

            public class TimeChangedEventArgs : EventArgs
            {
                public readonly int TimeIndex;

                public TimeChangedEventArgs(int timeIndex)
                {
                    TimeIndex = timeIndex;
                }
            }

            /// <summary>
            /// Index into LabelValueStrings, 0 to 10. 3 (10 ms) is the start and reset value.
            /// </summary>
            private int Index;

            private Button ButtonLeft;
            private Button ButtonRight;
            private Label LabelValue;

            private String[] LabelValueStrings;

            /// <summary>
            /// Builds the group box layout. No event is raised during construction.
            /// </summary>
            public TimePanel()
            {
                // Ini
                {
                    ButtonLeft = new Button();
                    ButtonRight = new Button();
                    LabelValue = new Label();

                    Index = 3;

                    // Eleven entries, so valid indices are 0 to 10. The clamp and the button
                    // states in ButtonLeftRight_Click read the array length rather than a fixed
                    // bound.
                    LabelValueStrings = new String[] { "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms", "100 ms", "200 ms", "500 ms", "1 s", "2 s" };
                }

                // GroupBox
                GroupBox groupBox = new GroupBox();
                groupBox.Text = AppStrings.TimePanelTitleText;
                groupBox.Size = new Size(288, 60);
                groupBox.Location = new Point(10, 0);

                // ButtonLeft
                ButtonLeft.Name = "ButtonLeft";
                ButtonLeft.Image = new Bitmap(new Bitmap(GetType(), "Pictures.LeftArrow.png"));
                ButtonLeft.Size = new Size(80, 25);
                ButtonLeft.Location = new Point(12, 26);
                ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);

                // ButtonRight
                ButtonRight.Name = "ButtonRight";
                ButtonRight.Image = new Bitmap(new Bitmap(GetType(), "Pictures.RightArrow.png"));
                ButtonRight.Size = new Size(80, 25);
                ButtonRight.Location = new Point(200, 26);
                ButtonRight.Click += new EventHandler(ButtonLeftRight_Click);

                // LabelValue;
                LabelValue.Text = LabelValueStrings[Index];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size(96, 23);
                LabelValue.Location = new Point(98, 27);

                // Own
                Size = new Size(302, groupBox.Bottom);

                // Controls.Add
                groupBox.Controls.Add(ButtonLeft);
                groupBox.Controls.Add(ButtonRight);
                groupBox.Controls.Add(LabelValue);
                Controls.Add(groupBox);
            }

            /// <summary>
            /// Both buttons are enabled because index 3 is neither end of the list. This method
            /// raises no TimeChanged and does not change the outer panel's TimeIndex.
            /// </summary>
            public void Reset()
            {
                ButtonLeft.Enabled = true;
                ButtonRight.Enabled = true;

                Index = 3;
                LabelValue.Text = LabelValueStrings[Index];
            }

            /// <summary>
            /// The outer key handler calls these for the Left and Right keys, reusing the click
            /// path.
            /// </summary>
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
            /// Left lowers the index and right raises it; the result is then clamped to 0..10. For
            /// example, from 9 (1 s), Right gives 10 (2 s) and disables ButtonRight; another call
            /// would compute 11 and clamp it to 10. The label and both enabled states follow the
            /// clamped index, and TimeChanged is raised on every call.
            /// </summary>
            private void ButtonLeftRight_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if (button != null)
                {
                    // Branch
                    switch (button.Name)
                    {
                        case "ButtonLeft": Index--; break;
                        case "ButtonRight": Index++; break;
                    }

                    // Saturation
                    if (Index < 0) Index = 0;
                    if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;

                    // Change LabelValue String
                    LabelValue.Text = LabelValueStrings[Index];

                    // Control ButtonLeft and ButtonRight Enabled state
                    ButtonLeft.Enabled = Index == 0 ? false : true;
                    ButtonRight.Enabled = Index == LabelValueStrings.Length - 1 ? false : true;

                    OnTimeChanged(new TimeChangedEventArgs(Index));
                }
            }
        }

        /// <summary>
        /// Trigger setup: a mode combo box, a source combo box, a front/back radio pair per
        /// channel, and holdoff and wait track bars. Each change updates one field and then raises
        /// SynchroChanged with all eight values, so a subscriber always receives the whole trigger
        /// state, not just the part that changed.
        /// </summary>
        private class SynchroPanel : Panel
        {
            public delegate void SynchroChangedEventHandler(object sender, SynchroChangedEventArgs e);

            public event SynchroChangedEventHandler SynchroChanged;

            /// <summary>
            /// A snapshot of the whole trigger state; its fields are read-only once built.
            /// </summary>
            public class SynchroChangedEventArgs : EventArgs
            {
                public readonly SynchroMode Mode;
                public readonly SynchroChannel Channel;
                public readonly bool IsFrontA;
                public readonly bool IsFrontB;
                public readonly bool IsFrontC;
                public readonly bool IsFrontD;
                public readonly double Holdoff;
                public readonly double Wait;

                public SynchroChangedEventArgs(SynchroMode mode,
                                               SynchroChannel channel,
                                               bool isFrontA,
                                               bool isFrontB,
                                               bool isFrontC,
                                               bool isFrontD,
                                               double holdoff,
                                               double wait)
                {
                    Mode = mode;
                    Channel = channel;
                    IsFrontA = isFrontA;
                    IsFrontB = isFrontB;
                    IsFrontC = isFrontC;
                    IsFrontD = isFrontD;
                    Holdoff = holdoff;
                    Wait = wait;
                }
            }

            /// <summary>
            /// The current trigger state, copied into every SynchroChangedEventArgs. IsFrontX is
            /// true when the front button of that channel's pair is checked.
            /// </summary>
            private SynchroMode Mode;
            private SynchroChannel Channel;
            private bool IsFrontA;
            private bool IsFrontB;
            private bool IsFrontC;
            private bool IsFrontD;
            private double Holdoff;
            private double Wait;

            private ComboBox CbSyncMode;
            private ComboBox CbSyncChannel;
            private RadioButton RbFrontA;
            private RadioButton RbFrontB;
            private RadioButton RbFrontC;
            private RadioButton RbFrontD;
            private RadioButton RbBackA;
            private RadioButton RbBackB;
            private RadioButton RbBackC;
            private RadioButton RbBackD;
            private TransparentTrackBar TrbHoldoff;
            private TransparentTrackBar TrbWait;

            /// <summary>
            /// Each control gets its starting value before its change handler is attached, so
            /// construction raises no SynchroChanged.
            /// </summary>
            public SynchroPanel()
            {
                // Ini
                {
                    Mode = SynchroMode.Auto;
                    Channel = SynchroChannel.A;
                    IsFrontA = true;
                    IsFrontB = true;
                    IsFrontC = true;
                    IsFrontD = true;
                    Holdoff = 0;
                    Wait = 0;
                }

                // GroupBox
                GroupBox groupBox = new GroupBox();
                groupBox.Text = AppStrings.SynchroPanelTitleText;
                groupBox.Size = new Size(288, 158);
                groupBox.Location = new Point(10, 0);

                // CbSyncMode
                CbSyncMode = new ComboBox();
                CbSyncMode.Items.AddRange(AppStrings.SynchroPanelCbSyncModeText);
                CbSyncMode.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSyncMode.SelectedIndex = 0;
                CbSyncMode.Size = new Size(94, 24);
                CbSyncMode.Location = new Point(12, 26);
                CbSyncMode.SelectedIndexChanged += new EventHandler(CbSyncMode_SelectedIndexChanged);

                // CbSyncChannel
                CbSyncChannel = new ComboBox();
                // The items are the fixed letters A to D, so positions 0 to 3 map directly to
                // SynchroChannel A to D in CbSyncChannel_SelectedIndexChanged.
                CbSyncChannel.Items.AddRange(new String[] { "A", "B", "C", "D" });
                CbSyncChannel.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSyncChannel.SelectedIndex = 0;
                CbSyncChannel.Size = new Size(94, 24);
                CbSyncChannel.Location = new Point(12, CbSyncMode.Bottom + 10);
                CbSyncChannel.SelectedIndexChanged += new EventHandler(CbSyncChannel_SelectedIndexChanged);

                // One ToolTip instance is shared by all eight radio buttons.
                ToolTip tt = new ToolTip();

                // PanelA
                Panel panelA = new Panel();
                panelA.Size = new Size(76, 25);
                panelA.Location = new Point(120, 26);
                // Paints a 6-by-19 bar in channel A's colour at x 35. The front button covers x 0
                // to 36 and the back button starts at x 40, so the bar shows through the gap
                // between them.
                panelA.Paint += delegate(object sender, PaintEventArgs e)
                {
                    Graphics g = e.Graphics;
                    g.FillRectangle(new SolidBrush(AppMainForm.ColorA), 35, 3, 6, 19);
                };

                RbFrontA = new RadioButton();
                RbFrontA.Name = "RbFrontA";
                RbFrontA.Image = new Bitmap(GetType(), "Pictures.Front.png");
                RbFrontA.Appearance = Appearance.Button;
                // Checked before the handler is attached, matching IsFrontA's starting value of
                // true.
                RbFrontA.Checked = true;
                RbFrontA.Size = new Size(36, 25);
                RbFrontA.Location = new Point(0, 0);
                RbFrontA.CheckedChanged += new EventHandler(RbFrontBackA_CheckedChanged);
                RbFrontA.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontA, AppStrings.SynchroPanelFrontTtText); });
                RbFrontA.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontA, null); });

                RbBackA = new RadioButton();
                RbBackA.Name = "RbBackA";
                RbBackA.Image = new Bitmap(GetType(), "Pictures.Back.png");
                RbBackA.Appearance = Appearance.Button;
                RbBackA.Size = new Size(36, 25);
                // Placed 4 pixels right of the front button, which leaves the gap the colour bar
                // shows through.
                RbBackA.Location = new Point(RbFrontA.Right + 4, 0);
                RbBackA.CheckedChanged += new EventHandler(RbFrontBackA_CheckedChanged);
                RbBackA.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbBackA, AppStrings.SynchroPanelBackTtText); });
                RbBackA.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbBackA, null); });

                panelA.Controls.Add(RbFrontA);
                panelA.Controls.Add(RbBackA);

                // PanelB
                Panel panelB = new Panel();
                panelB.Size = new Size(76, 25);
                panelB.Location = new Point(204, 26);
                panelB.Paint += delegate(object sender, PaintEventArgs e)
                {
                    Graphics g = e.Graphics;
                    g.FillRectangle(new SolidBrush(AppMainForm.ColorB), 35, 3, 6, 19);
                };

                RbFrontB = new RadioButton();
                RbFrontB.Name = "RbFrontB";
                RbFrontB.Image = new Bitmap(GetType(), "Pictures.Front.png");
                RbFrontB.Appearance = Appearance.Button;
                RbFrontB.Checked = true;
                RbFrontB.Size = new Size(36, 25);
                RbFrontB.Location = new Point(0, 0);
                RbFrontB.CheckedChanged += new EventHandler(RbFrontBackB_CheckedChanged);
                RbFrontB.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontB, AppStrings.SynchroPanelFrontTtText); });
                RbFrontB.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontB, null); });

                RbBackB = new RadioButton();
                RbBackB.Name = "RbBackB";
                RbBackB.Image = new Bitmap(GetType(), "Pictures.Back.png");
                RbBackB.Appearance = Appearance.Button;
                RbBackB.Size = new Size(36, 25);
                RbBackB.Location = new Point(RbFrontB.Right + 4, 0);
                RbBackB.CheckedChanged += new EventHandler(RbFrontBackB_CheckedChanged);
                RbBackB.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbBackB, AppStrings.SynchroPanelBackTtText); });
                RbBackB.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbBackB, null); });

                panelB.Controls.Add(RbFrontB);
                panelB.Controls.Add(RbBackB);

                // PanelC
                Panel panelC = new Panel();
                panelC.Size = new Size(76, 25);
                // C sits 6 pixels under A, and D sits under B, forming a 2-by-2 grid of channel
                // pairs.
                panelC.Location = new Point(120, panelA.Bottom + 6);
                panelC.Paint += delegate(object sender, PaintEventArgs e)
                {
                    Graphics g = e.Graphics;
                    g.FillRectangle(new SolidBrush(AppMainForm.ColorC), 35, 3, 6, 19);
                };

                RbFrontC = new RadioButton();
                RbFrontC.Name = "RbFrontC";
                RbFrontC.Image = new Bitmap(GetType(), "Pictures.Front.png");
                RbFrontC.Appearance = Appearance.Button;
                RbFrontC.Checked = true;
                RbFrontC.Size = new Size(36, 25);
                RbFrontC.Location = new Point(0, 0);
                RbFrontC.CheckedChanged += new EventHandler(RbFrontBackC_CheckedChanged);
                RbFrontC.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontC, AppStrings.SynchroPanelFrontTtText); });
                RbFrontC.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontC, null); });

                RbBackC = new RadioButton();
                RbBackC.Name = "RbBackC";
                RbBackC.Image = new Bitmap(GetType(), "Pictures.Back.png");
                RbBackC.Appearance = Appearance.Button;
                RbBackC.Size = new Size(36, 25);
                RbBackC.Location = new Point(RbFrontC.Right + 4, 0);
                RbBackC.CheckedChanged += new EventHandler(RbFrontBackC_CheckedChanged);
                RbBackC.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbBackC, AppStrings.SynchroPanelBackTtText); });
                RbBackC.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbBackC, null); });

                panelC.Controls.Add(RbFrontC);
                panelC.Controls.Add(RbBackC);

                // PanelD
                Panel panelD = new Panel();
                panelD.Size = new Size(76, 25);
                panelD.Location = new Point(204, panelB.Bottom + 6);
                panelD.Paint += delegate(object sender, PaintEventArgs e)
                {
                    Graphics g = e.Graphics;
                    g.FillRectangle(new SolidBrush(AppMainForm.ColorD), 35, 3, 6, 19);
                };

                RbFrontD = new RadioButton();
                RbFrontD.Name = "RbFrontD";
                RbFrontD.Image = new Bitmap(GetType(), "Pictures.Front.png");
                RbFrontD.Appearance = Appearance.Button;
                RbFrontD.Checked = true;
                RbFrontD.Size = new Size(36, 25);
                RbFrontD.Location = new Point(0, 0);
                RbFrontD.CheckedChanged += new EventHandler(RbFrontBackD_CheckedChanged);
                RbFrontD.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontD, AppStrings.SynchroPanelFrontTtText); });
                RbFrontD.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbFrontD, null); });

                RbBackD = new RadioButton();
                RbBackD.Name = "RbBackD";
                RbBackD.Image = new Bitmap(GetType(), "Pictures.Back.png");
                RbBackD.Appearance = Appearance.Button;
                RbBackD.Size = new Size(36, 25);
                RbBackD.Location = new Point(RbFrontD.Right + 4, 0);
                RbBackD.CheckedChanged += new EventHandler(RbFrontBackD_CheckedChanged);
                RbBackD.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(RbBackD, AppStrings.SynchroPanelBackTtText); });
                RbBackD.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(RbBackD, null); });

                panelD.Controls.Add(RbFrontD);
                panelD.Controls.Add(RbBackD);

                // LabelHoldoff
                Label labelHoldoff = new Label();
                labelHoldoff.Text = AppStrings.SynchroPanelHoldoffText;
                labelHoldoff.Size = new Size(110, labelHoldoff.Font.Height + 3);
                labelHoldoff.Location = new Point(16, CbSyncChannel.Bottom + 18);

                // TrbHoldoff
                TrbHoldoff = new TransparentTrackBar();
                TrbHoldoff.Value = 0;
                TrbHoldoff.Size = new Size(125, 29);
                // Sits 6 pixels higher than the label's top (Bottom + 12 against Bottom + 18) in
                // the same row.
                TrbHoldoff.Location = new Point(160, CbSyncChannel.Bottom + 12);
                TrbHoldoff.TickCount = 5;
                TrbHoldoff.StickValue = 0;
                TrbHoldoff.ValueChanged += new EventHandler(TrbHoldoff_ValueChanged);

                // LabelWait
                Label labelWait = new Label();
                labelWait.Text = AppStrings.SynchroPanelWaitText;
                labelWait.AutoSize = true;
                labelWait.Location = new Point(16, labelHoldoff.Bottom + 14);

                // TrbWait
                TrbWait = new TransparentTrackBar();
                TrbWait.Value = 0;
                TrbWait.Size = new Size(125, 29);
                TrbWait.Location = new Point(160, labelHoldoff.Bottom + 8);
                TrbWait.TickCount = 5;
                TrbWait.StickValue = 0;
                TrbWait.ValueChanged += new EventHandler(TrbWait_ValueChanged);

                // Own
                Size = new Size(302, groupBox.Bottom);

                // Controls.Add
                groupBox.Controls.Add(CbSyncMode);
                groupBox.Controls.Add(CbSyncChannel);
                groupBox.Controls.Add(panelA);
                groupBox.Controls.Add(panelB);
                groupBox.Controls.Add(panelC);
                groupBox.Controls.Add(panelD);
                groupBox.Controls.Add(labelHoldoff);
                groupBox.Controls.Add(TrbHoldoff);
                groupBox.Controls.Add(labelWait);
                groupBox.Controls.Add(TrbWait);
                Controls.Add(groupBox);
            }

            /// <summary>
            /// Fields are reset first, then the controls. A control write that actually changes the
            /// value fires its handler, and the handler raises SynchroChanged built from fields
            /// that are already back at their defaults. For a radio pair, checking front unchecks
            /// back; the handler ignores the uncheck. Writes that leave a control unchanged raise
            /// nothing.
            /// </summary>
            public void Reset()
            {
                Mode = SynchroMode.Auto;
                Channel = SynchroChannel.A;
                IsFrontA = true;
                IsFrontB = true;
                IsFrontC = true;
                IsFrontD = true;
                Holdoff = 0;
                Wait = 0;

                CbSyncMode.SelectedIndex = 0;
                CbSyncChannel.SelectedIndex = 0;
                RbFrontA.Checked = true;
                RbFrontB.Checked = true;
                RbFrontC.Checked = true;
                RbFrontD.Checked = true;
                TrbHoldoff.Value = 0;
                TrbWait.Value = 0;
            }

            private void OnSynchroChanged(SynchroChangedEventArgs e)
            {
                if (SynchroChanged != null)
                {
                    SynchroChanged(this, e);
                }
            }

            /// <summary>
            /// Positions 0 to 2 map to Auto, Free and Single; any other position falls back to
            /// Auto.
            /// </summary>
            private void CbSyncMode_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox comboBox = sender as ComboBox;
                if (comboBox != null)
                {
                    switch (comboBox.SelectedIndex)
                    {
                        case 0: Mode = SynchroMode.Auto; break;
                        case 1: Mode = SynchroMode.Free; break;
                        case 2: Mode = SynchroMode.Single; break;
                        default: Mode = SynchroMode.Auto; break;
                    }

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }

            /// <summary>
            /// Positions 0 to 3 select channels A to D; any other position falls back to A.
            /// </summary>
            private void CbSyncChannel_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox comboBox = sender as ComboBox;
                if (comboBox != null)
                {
                    switch (comboBox.SelectedIndex)
                    {
                        case 0: Channel = SynchroChannel.A; break;
                        case 1: Channel = SynchroChannel.B; break;
                        case 2: Channel = SynchroChannel.C; break;
                        case 3: Channel = SynchroChannel.D; break;
                        default: Channel = SynchroChannel.A; break;
                    }

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }

            /// <summary>
            /// Both buttons of the pair call this. CheckedChanged fires for the button turning off
            /// and for the button turning on, and the Checked test lets only the second one raise
            /// SynchroChanged, giving one event per switch. For example, pressing back on channel A
            /// unchecks RbFrontA (ignored) and checks RbBackA, so IsFrontA becomes false and one
            /// event is sent.
            /// </summary>
            private void RbFrontBackA_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton button = sender as RadioButton;
                if (button != null && button.Checked)
                {
                    switch (button.Name)
                    {
                        case "RbFrontA": IsFrontA = true; break;
                        case "RbBackA": IsFrontA = false; break;
                        default: IsFrontA = true; break;
                    }

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }

            /// <summary>
            /// Same pattern as channel A, for the B pair; an unrecognised name counts as front.
            /// </summary>
            private void RbFrontBackB_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton button = sender as RadioButton;
                if (button != null && button.Checked)
                {

                    switch (button.Name)
                    {
                        case "RbFrontB": IsFrontB = true; break;
                        case "RbBackB": IsFrontB = false; break;
                        default: IsFrontB = true; break;
                    }

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }

            /// <summary>
            /// Same pattern for the C pair.
            /// </summary>
            private void RbFrontBackC_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton button = sender as RadioButton;
                if (button != null && button.Checked)
                {
                    switch (button.Name)
                    {
                        case "RbFrontC": IsFrontC = true; break;
                        case "RbBackC": IsFrontC = false; break;
                        default: IsFrontC = true; break;
                    }

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }

            /// <summary>
            /// Same pattern for the D pair.
            /// </summary>
            private void RbFrontBackD_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton button = sender as RadioButton;
                if (button != null && button.Checked)
                {
                    switch (button.Name)
                    {
                        case "RbFrontD": IsFrontD = true; break;
                        case "RbBackD": IsFrontD = false; break;
                        default: IsFrontD = true; break;
                    }

                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }

            /// <summary>
            /// Copies the track bar value into the double field and raises the full trigger state.
            /// </summary>
            private void TrbHoldoff_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trb = sender as TransparentTrackBar;
                if (trb != null)
                {
                    Holdoff = trb.Value;
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }

            /// <summary>
            /// Same as the holdoff handler, for the wait track bar.
            /// </summary>
            private void TrbWait_ValueChanged(object sender, EventArgs e)
            {
                TransparentTrackBar trb = sender as TransparentTrackBar;
                if (trb != null)
                {
                    Wait = trb.Value;
                    OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
                }
            }
        }

        /// <summary>
        /// True exactly while this panel has a parent; EventManager_MainFormKeyCommand returns at
        /// once when it is false.
        /// </summary>
        private bool IsEventHandlersEnabled;

        /// <summary>
        /// Copies of the trigger and time state received from SynchroPan and TimePan, kept so
        /// PanelControlSparkscope_ParentChanged can replay them. Channel state is not copied; it is
        /// read straight from the channel panels. The starting values equal the sub-panels' own
        /// defaults.
        /// </summary>
        private bool IsFrontA;
        private bool IsFrontB;
        private bool IsFrontC;
        private bool IsFrontD;

        private int TimeIndex;
        private double Holdoff;
        private double Wait;

        private SynchroMode SynchroMode;
        private SynchroChannel SynchroChannel;

        /// <summary>
        /// OnResize positions the six sub-panels; the title label keeps the fixed place set in the
        /// constructor.
        /// </summary>
        private Label TitleLabel;
        private ChannelPanel ChannelPanelA;
        private ChannelPanel ChannelPanelB;
        private ChannelPanel ChannelPanelC;
        private ChannelPanel ChannelPanelD;
        private TimePanel TimePan;
        private SynchroPanel SynchroPan;

        /// <summary>
        /// Unlike the sub-panel events, these carry all four channels' values at once, or the
        /// complete time or trigger state.
        /// </summary>
        public event ActiveChangedEventHandler ActiveChanged;
        public event CouplingChangedEventHandler CouplingChanged;
        public event InvertChangedEventHandler InvertChanged;
        public event SignalChangedEventHandler SignalChanged;
        public event TimeChangedEventHandler TimeChanged;
        public event SynchroChangedEventHandler SynchroChanged;

        /// <summary>
        /// Creates the sub-panels, presets two channels' signal types, wires every sub-panel event
        /// to a forwarding handler, and subscribes to EventManager.
        /// </summary>
        public PanelControlSparkscopeDemo()
        {
            // Ini
            {
                IsEventHandlersEnabled = false;

                IsFrontA = true;
                IsFrontB = true;
                IsFrontC = true;
                IsFrontD = true;

                TimeIndex = 3;
                Holdoff = 0;
                Wait = 0;

                SynchroMode = SynchroMode.Auto;
                SynchroChannel = SynchroChannel.A;

                TitleLabel = new Label();
                ChannelPanelA = new ChannelPanel(0);
                ChannelPanelB = new ChannelPanel(1);
                ChannelPanelC = new ChannelPanel(2);
                ChannelPanelD = new ChannelPanel(3);
                TimePan = new TimePanel();
                SynchroPan = new SynchroPanel();
            }

            // TitleLabel
            TitleLabel.Text = AppStrings.PanelControlSparkscopeTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font("MS Sans Serif", 9.0f, FontStyle.Bold);
            TitleLabel.Size = new Size(250, 22);
            TitleLabel.Location = new Point(36, 2);

            // The panels already start active. ChannelPanelA becomes the first key target. The two
            // SignalMode writes change CbSignal and so raise the panels' own SignalChanged, but
            // the outer handlers are not attached yet, so nothing reaches the public events. That
            // state is published later by the ParentChanged replay.
            ChannelPanelA.IsActive = true;
            ChannelPanelB.IsActive = true;
            ChannelPanelC.IsActive = true;
            ChannelPanelD.IsActive = true;
            ChannelPanelA.IsKeyFocused = true;
            ChannelPanelA.SignalMode = SignalMode.Voltage10;
            ChannelPanelD.SignalMode = SignalMode.Current20;

            // ChannelPanel.ActiveChanged
            ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelC.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
            ChannelPanelD.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);

            // ChannelPanel.CouplingChanged
            ChannelPanelA.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelB.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelC.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
            ChannelPanelD.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);

            // ChannelPanel.InvertChanged
            ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelC.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
            ChannelPanelD.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);

            // ChannelPanel.SignalChanged
            ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelC.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
            ChannelPanelD.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);

            // TimePanel.TimeChanged
            TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

            // SynchroPanel.SynchroChanged
            SynchroPan.SynchroChanged += new SynchroPanel.SynchroChangedEventHandler(SynchroPan_SynchroChanged);

            // Own
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            // ParentChanged turns key handling on or off and replays the state. The two
            // EventManager subscriptions deliver main-form key commands and preference changes.
            ParentChanged += new EventHandler(PanelControlSparkscope_ParentChanged);
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

            // Controls.Add
            Controls.Add(TitleLabel);
            Controls.Add(ChannelPanelA);
            Controls.Add(ChannelPanelB);
            Controls.Add(ChannelPanelC);
            Controls.Add(ChannelPanelD);
            Controls.Add(TimePan);
            Controls.Add(SynchroPan);
        }

        /// <summary>
        /// Paints only the header rule; the sub-panels draw themselves.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // LinerHeader
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            // A horizontal gradient from dark at the left to the control colour at the right. It
            // is filled as a 3-pixel strip at y 24, just under the title label, from x 4 to 5
            // pixels short of the right edge.
            LinearGradientBrush brushHeaderGradient = new LinearGradientBrush(new Point(4, 0),
                                                                              new Point(ClientSize.Width - 4, 0),
                                                                              SystemColors.ControlDarkDark,
                                                                              SystemColors.Control);
            g.FillRectangle(brushHeaderGradient, 4, 24, ClientSize.Width - 9, 3);
        }

        /// <summary>
        /// Stacks the sub-panels top to bottom at x 4, using each one's current height, so folding
        /// a channel to 35 pixels pulls everything below it up. With every channel open: the title
        /// ends at 24, A spans 30 to 124, B 124 to 218, C 218 to 312, D 312 to 406, TimePan runs
        /// from 414 to 474, and SynchroPan starts at 484.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
            ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
            ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
            ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
            TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
            SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
        }

        private void OnActiveChanged(ActiveChangedEventArgs e)
        {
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

        /// <summary>
        /// Ignores the single-channel args and reads IsActive from all four panels. OnResize is
        /// then called directly: a channel's height change does not resize this panel, so no Resize
        /// event would restack the panels.
        /// </summary>
        private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
        {
            OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive,
                                                       ChannelPanelB.IsActive,
                                                       ChannelPanelC.IsActive,
                                                       ChannelPanelD.IsActive));
            OnResize(new EventArgs());
        }

        /// <summary>
        /// Same gathering for coupling: each panel's IsDC, A to D.
        /// </summary>
        private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
        {
            OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC,
                                                           ChannelPanelB.IsDC,
                                                           ChannelPanelC.IsDC,
                                                           ChannelPanelD.IsDC));
        }

        /// <summary>
        /// Same gathering for inversion: each panel's IsInverted, A to D.
        /// </summary>
        private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
        {
            OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted,
                                                       ChannelPanelB.IsInverted,
                                                       ChannelPanelC.IsInverted,
                                                       ChannelPanelD.IsInverted));
        }

        /// <summary>
        /// Sends the range index and signal mode of all four channels, not just the channel that
        /// changed.
        /// </summary>
        private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
        {
            OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex,
                                                       ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
        }

        /// <summary>
        /// Stores the index for the ParentChanged replay before forwarding it.
        /// </summary>
        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            TimeIndex = e.TimeIndex;
            OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }

        /// <summary>
        /// Copies the whole trigger state into the mirror fields, then re-raises it unchanged as
        /// the public event.
        /// </summary>
        private void SynchroPan_SynchroChanged(object sender, SynchroPanel.SynchroChangedEventArgs e)
        {
            SynchroMode = e.Mode;
            SynchroChannel = e.Channel;
            IsFrontA = e.IsFrontA;
            IsFrontB = e.IsFrontB;
            IsFrontC = e.IsFrontC;
            IsFrontD = e.IsFrontD;
            Holdoff = e.Holdoff;
            Wait = e.Wait;

            OnSynchroChanged(new SynchroChangedEventArgs(e.Mode, e.Channel, e.IsFrontA, e.IsFrontB, e.IsFrontC, e.IsFrontD, e.Holdoff, e.Wait));
        }

        /// <summary>
        /// Gaining a parent enables key commands and raises all six public events with the current
        /// state. A subscriber present at that point therefore receives the full configuration,
        /// including the construction-time changes that raised no public event. Removing the parent
        /// only disables key commands.
        /// </summary>
        private void PanelControlSparkscope_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;

                OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive,
                                                           ChannelPanelB.IsActive,
                                                           ChannelPanelC.IsActive,
                                                           ChannelPanelD.IsActive));
                OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC,
                                                               ChannelPanelB.IsDC,
                                                               ChannelPanelC.IsDC,
                                                               ChannelPanelD.IsDC));
                OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted,
                                                           ChannelPanelB.IsInverted,
                                                           ChannelPanelC.IsInverted,
                                                           ChannelPanelD.IsInverted));
                OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex,
                                                           ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
                OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
                OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode, SynchroChannel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
            }
            else
            {
                IsEventHandlersEnabled = false;
            }
        }

        /// <summary>
        /// Acts only while the panel has a parent. KeyData includes modifier bits: plain A matches
        /// only with no modifier, Ctrl+A matches Keys.A | Keys.Control exactly, and Shift+Ctrl+A
        /// matches neither. The checks are separate ifs, but any one KeyData value satisfies at
        /// most one of them.
        /// </summary>
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // A letter alone folds or opens that channel and restacks the panels, as a title click
            // does. Setting IsActive directly does not raise the panel's own ActiveChanged, so the
            // public event is raised here instead.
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

            // Ctrl plus a letter moves the Up/Down key target to that channel and clears it on the
            // others, but only if the channel is open; for a folded channel the previous target
            // stays.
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

            // Up and Down press the range buttons of the first key-focused channel in A to D
            // order; if no channel is focused, nothing happens. Up moves toward wider ranges and
            // Down toward narrower ones.
            if (e.KeyData == Keys.Up)
            {
                if (ChannelPanelA.IsKeyFocused) ChannelPanelA.ButtonUpPerformClick();
                else if (ChannelPanelB.IsKeyFocused) ChannelPanelB.ButtonUpPerformClick();
                else if (ChannelPanelC.IsKeyFocused) ChannelPanelC.ButtonUpPerformClick();
                else if (ChannelPanelD.IsKeyFocused) ChannelPanelD.ButtonUpPerformClick();
            }
            if (e.KeyData == Keys.Down)
            {
                if (ChannelPanelA.IsKeyFocused) ChannelPanelA.ButtonDownPerformClick();
                else if (ChannelPanelB.IsKeyFocused) ChannelPanelB.ButtonDownPerformClick();
                else if (ChannelPanelC.IsKeyFocused) ChannelPanelC.ButtonDownPerformClick();
                else if (ChannelPanelD.IsKeyFocused) ChannelPanelD.ButtonDownPerformClick();
            }

            // Left and Right step the time base through TimePan's buttons, so the same clamping
            // and TimeChanged path applies as for mouse clicks.
            if (e.KeyData == Keys.Left) TimePan.ButtonLeftPerformClick();
            if (e.KeyData == Keys.Right) TimePan.ButtonRightPerformClick();
        }

        /// <summary>
        /// Repaints the controls that read AppMainForm colours while drawing: the four channel
        /// strips and SynchroPan. Refresh on SynchroPan also invalidates its children, including
        /// the four sub-panels that paint the colour bars.
        /// </summary>
        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
            ChannelPanelC.Refresh();
            ChannelPanelD.Refresh();
            SynchroPan.Refresh();
        }
    }
}
