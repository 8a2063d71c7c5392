using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Represents a standard control panel of the dual-channel multimeter.
    /// </summary>
    public class PanelControlMultimeter2Ch: Panel
    {
        #region Inner classes
        /// <summary>
        /// Represents a panel for the control of a measurement channel.
        /// </summary>
        private class ChannelPanel: Panel
        {
            #region EventArgs classes
            /// <summary>
            /// Contains information about an event that specifies a channel state changing.
            /// </summary>
            public class ActiveChangedEventArgs: EventArgs
            {
                /// <summary>
                /// Contains the current state of the channel panel.
                /// </summary>
                public readonly bool IsActive;

                #region Constructor
                /// <summary>
                /// Initializes a new instance of the ActiveChangedEventArgs class.
                /// </summary>
                /// <param name="isActive">Indicates whether the panel is active.</param>
                public ActiveChangedEventArgs(bool isActive)
                {
                    this.IsActive = isActive;
                }
                #endregion
            }
            /// <summary>
            /// Contains information about an event that specifies a channel state changing.
            /// </summary>
            public class SignalChangedEventArgs: EventArgs
            {
                /// <summary>
                /// Contains the index of a current mode range.
                /// </summary>
                public readonly int Index;
                /// <summary>
                /// Contains a current signal mode.
                /// </summary>
                public readonly SignalMode Mode;

                #region Constructor
                /// <summary>
                /// Initializes a new instance of the SignalChangedEventArgs class.
                /// </summary>
                /// <param name="index">The index of a current mode range.</param>
                /// <param name="mode">A current signal mode.</param>
                public SignalChangedEventArgs(int index, SignalMode mode)
                {
                    this.Index = index;
                    this.Mode = mode;
                }
                #endregion
            }
            #endregion

            #region Events
            /// <summary>
            /// Represents the method that will handle the state changing event of a ChannelPanel object.
            /// </summary>
            /// <param name="sender">The source of the event.</param>
            /// <param name="e">A ActiveChangedEventArgs object that contains the event data.</param>
            public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);
            /// <summary>
            /// Represents the method that will handle the state changing event of a ChannelPanel object.
            /// </summary>
            /// <param name="sender">The source of the event.</param>
            /// <param name="e">A SignalChangedEventArgs object that contains the event data.</param>
            public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);
            #endregion

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the ChannelPanel class.
            /// </summary>
            /// <param name="index">An index of the channel panel (0...3).</param>
            public ChannelPanel(int index)
            {
                // Panel is 94 pixels high while the channel is shown and 35 when hidden. The child
                // controls below are placed inside the 94-pixel area.
                this.Size = new Size(302, 94);

                // Fields are set directly rather than through the properties. The IsActive setter
                // resizes, swaps paths and refreshes, and it must not run before the child
                // controls and paths exist.
                this.isActive = true;
                this.isKeyFocused = false;
                this.rangeIndex = 0;
                this.mode = SignalMode.Voltage1;
                this.TitleLocation = new PointF(0, 0);

                this.BoundActivePath = new GraphicsPath();
                this.BoundInactivePath = new GraphicsPath();
                this.ButtonDown = new Button();
                this.ButtonUp = new Button();
                this.LabelValue = new Label();
                this.CbSignal = new ComboBox();

                // One row per signal mode, ordered from the widest range at index 0 to the
                // narrowest at the end. Rows differ in length (8, 8, 8, 5, 4, 4), so an index
                // valid in one row can be past the end of another. Row order must match both the
                // combo box items and the numeric values of SignalMode, since both are used as the
                // row index.
                this.LabelValueStrings = new string[][]
                {
                    new string[] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±500 mV", "±200 mV", "±100 mV" },
                    new string[] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" },
                    new string[] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" },
                    new string[] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" },
                    new string[] { "±100 A", "±50 A", "±20 A", "±10 A" },
                    new string[] { "±1 kA", "±500 A", "±200 A", "±100 A" }
                };

                this.ChannelIndex = index;
                // Indexes outside 0..3 fall back to the title "A". OnPaint applies the same
                // fallback to the colour.
                switch ( this.ChannelIndex )
                {
                    case 0:
                        this.Title = "A";
                        break;
                    case 1:
                        this.Title = "B";
                        break;
                    case 2:
                        this.Title = "C";
                        break;
                    case 3:
                        this.Title = "D";
                        break;
                    default:
                        this.Title = "A";
                        break;
                }

                // Builds a rounded frame that starts at (10, 32) on the left edge and ends at (30,
                // 16) on the top edge. This leaves the top-left corner open for the channel letter
                // drawn at (0, 0). Each arc has a 10x10 bounding box, so the straight segments
                // stop 5 pixels short of the corners; for example, the bottom line runs from x 15
                // to 293.
                this.BoundActivePath.AddLine(10, 32, 10, 85);
                this.BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
                this.BoundActivePath.AddLine(15, 90, 293, 90);
                this.BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
                this.BoundActivePath.AddLine(298, 85, 298, 21);
                this.BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
                this.BoundActivePath.AddLine(293, 16, 30, 16);
                // BoundPath only refers to one of the two prebuilt paths. IsActive switches the
                // reference and nothing rebuilds the paths.
                this.BoundPath = this.BoundActivePath;

                // When the channel is hidden only the top line remains, from the letter gap to the
                // right edge. At y 16 it still fits within the 35-pixel collapsed height.
                this.BoundInactivePath.AddLine(30, 16, 298, 16);

                this.ButtonDown.Name = "ButtonDown";
                this.ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
                this.ButtonDown.Size = new Size(56, 25);
                this.ButtonDown.Location = new Point(91, 28);
                // Both arrow buttons share one handler that tells them apart by Name, so these
                // Name strings must match the cases in ButtonUpDown_Click.
                this.ButtonDown.Click += new EventHandler(this.ButtonUpDown_Click);

                this.ButtonUp.Name = "ButtonUp";
                this.ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
                // Index 0 is the widest range of every row, so there is nothing above it at start.
                this.ButtonUp.Enabled = false;
                this.ButtonUp.Size = new Size(56, 25);
                this.ButtonUp.Location = new Point(234, 28);
                this.ButtonUp.Click += new EventHandler(this.ButtonUpDown_Click);

                this.LabelValue.Text = this.LabelValueStrings[0][0];
                this.LabelValue.BackColor = SystemColors.Window;
                this.LabelValue.BorderStyle = BorderStyle.FixedSingle;
                this.LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                this.LabelValue.AutoSize = false;
                this.LabelValue.Size = new Size(75, 23);
                this.LabelValue.Location = new Point(153, 29);

                // Items are added and the selection is set before the SelectedIndexChanged handler
                // is attached, so building the panel raises no SignalChanged.
                this.CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
                this.CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                this.CbSignal.SelectedIndex = 0;
                this.CbSignal.Size = new Size(240, 23);
                this.CbSignal.Location = new Point(49, 58);
                this.CbSignal.SelectedIndexChanged += new EventHandler(this.CbSignal_SelectedIndexChanged);

                this.DoubleBuffered = true;

                this.Controls.Add(this.ButtonDown);
                this.Controls.Add(this.LabelValue);
                this.Controls.Add(this.ButtonUp);
                this.Controls.Add(this.CbSignal);
            }
            #endregion

            #region Events
            /// <summary>
            /// Indicates that the panel state have been change.
            /// </summary>
            public event ActiveChangedEventHandler ActiveChanged;
            /// <summary>
            /// Indicates that the panel state have been change.
            /// </summary>
            public event SignalChangedEventHandler SignalChanged;

            /// <summary>
            /// Raises the ActiveChanged event.
            /// </summary>
            /// <param name="e">A ActiveChangedEventArgs object that contains the event data.</param>
            private void OnActiveChanged(ActiveChangedEventArgs e)
            {
                // Если есть обработчики событий, то вызываем их.
                if ( this.ActiveChanged != null )
                {
                    this.ActiveChanged(this, e);
                }
            }
            /// <summary>
            /// Raises the SignalChanged event.
            /// </summary>
            /// <param name="e">A SignalChangedEventArgs object that contains the event data.</param>
            private void OnSignalChanged(SignalChangedEventArgs e)
            {
                // Если есть обработчики событий, то вызываем их.
                if ( this.SignalChanged != null )
                {
                    this.SignalChanged(this, e);
                }
            }
            #endregion

            #region Actions
            /// <summary>
            /// Sets the values of channel panel properties to default.
            /// </summary>
            public void Reset()
            {
                // Going through the property restores the 94-pixel height and shows the controls.
                // Unlike a click on the letter, this raises no ActiveChanged.
                this.IsActive = true;
                this.IsKeyFocused = false;
                this.RangeIndex = 0;
                // Needed when the combo is already at 0. Setting SelectedIndex to its current
                // value raises no SelectedIndexChanged, so the handler would not reset the mode.
                this.mode = SignalMode.Voltage1;

                this.ButtonDown.Enabled = true;
                this.ButtonUp.Enabled = false;

                this.LabelValue.Text = LabelValueStrings[0][0];

                // If the combo was on another item, its handler runs and raises SignalChanged with
                // index 0 and Voltage1.
                this.CbSignal.SelectedIndex = 0;
                this.TitleLocation = new PointF(0, 0);
            }
            /// <summary>
            /// Generates an ButtonUp.Click event.
            /// </summary>
            public void ButtonUpPerformClick()
            {
                // PerformClick raises Click only when the button can be selected. A disabled arrow
                // at the end of the range, or a hidden arrow on an inactive channel, therefore
                // does nothing here.
                this.ButtonUp.PerformClick();
            }
            /// <summary>
            /// Generates an ButtonDown.Click event.
            /// </summary>
            public void ButtonDownPerformClick()
            {
                this.ButtonDown.PerformClick();
            }
            /// <summary>
            /// Paints the channel plane.
            /// </summary>
            /// <param name="e">A PaintEventArgs object that contains the event data.</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;

                #region Set color
                Color BrushColor;
                switch ( this.ChannelIndex )
                {
                    case 0:
                        BrushColor = AppMainForm.ColorA;
                        break;
                    case 1:
                        BrushColor = AppMainForm.ColorB;
                        break;
                    case 2:
                        BrushColor = AppMainForm.ColorC;
                        break;
                    case 3:
                        BrushColor = AppMainForm.ColorD;
                        break;
                    default:
                        BrushColor = AppMainForm.ColorA;
                        break;
                }
                #endregion

                // Draw channel title.
                g.DrawString(this.Title,
                    new Font("Arial Black", 18, FontStyle.Bold),
                    new SolidBrush(BrushColor), this.TitleLocation);

                // Draw panel boundness.
                g.DrawPath(new Pen(BrushColor, 3), this.BoundPath);
            }
            /// <summary>
            /// Provides a simulation of animation a channel letter that is located on the channel panel.
            /// </summary>
            /// <param name="e">A MouseEventArgs object that contains the event data.</param>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                // Если положение курсора находится в области буквы канала
                if ( e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30 )
                {
                    // Moves the letter one pixel down and right while the cursor is over it, as a
                    // pressed look. The hit box matches the one used by OnMouseClick.
                    this.TitleLocation = new PointF(1, 1);
                }
                else
                {
                    this.TitleLocation = new PointF(0, 0);
                }

                // Обновляем только ту область, в которой находиться буква канала.
                Rectangle SelectedArea = new Rectangle(2, 6, 26, 26);
                // On every mouse move only the 26x26 box around the letter is repainted; the frame
                // and controls are left untouched.
                this.Invalidate(SelectedArea);
            }
            /// <summary>
            /// Sets the channel panel state.
            /// </summary>
            /// <param name="e">A MouseEventArgs object that contains the event data.</param>
            protected override void OnMouseClick(MouseEventArgs e)
            {
                if ( e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30 )
                {
                    // The new state is applied before the event is raised, so handlers read the
                    // updated IsActive.
                    this.IsActive = !this.IsActive;

                    this.OnActiveChanged(new ActiveChangedEventArgs(this.IsActive));
                }
            }
            #endregion

            #region Handlers
            // Вспомогательные свойства!!!
            public bool IsActive
            {
                get { return this.isActive; }
                set
                {
                    this.isActive = value;

                    // At 94 pixels the full frame and controls show. At 35 only the letter (down
                    // to y 30) and the top line at y 16 remain.
                    if ( value == true )
                    {
                        this.Height = 94;
                        this.BoundPath = this.BoundActivePath;
                    }
                    else
                    {
                        this.Height = 35;
                        this.BoundPath = this.BoundInactivePath;
                    }

                    // The null checks let the setter run before the child controls are created.
                    if ( this.ButtonDown != null )
                        this.ButtonDown.Visible = value;

                    if ( this.ButtonUp != null )
                        this.ButtonUp.Visible = value;

                    if ( this.LabelValue != null )
                        this.LabelValue.Visible = value;

                    if ( this.CbSignal != null )
                        this.CbSignal.Visible = value;

                    this.Refresh();
                }
            }
            public bool IsKeyFocused
            {
                get { return this.isKeyFocused; }
                set { this.isKeyFocused = value; }
            }
            public int RangeIndex
            {
                get { return this.rangeIndex; }
                set { this.rangeIndex = value; }
            }
            public SignalMode SignalMode
            {
                get { return this.mode; }
                set { this.mode = value; }
            }

            private bool isActive;
            private bool isKeyFocused;
            private int rangeIndex;
            private SignalMode mode;

            private int ChannelIndex;
            private GraphicsPath BoundPath;
            private GraphicsPath BoundActivePath;
            private GraphicsPath BoundInactivePath;
            private string Title;
            private PointF TitleLocation;

            private Button ButtonDown;
            private Button ButtonUp;
            private Label LabelValue;
            private ComboBox CbSignal;

            private string[][] LabelValueStrings;

            private void ButtonUpDown_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if ( button != null )
                {
                    switch ( button.Name )
                    {
                        case "ButtonDown":
                            // Down moves toward higher indexes, which are narrower ranges, and Up
                            // moves toward wider ones. For Voltage1, index 0 "±20 V" goes Down to
                            // index 1 "±10 V".
                            this.RangeIndex++;
                            break;
                        case "ButtonUp":
                            this.RangeIndex--;
                            break;
                        default:
                            break;
                    }

                    // Clamps to the last entry of the current row. For Current20, which has 5
                    // entries, that is index 4.
                    if ( this.RangeIndex > LabelValueStrings[(int)this.SignalMode].Length - 1 )
                        this.RangeIndex = LabelValueStrings[(int)this.SignalMode].Length - 1;

                    if ( this.RangeIndex < 0 )
                        this.RangeIndex = 0;

                    // Enabled states follow the clamped index: Down is off at the last entry and
                    // Up is off at index 0.
                    this.ButtonDown.Enabled = this.RangeIndex == LabelValueStrings[(int)this.SignalMode].Length - 1 ? false : true;
                    this.ButtonUp.Enabled = this.RangeIndex == 0 ? false : true;

                    this.LabelValue.Text = LabelValueStrings[(int)this.SignalMode][this.RangeIndex];

                    // Generates SignalChanged event
                    this.OnSignalChanged(new SignalChangedEventArgs(this.RangeIndex, this.SignalMode));
                }
            }
            private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox comboBox = sender as ComboBox;
                if ( comboBox != null )
                {
                    // Reset to 0 because the rows differ in length. An index such as 6 from a
                    // voltage row would be past the end of the 4-entry Current600 row.
                    this.RangeIndex = 0;
                    // The row is taken from SelectedIndex before SignalMode is updated below. The
                    // combo's item order must therefore match both the row order and the switch.
                    this.LabelValue.Text = LabelValueStrings[comboBox.SelectedIndex][this.RangeIndex];
                    this.ButtonDown.Enabled = true;
                    this.ButtonUp.Enabled = false;

                    // Any index outside 0..5 maps to Voltage1.
                    switch ( comboBox.SelectedIndex )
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

                    // Generates SignalChanged event
                    this.OnSignalChanged(new SignalChangedEventArgs(this.RangeIndex, this.SignalMode));
                }
            }
            #endregion
        }
        /// <summary>
        /// Represents a panel for the control of a measurement time.
        /// </summary>
        private class TimePanel: Panel
        {
            #region EventArgs classes
            /// <summary>
            /// Contains information about an event that specifies a measurement time changing.
            /// </summary>
            public class TimeChangedEventArgs: EventArgs
            {
                /// <summary>
                /// Contains the index of the current measurement time.
                /// </summary>
                public readonly int TimeIndex;
                #region Constructor
                /// <summary>
                /// Initializes a new instance of the TimeChangedEventArgs class.
                /// </summary>
                /// <param name="timeIndex">Time index.</param>
                public TimeChangedEventArgs(int timeIndex)
                {
                    this.TimeIndex = timeIndex;
                }
                #endregion
            }
            #endregion
            #region Events
            /// <summary>
            /// Represents the method that will handle the time changing event of a TimePanel object.
            /// </summary>
            /// <param name="sender">The source of the event.</param>
            /// <param name="e">A TimeChangedEventArgs object that contains the event data.</param>
            public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
            #endregion
            #region Constructor
            /// <summary>
            /// Initializes a new instance of the TimePanel class.
            /// </summary>
            public TimePanel()
            {
                this.Size = new Size(302, 60);

                // Starts at the middle entry "10 s", so both arrows begin enabled.
                this.Index = 1;

                this.LabelValueStrings = new string[] { "5 s", "10 s", "20 s" };

                // The arrows and the value label sit inside the group box, so their locations are
                // relative to it, not to this panel.
                GroupBox timePartGroup = new GroupBox();
                timePartGroup.Text = AppStrings.TimePanelTitleText;
                timePartGroup.Size = new Size(288, 60);
                timePartGroup.Location = new Point(10, 0);

                this.ButtonLeft = new Button();
                this.ButtonRight = new Button();
                this.LabelValue = new Label();

                timePartGroup.Controls.Add(this.ButtonLeft);
                timePartGroup.Controls.Add(this.ButtonRight);
                timePartGroup.Controls.Add(this.LabelValue);

                this.ButtonLeft.Name = "ButtonLeft";
                this.ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
                this.ButtonLeft.Size = new Size(80, 25);
                this.ButtonLeft.Location = new Point(12, 26);
                // Both arrows share one handler that tells them apart by Name.
                this.ButtonLeft.Click += new EventHandler(this.ButtonLeftRight_Click);

                this.ButtonRight.Name = "ButtonRight";
                this.ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
                this.ButtonRight.Size = new Size(80, 25);
                this.ButtonRight.Location = new Point(200, 26);
                this.ButtonRight.Click += new EventHandler(this.ButtonLeftRight_Click);

                this.LabelValue.Text = this.LabelValueStrings[this.Index];
                this.LabelValue.BackColor = SystemColors.Window;
                this.LabelValue.BorderStyle = BorderStyle.FixedSingle;
                this.LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                this.LabelValue.AutoSize = false;
                this.LabelValue.Size = new Size(96, 23);
                this.LabelValue.Location = new Point(98, 27);

                this.Controls.Add(timePartGroup);
            }
            #endregion

            #region Events
            /// <summary>
            /// Indicates that the panel state have been change.
            /// </summary>
            public event TimeChangedEventHandler TimeChanged;
            /// <summary>
            /// Raises the TimeChanged event.
            /// </summary>
            /// <param name="e">A TimeChangedEventArgs object that contains the event data.</param>
            private void OnTimeChanged(TimeChangedEventArgs e)
            {
                // Если есть обработчики событий, то вызываем их.
                if ( this.TimeChanged != null )
                {
                    this.TimeChanged(this, e);
                }
            }
            #endregion

            #region Actions
            /// <summary>
            /// Resets time panel.
            /// </summary>
            public void Reset()
            {
                // Index 1 is neither end of the three entries, so both arrows are enabled. No
                // TimeChanged is raised here.
                this.ButtonLeft.Enabled = true;
                this.ButtonRight.Enabled = true;
                this.Index = 1;
                this.LabelValue.Text = this.LabelValueStrings[this.Index];
            }
            /// <summary>
            /// Generates an ButtonLeft.Click event.
            /// </summary>
            public void ButtonLeftPerformClick()
            {
                this.ButtonLeft.PerformClick();
            }
            /// <summary>
            /// Generates an ButtonRight.Click event.
            /// </summary>
            public void ButtonRightPerformClick()
            {
                this.ButtonRight.PerformClick();
            }
            #endregion

            #region Handlers
            private int Index;
            private Button ButtonLeft;
            private Button ButtonRight;
            private Label LabelValue;
            private string[] LabelValueStrings;

            private void ButtonLeftRight_Click(object sender, EventArgs e)
            {
                Button button = sender as Button;
                if ( button != null )
                {
                    switch ( button.Name )
                    {
                        case "ButtonLeft":
                            // Left steps to a shorter time and Right to a longer one. The index is
                            // then clamped to 0..2 for the three entries.
                            this.Index--;
                            break;
                        case "ButtonRight":
                            this.Index++;
                            break;
                        default:
                            break;
                    }

                    if ( this.Index < 0 )
                        this.Index = 0;

                    if ( this.Index > LabelValueStrings.Length - 1 )
                        this.Index = LabelValueStrings.Length - 1;

                    this.LabelValue.Text = LabelValueStrings[this.Index];
                    // Left is off at "5 s" (index 0) and Right is off at "20 s" (index 2).
                    this.ButtonLeft.Enabled = this.Index == 0 ? false : true;
                    this.ButtonRight.Enabled = this.Index == LabelValueStrings.Length - 1 ? false : true;

                    // Generates the TimeChanged event
                    this.OnTimeChanged(new TimeChangedEventArgs(this.Index));
                }
            }
            #endregion
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PanelControlMultimeter2Ch class.
        /// </summary>
        public PanelControlMultimeter2Ch()
        {
            // Key commands are ignored until the panel has a parent; see
            // PanelControlMultimeter_ParentChanged.
            this.IsEventHandlersEnabled = false;
            // Mirrors the TimePanel start index of 1, so the value sent on attach matches the
            // shown label.
            this.TimeIndex = 1;

            this.TitleLabel = new Label();
            this.ChannelPanelA = new ChannelPanel(0);
            this.ChannelPanelB = new ChannelPanel(1);
            this.TimePan = new TimePanel();

            // Panel title.
            this.TitleLabel.Text = AppStrings.PanelControlMultimeterTitleText;
            this.TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
            this.TitleLabel.Size = new Size(250, 22);
            this.TitleLabel.Location = new Point(36, 2);

            // Channels controls.
            this.ChannelPanelA.IsActive = true;
            this.ChannelPanelB.IsActive = true;
            // Channel A starts with key focus, so the Up and Down keys step its range until Ctrl+B
            // moves focus.
            this.ChannelPanelA.IsKeyFocused = true;
            this.ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(this.ChannelPanel_ActiveChanged);
            this.ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(this.ChannelPanel_ActiveChanged);
            this.ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler(this.ChannelPanel_SignalChanged);
            this.ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler(this.ChannelPanel_SignalChanged);

            // Time part.
            this.TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(this.TimePan_TimeChanged);

            // Panel.
            this.Dock = DockStyle.Fill;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.DoubleBuffered = true;
            this.ParentChanged += new EventHandler(this.PanelControlMultimeter_ParentChanged);

            // MainForm events subscribing.
            EventManager.MainFormKeyCommand += new KeyEventHandler(this.EventManager_MainFormKeyCommand);
            EventManager.MainFormPreferencesChanged += new EventHandler(this.EventManager_MainFormPreferencesChanged);

            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.ChannelPanelA);
            this.Controls.Add(this.ChannelPanelB);
            this.Controls.Add(this.TimePan);
        }
        #endregion

        #region Events
        /// <summary>
        /// Indicates that the panel state have been change.
        /// </summary>
        public event ActiveChangedEventHandler ActiveChanged;
        /// <summary>
        /// Indicates that the panel state have been change.
        /// </summary>
        public event SignalChangedEventHandler SignalChanged;
        /// <summary>
        /// Indicates that the panel state have been change.
        /// </summary>
        public event TimeChangedEventHandler TimeChanged;

        /// <summary>
        /// Raises the ActiveChanged event.
        /// </summary>
        /// <param name="e">A ActiveChangedEventArgs object that contains the event data.</param>
        private void OnActiveChanged(ActiveChangedEventArgs e)
        {
            // Если есть обработчики событий, то вызываем их.
            if ( this.ActiveChanged != null )
            {
                this.ActiveChanged(this, e);
            }
        }
        /// <summary>
        /// Raises the SignalChanged event.
        /// </summary>
        /// <param name="e">A SignalChangedEventArgs object that contains the event data.</param>
        private void OnSignalChanged(SignalChangedEventArgs e)
        {
            // Если есть обработчики событий, то вызываем их.
            if ( this.SignalChanged != null )
            {
                this.SignalChanged(this, e);
            }
        }
        /// <summary>
        /// Raises the TimeChanged event.
        /// </summary>
        /// <param name="e">A TimeChangedEventArgs object that contains the event data.</param>
        private void OnTimeChanged(TimeChangedEventArgs e)
        {
            // Если есть обработчики событий, то вызываем их.
            if ( this.TimeChanged != null )
            {
                this.TimeChanged(this, e);
            }
        }
        #endregion

        #region Handlers
        // Вспомогательные свойства!!!
        private bool IsEventHandlersEnabled = false;
        private int TimeIndex = 1;

        private Label TitleLabel;
        private ChannelPanel ChannelPanelA;
        private ChannelPanel ChannelPanelB;
        private TimePanel TimePan;

        /// <summary>
        /// Paints the main panel.
        /// </summary>
        /// <param name="e">A PaintEventArgs object that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Draw title boundness.
            LinearGradientBrush BoundBrushSol = new LinearGradientBrush(
                new Point(4, 0), new Point(this.ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
            // The title label spans y 2 to 24, so this 3-pixel gradient bar runs just under it at
            // y 24, from x 4 to Width - 5.
            g.FillRectangle(BoundBrushSol, 4, 24, this.ClientSize.Width - 9, 3);
        }
        /// <summary>
        /// Arranges the channel panels and the time panel.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // A sits 6 pixels below the title, at y 30. B follows A directly, so A's current
            // height (94 or 35) decides where B and the time panel go.
            this.ChannelPanelA.Location = new Point(4, this.TitleLabel.Bottom + 6);
            this.ChannelPanelB.Location = new Point(4, this.ChannelPanelA.Bottom);
            this.TimePan.Location = new Point(4, this.ChannelPanelB.Bottom + 8);
        }
        /// <summary>
        /// The multimeter-level args carry four channels. This panel has only A and B, so the third
        /// and fourth are always reported inactive. The incoming args are not read; the current
        /// state of both channels is sent instead.
        /// </summary>
        private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
        {
            // Generates ActiveChanged event of a multimeter.
            this.OnActiveChanged(
                new ActiveChangedEventArgs(
                    this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, false, false));

            // Called directly because a channel's height changed, which does not resize this
            // panel.
            this.OnResize(new EventArgs());
        }
        /// <summary>
        /// The third and fourth channels are always sent with range 0 and Voltage1. The incoming
        /// args are not read.
        /// </summary>
        private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
        {
            // Generates SignalChanged event of a multimeter.
            this.OnSignalChanged(
                new SignalChangedEventArgs(
                    this.ChannelPanelA.RangeIndex, this.ChannelPanelB.RangeIndex,
                    0, 0, this.ChannelPanelA.SignalMode, this.ChannelPanelB.SignalMode, SignalMode.Voltage1, SignalMode.Voltage1));
        }
        private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
        {
            // Kept so the time index can be sent again when the panel is attached to a parent.
            this.TimeIndex = e.TimeIndex;

            // Generates TimeChanged event of a multimeter.
            this.OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
        }
        private void PanelControlMultimeter_ParentChanged(object sender, EventArgs e)
        {
            // Each attach to a parent sends the full current state (visibility, ranges, modes and
            // time), so the host starts in step with the panel. Detaching turns key commands off.
            if ( Parent != null )
            {
                // Generates default events of a multimeter
                this.IsEventHandlersEnabled = true;

                // Generates default events of a multimeter
                this.OnActiveChanged(
                    new ActiveChangedEventArgs(this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, false, false));

                this.OnSignalChanged(
                    new SignalChangedEventArgs(this.ChannelPanelA.RangeIndex, this.ChannelPanelB.RangeIndex,
                    0, 0, this.ChannelPanelA.SignalMode, this.ChannelPanelB.SignalMode, SignalMode.Voltage1, SignalMode.Voltage1));

                // Holds the last index reported by TimePanel, or 1 if the time has not changed
                // yet.
                this.OnTimeChanged(new TimeChangedEventArgs(this.TimeIndex));
            }
            else
            {
                this.IsEventHandlersEnabled = false;
            }
        }
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            #region Validatation
            // Если объект не отображается на форме, то прекращаем обработку события
            if ( this.IsEventHandlersEnabled == false )
            {
                return;
            }
            #endregion

            // KeyData includes modifiers, so this matches only a plain A. Ctrl+A is handled
            // separately below.
            if ( e.KeyData == Keys.A )
            {
                // Setting IsActive directly raises no ChannelPanel.ActiveChanged. The multimeter
                // event and the relayout are therefore done here, as in
                // ChannelPanel_ActiveChanged.
                this.ChannelPanelA.IsActive = !this.ChannelPanelA.IsActive;

                // Generates ActiveChanged event of a multimeter.
                this.OnActiveChanged(
                    new ActiveChangedEventArgs(
                        this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, false, false));

                this.OnResize(new EventArgs());
            }

            if ( e.KeyData == Keys.B )
            {
                this.ChannelPanelB.IsActive = !this.ChannelPanelB.IsActive;

                // Generates ActiveChanged event of a multimeter.
                this.OnActiveChanged(
                    new ActiveChangedEventArgs(
                        this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, false, false));

                this.OnResize(new EventArgs());
            }

            // Key focus moves only to a channel that is shown.
            if ( e.KeyData == (Keys.A | Keys.Control) && this.ChannelPanelA.IsActive == true )
            {
                this.ChannelPanelA.IsKeyFocused = true;
                this.ChannelPanelB.IsKeyFocused = false;
            }

            if ( e.KeyData == (Keys.B | Keys.Control) && this.ChannelPanelB.IsActive == true )
            {
                this.ChannelPanelA.IsKeyFocused = false;
                this.ChannelPanelB.IsKeyFocused = true;
            }

            if ( e.KeyData == Keys.Up )
            {
                // Channel A is checked first, and only one channel's range is stepped per key
                // press.
                if ( this.ChannelPanelA.IsKeyFocused == true )
                {
                    this.ChannelPanelA.ButtonUpPerformClick();
                }
                else if ( this.ChannelPanelB.IsKeyFocused == true )
                {
                    this.ChannelPanelB.ButtonUpPerformClick();
                }
            }

            if ( e.KeyData == Keys.Down )
            {
                if ( this.ChannelPanelA.IsKeyFocused == true )
                {
                    this.ChannelPanelA.ButtonDownPerformClick();
                }
                else if ( this.ChannelPanelB.IsKeyFocused == true )
                {
                    this.ChannelPanelB.ButtonDownPerformClick();
                }
            }

            // Left and Right always step the measuring time, whichever channel has key focus.
            if ( e.KeyData == Keys.Left )
            {
                this.TimePan.ButtonLeftPerformClick();
            }

            if ( e.KeyData == Keys.Right )
            {
                this.TimePan.ButtonRightPerformClick();
            }
        }
        private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
        {
            // Channel colours are read from AppMainForm on every paint, so repainting both
            // channels is enough to show new values.
            this.ChannelPanelA.Refresh();
            this.ChannelPanelB.Refresh();
        }
        #endregion
    }
}
