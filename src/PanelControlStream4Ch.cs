/*
 * Builds a four-channel control panel with one collapsible channel section for each of A, B, C and
 * D, plus a time-step selector below them. Each nested ChannelPanel and the TimePanel raise small
 * events carrying only their own change. The outer panel catches these and raises its own events,
 * built from the current state of all four channels. While the panel has a parent, it also turns
 * keyboard commands from EventManager into the same actions as clicking the buttons. Attaching the
 * panel to a parent replays every event once, so listeners start from the panel's initial state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Stacks the title, four channel sections and the time selector from top to bottom, and
    /// re-stacks them whenever a section collapses or expands.
    /// </summary>
    public class PanelControlStream4Ch : Panel
    {
        /// <summary>
        /// Selector that steps through a fixed list of time values with left and right arrow
        /// buttons and reports the new position as an index.
        /// </summary>
        private class TimePanel : Panel
        {
            public class TimeChangedEventArgs : EventArgs
            {
                public readonly int TimeIndex;

                public TimeChangedEventArgs( int timeIndex )
                {
                    TimeIndex = timeIndex;
                }
            }

            public delegate void TimeChangedEventHandler( object sender, TimeChangedEventArgs e );

            /// <summary>
            /// Position in LabelValueStrings, kept within 0..6 by the click handler; the label
            /// always shows the entry at this index.
            /// </summary>
            int Index;
            Button ButtonLeft;
            Button ButtonRight;
            Label LabelValue;

            public event TimeChangedEventHandler TimeChanged;

            /// <summary>
            /// The click handler clamps against this array's length, so adding or removing entries
            /// changes the reported index range but needs no other edit.
            /// </summary>
            readonly string[] LabelValueStrings =
            {
                "1 s", "2 s", "5 s", "10 s", "20 s", "50 s", "100 s"
            };

            public TimePanel()
            {
                GroupBox gb = new GroupBox();
                ButtonLeft = new Button();
                ButtonRight = new Button();
                LabelValue = new Label();

                // Starts at 1 ("2 s"), so both arrows begin enabled and neither needs to be
                // disabled here.
                Index = 1;

                gb.Text = AppStrings.TimePanelTitleText;
                gb.Size = new Size( 288, 60 );
                gb.Location = new Point( 10, 0 );
                gb.Controls.Add( ButtonLeft );
                gb.Controls.Add( ButtonRight );
                gb.Controls.Add( LabelValue );

                ButtonLeft.Name = "ButtonLeft";
                // Loads an embedded image whose resource name is resolved relative to the
                // namespace of TimePanel.
                ButtonLeft.Image = new Bitmap( new Bitmap( typeof( TimePanel ), "Pictures.LeftArrow.png" ) );
                ButtonLeft.Size = new Size( 80, 25 );
                ButtonLeft.Location = new Point( 12, 26 );
                // Both arrows share one handler, which tells them apart by the Name set just
                // above.
                ButtonLeft.Click += new EventHandler( ButtonLeftRight_Click );

                ButtonRight.Name = "ButtonRight";
                ButtonRight.Image = new Bitmap( new Bitmap( typeof( TimePanel ), "Pictures.RightArrow.png" ) );
                ButtonRight.Size = new Size( 80, 25 );
                ButtonRight.Location = new Point( 200, 26 );
                ButtonRight.Click += new EventHandler( ButtonLeftRight_Click );

                LabelValue.Text = LabelValueStrings[Index];
                LabelValue.BackColor = SystemColors.Window;
                LabelValue.BorderStyle = BorderStyle.FixedSingle;
                LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                LabelValue.AutoSize = false;
                LabelValue.Size = new Size( 96, 23 );
                LabelValue.Location = new Point( 98, 27 );

                // The panel is 302 wide and as tall as the group box's bottom edge, 0 + 60 = 60.
                this.Size = new Size( 302, gb.Bottom );
                this.Controls.Add( gb );
            }

            /// <summary>
            /// Returns to index 1 and re-enables both arrows without raising TimeChanged, so
            /// listeners are not told about the reset.
            /// </summary>
            public void Reset()
            {
                ButtonLeft.Enabled = true;
                ButtonRight.Enabled = true;

                Index = 1;

                LabelValue.Text = LabelValueStrings[Index];
            }

            /// <summary>
            /// Lets the outer panel drive the arrows from keyboard commands through the same click
            /// path, clamping and event included.
            /// </summary>
            public void ButtonLeftPerformClick()
            {
                ButtonLeft.PerformClick();
            }

            public void ButtonRightPerformClick()
            {
                ButtonRight.PerformClick();
            }

            void OnTimeChanged( TimeChangedEventArgs e )
            {
                if ( TimeChanged != null )
                {
                    TimeChanged( this, e );
                }
            }

            /// <summary>
            /// Moves Index one step, clamps it, updates the label and arrow states, then reports
            /// the new index.
            /// </summary>
            void ButtonLeftRight_Click( Object sender, EventArgs e )
            {
                Button button = sender as Button;
                if ( button != null )
                {
                    // The case strings must match the Name values given to the buttons in the
                    // constructor; any other name leaves Index unchanged but still clamps and
                    // raises the event.
                    switch ( button.Name )
                    {
                        case "ButtonLeft":
                            Index--;
                            break;
                        case "ButtonRight":
                            Index++;
                            break;
                    }

                    // Clamps to 0..Length-1 no matter how the click arrived. For example, a click
                    // at index 6 ("100 s") on the right arrow gives 7, which is pulled back to 6.
                    if ( Index < 0 )
                    {
                        Index = 0;
                    }
                    if ( Index > LabelValueStrings.Length - 1 )
                    {
                        Index = LabelValueStrings.Length - 1;
                    }

                    LabelValue.Text = LabelValueStrings[Index];

                    // Disables an arrow at its end of the list. At index 0 the left arrow is
                    // disabled; at index 6 the right arrow is disabled.
                    ButtonLeft.Enabled = Index == 0 ? false : true;
                    ButtonRight.Enabled = Index == LabelValueStrings.Length - 1 ? false : true;

                    // Raised after every accepted click, even when clamping left the index
                    // unchanged.
                    OnTimeChanged( new TimeChangedEventArgs( Index ) );
                }
            }
        }

        /// <summary>
        /// One channel section with a clickable coloured letter, a range stepper, AC/DC and invert
        /// toggles, and a signal-type list. Clicking the letter collapses the section to a single
        /// line.
        /// </summary>
        private class ChannelPanel : Panel
        {
            public class ActiveChangedEventArgs : EventArgs
            {
                public readonly bool IsActive;

                public ActiveChangedEventArgs( bool isActive )
                {
                    IsActive = isActive;
                }
            }

            public class CouplingChangedEventArgs : EventArgs
            {
                public readonly bool IsDC;

                public CouplingChangedEventArgs( bool isDC )
                {
                    IsDC = isDC;
                }
            }

            public class InvertChangedEventArgs : EventArgs
            {
                public readonly bool IsInverted;

                public InvertChangedEventArgs( bool isInverted )
                {
                    IsInverted = isInverted;
                }
            }

            /// <summary>
            /// Carries the new range position together with the signal mode whose range table that
            /// position indexes.
            /// </summary>
            public class SignalChangedEventArgs : EventArgs
            {
                public readonly int Index;
                public readonly SignalMode Mode;

                public SignalChangedEventArgs( int index, SignalMode mode )
                {
                    Index = index;
                    Mode = mode;
                }
            }

            public delegate void ActiveChangedEventHandler( object sender, ActiveChangedEventArgs e );
            public delegate void CouplingChangedEventHandler( object sender, CouplingChangedEventArgs e );
            public delegate void InvertChangedEventHandler( object sender, InvertChangedEventArgs e );
            public delegate void SignalChangedEventHandler( object sender, SignalChangedEventArgs e );

            bool isActive;
            bool isKeyFocused;
            bool isDC;
            bool isInverted;
            int ChannelIndex;
            int rangeIndex;
            SignalMode signalMode;
            /// <summary>
            /// Points at one of the two prebuilt outlines; the IsActive setter chooses which one
            /// OnPaint draws.
            /// </summary>
            GraphicsPath BoundPath;
            readonly GraphicsPath BoundActivePath;
            readonly GraphicsPath BoundInactivePath;
            string Title;
            PointF TitleLocation;
            Button ButtonDown;
            Button ButtonUp;
            Button ButtonACDC;
            Button ButtonInvert;
            Label LabelValue;
            ComboBox CbSignal;
            readonly Bitmap BmpNoninv;
            readonly Bitmap BmpInv;

            /// <summary>
            /// One row of range labels per signal type, from widest to narrowest range. Row lengths
            /// differ (8, 8, 8, 5, 4, 4), so every range clamp reads the current row's length.
            /// </summary>
            readonly string[][] LabelValueStrings =
            {
            new[] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V" },
            new[] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" },
            new[] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" },
            new[] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" },
            new[] { "±100 A", "±50 A", "±20 A", "±10 A" },
            new[] { "±1 kA", "±500 A", "±200 A", "±100 A" }
            };

            public event ActiveChangedEventHandler ActiveChanged;
            public event CouplingChangedEventHandler CouplingChanged;
            public event InvertChangedEventHandler InvertChanged;
            public event SignalChangedEventHandler SignalChanged;

            /// <summary>
            /// Expanding or collapsing the section changes its height, outline and the visibility
            /// of every child control. The outer panel must then re-run its layout, because the
            /// sections below move.
            /// </summary>
            public bool IsActive
            {
                get { return isActive; }
                set
                {
                    isActive = value;
                    // 94 fits both control rows inside the outline; 35 leaves room only for the
                    // letter and the single top line at y = 16.
                    if ( value )
                    {
                        this.Height = 94;
                        BoundPath = BoundActivePath;
                    }
                    else
                    {
                        this.Height = 35;
                        BoundPath = BoundInactivePath;
                    }

                    // The constructor sets IsActive before any child control is created, so each
                    // control is checked for null here.
                    if ( ButtonDown != null )
                    {
                        ButtonDown.Visible = value;
                    }
                    if ( ButtonUp != null )
                    {
                        ButtonUp.Visible = value;
                    }
                    if ( LabelValue != null )
                    {
                        LabelValue.Visible = value;
                    }
                    if ( ButtonACDC != null )
                    {
                        ButtonACDC.Visible = value;
                    }
                    if ( ButtonInvert != null )
                    {
                        ButtonInvert.Visible = value;
                    }
                    if ( CbSignal != null )
                    {
                        CbSignal.Visible = value;
                    }
                    // Forces an immediate repaint so the outline and letter match the new height
                    // at once.
                    this.Refresh();
                }
            }

            /// <summary>
            /// Marks the section that receives the Up and Down keyboard commands from the outer
            /// panel. Nothing in this class's OnPaint reads it.
            /// </summary>
            public bool IsKeyFocused
            {
                get { return isKeyFocused; }
                set { isKeyFocused = value; }
            }

            /// <summary>
            /// This setter, like those of IsInverted, RangeIndex and SignalMode, only stores the
            /// value. The button text, image and label are updated only by the click handlers and
            /// Reset.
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
                get{ return signalMode; }
                set { signalMode = value; }
            }

            /// <summary>
            /// The index picks the letter and the paint colour, with 0..3 mapping to A..D. Any
            /// other value falls back to A.
            /// </summary>
            public ChannelPanel( int index )
            {
                {
                    // At this point BoundActivePath is still null, so the setter sets BoundPath to
                    // null; the assignment after the outline is built replaces it.
                    IsActive = true;
                    IsKeyFocused = false;
                    IsDC = true;
                    IsInverted = false;
                    RangeIndex = 0;
                    SignalMode = SignalMode.Voltage1;
                    BoundActivePath = new  GraphicsPath();
                    BoundInactivePath = new GraphicsPath();
                    ButtonDown = new Button();
                    ButtonUp = new Button();
                    ButtonACDC = new Button();
                    ButtonInvert = new Button();
                    LabelValue = new Label();
                    CbSignal = new ComboBox();
                    BmpNoninv = new Bitmap( new Bitmap( typeof( ChannelPanel ), "Pictures.Noninv.png" ) );
                    BmpInv = new Bitmap( new Bitmap( typeof( ChannelPanel ), "Pictures.Inv.png" ) );
                    ToolTip toolTip = new ToolTip();

                    ChannelIndex = index;
                    switch ( ChannelIndex )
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
                    // Traces a rounded box from the left side at y = 32, down, along the bottom
                    // and up the right. It ends at x = 30 on the top edge, leaving the top-left
                    // corner open for the letter.
                    BoundActivePath.AddLine( 10, 32, 10, 85 );
                    BoundActivePath.AddArc( new Rectangle( 10, 80, 10, 10 ), 180, -90 );
                    BoundActivePath.AddLine( 15, 90, 293, 90 );
                    BoundActivePath.AddArc( new Rectangle( 288, 80, 10, 10 ), 90, -90 );
                    BoundActivePath.AddLine( 298, 85, 298, 21 );
                    BoundActivePath.AddArc( new Rectangle( 288, 16, 10, 10 ), 0, -90 );
                    BoundActivePath.AddLine( 293, 16, 30, 16 );

                    // Required because the earlier IsActive assignment ran before this path
                    // existed and left BoundPath null.
                    BoundPath = BoundActivePath;

                    // When collapsed, only the top edge from x = 30 to 298 is drawn beside the
                    // letter.
                    BoundInactivePath.AddLine( 30, 16, 298, 16 );

                    ButtonDown.Name = "ButtonDown";
                    ButtonDown.Image = new Bitmap( new Bitmap( typeof( ChannelPanel ), "Pictures.DownArrow.png" ) );
                    ButtonDown.Size = new Size( 56, 25 );
                    ButtonDown.Location = new Point( 48, 28 );
                    ButtonDown.Click += new EventHandler( ButtonUpDown_Click );

                    ButtonUp.Name = "ButtonUp";
                    ButtonUp.Image = new Bitmap( new Bitmap( typeof( ChannelPanel ), "Pictures.UpArrow.png" ) );
                    // RangeIndex 0 is the widest range and "up" moves toward wider ranges, so the
                    // up arrow starts disabled.
                    ButtonUp.Enabled = false;
                    ButtonUp.Size = new Size( 56, 25 );
                    ButtonUp.Location = new Point( 187, 28 );
                    ButtonUp.Click += new EventHandler( ButtonUpDown_Click );

                    LabelValue.Text = LabelValueStrings[0][0];
                    LabelValue.BackColor = SystemColors.Window;
                    LabelValue.BorderStyle = BorderStyle.FixedSingle;
                    LabelValue.TextAlign = ContentAlignment.MiddleCenter;
                    LabelValue.AutoSize = false;
                    LabelValue.Size = new Size( 71, 23 );
                    LabelValue.Location = new Point( 110, 29 );

                    ButtonACDC.Text = "DC";
                    ButtonACDC.Size = new Size( 36, 25 );
                    ButtonACDC.Location = new Point( 254, 28 );
                    ButtonACDC.Font = new Font( "MS Sans Serif", 9, FontStyle.Bold );
                    ButtonACDC.Click += new EventHandler( ButtonACDC_Click );
                    // The tooltip text is set on mouse enter and cleared on mouse leave, so it
                    // shows only while the pointer is over the button.
                    ButtonACDC.MouseEnter += ( sender, e ) => toolTip.SetToolTip( ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText );
                    ButtonACDC.MouseLeave += ( sender, e ) => toolTip.SetToolTip( ButtonACDC, null );

                    ButtonInvert.Image = BmpNoninv;
                    ButtonInvert.Size = new Size( 36, 25 );
                    ButtonInvert.Location = new Point( 254, 58 );
                    ButtonInvert.Click += new EventHandler( ButtonInvert_Click );
                    ButtonInvert.MouseEnter += ( sender, e ) => toolTip.SetToolTip( ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText );
                    ButtonInvert.MouseLeave += ( sender, e ) => toolTip.SetToolTip( ButtonInvert, null );
                }
                // SelectedIndex is set before the handler is attached, so building the list raises
                // no SignalChanged.
                CbSignal.Items.AddRange( AppStrings.ChannelPanelStandardCbSignalItemsText );
                CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
                CbSignal.SelectedIndex = 0;
                CbSignal.Size = new Size( 220, 23 );
                CbSignal.Location = new Point( 22, 58 );
                CbSignal.SelectedIndexChanged += new EventHandler( CbSignal_SelectedIndexChanged );

                // Fixes the expanded size; the IsActive setter changes only the height afterwards.
                this.Size = new Size( 302, 94 );
                TitleLocation = new PointF( 0, 0 );
                this.DoubleBuffered = true;
                this.Controls.Add( ButtonDown );
                this.Controls.Add( LabelValue );
                this.Controls.Add( ButtonUp );
                this.Controls.Add( ButtonACDC );
                this.Controls.Add( CbSignal );
                this.Controls.Add( ButtonInvert );
            }

            /// <summary>
            /// Restores the defaults without raising Active, Coupling or Invert events. IsDC is set
            /// to false here, and the button text to "AC" to match.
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
                // If the list was on another item, this change raises SelectedIndexChanged, and
                // that handler raises SignalChanged again.
                CbSignal.SelectedIndex = 0;
                TitleLocation = new PointF( 0, 0 );
            }

            public void ButtonUpPerformClick()
            {
                ButtonUp.PerformClick();
            }

            public void ButtonDownPerformClick()
            {
                ButtonDown.PerformClick();
            }

            /// <summary>
            /// Draws the channel letter and outline in the channel's colour, read from AppMainForm
            /// on every paint, so a colour change shows after a repaint.
            /// </summary>
            protected override void OnPaint( PaintEventArgs e )
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;
                Color c;
                switch ( ChannelIndex )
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
                // TitleLocation is moved by one pixel while the pointer hovers over the letter,
                // which gives a small pressed look.
                g.DrawString( Title, new Font( "Arial Black", 18, FontStyle.Bold ),
                                new SolidBrush( c ), TitleLocation );
                g.DrawPath( new Pen( c, 3 ), BoundPath );
            }

            /// <summary>
            /// Offsets the letter by (1,1) while the pointer is inside the letter's box (x 2..26, y
            /// 6..30), and back to (0,0) elsewhere. Only that corner is invalidated, to keep
            /// repaints small.
            /// </summary>
            protected override void OnMouseMove( MouseEventArgs e )
            {
                if ( e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30 )
                {
                    TitleLocation = new PointF( 1, 1 );
                }
                else
                {
                    TitleLocation = new PointF( 0, 0 );
                }
                Rectangle r = new Rectangle( 2, 6, 26, 26 );
                this.Invalidate( r );
            }

            /// <summary>
            /// Only a click inside the letter box toggles the section. The toggle goes through
            /// IsActive, so the resize and visibility changes happen before ActiveChanged is
            /// raised.
            /// </summary>
            protected override void OnMouseClick( MouseEventArgs e )
            {
                if ( e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30 )
                {
                    IsActive = !IsActive;
                    OnActiveChanged( new ActiveChangedEventArgs( IsActive ) );
                }
            }

            /// <summary>
            /// These raise helpers, and those below, do nothing when no handler is attached.
            /// </summary>
            void OnActiveChanged( ActiveChangedEventArgs e )
            {
                if ( ActiveChanged != null )
                {
                    ActiveChanged( this, e );
                }
            }

            void OnCouplingChanged( CouplingChangedEventArgs e )
            {
                if ( CouplingChanged != null )
                {
                    CouplingChanged( this, e );
                }
            }

            void OnInvertChanged( InvertChangedEventArgs e )
            {
                if ( InvertChanged != null )
                {
                    InvertChanged( this, e );
                }
            }

            void OnSignalChanged( SignalChangedEventArgs e )
            {
                if ( SignalChanged != null )
                {
                    SignalChanged( this, e );
                }
            }

            /// <summary>
            /// Flips the coupling flag, shows the new mode as "DC" or "AC", then reports it.
            /// </summary>
            void ButtonACDC_Click( Object sender, EventArgs e )
            {
                Button button = sender as Button;
                if ( button != null )
                {
                    IsDC = !IsDC;
                    button.Text = IsDC ? "DC" : "AC";
                    OnCouplingChanged( new CouplingChangedEventArgs( IsDC ) );
                }
            }

            /// <summary>
            /// Swaps between the two bitmaps loaded once in the constructor instead of loading a
            /// new image on each click.
            /// </summary>
            void ButtonInvert_Click( Object sender, EventArgs e )
            {
                Button button = sender as Button;
                if ( button != null )
                {
                    IsInverted = !IsInverted;
                    button.Image = IsInverted ? BmpInv : BmpNoninv;
                    OnInvertChanged( new InvertChangedEventArgs( IsInverted ) );
                }
            }

            /// <summary>
            /// Steps RangeIndex within the current signal's row, refreshes the label and arrow
            /// states, then reports the range together with the mode.
            /// </summary>
            void ButtonUpDown_Click( Object sender, EventArgs e )
            {
                Button button = sender as Button;
                if ( button != null )
                {
                    switch ( button.Name )
                    {
                        // Down moves to a higher index, which is a narrower range. For example, in
                        // the Voltage row it steps from "±20 V" at 0 to "±10 V" at 1.
                        case "ButtonDown":
                            RangeIndex++;
                            break;
                        case "ButtonUp":
                            RangeIndex--;
                            break;
                    }

                    // Clamps to the current row's length. With a 4-entry current row, a Down click
                    // at index 3 gives 4, which is pulled back to 3.
                    if ( RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1 )
                    {
                        RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
                    }
                    if ( RangeIndex < 0 )
                    {
                        RangeIndex = 0;
                    }

                    // Disables Down at the last entry of the current row and Up at entry 0.
                    ButtonDown.Enabled = RangeIndex == LabelValueStrings[(int)SignalMode].Length - 1 ? false : true;
                    ButtonUp.Enabled = RangeIndex == 0 ? false : true;
                    LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];

                    OnSignalChanged( new SignalChangedEventArgs( RangeIndex, SignalMode ) );
                }
            }

            /// <summary>
            /// Choosing a signal type restarts at its widest range, updates the label and arrows,
            /// maps the list position to a SignalMode, and reports both.
            /// </summary>
            void CbSignal_SelectedIndexChanged( Object sender, EventArgs e )
            {
                ComboBox comboBox = sender as ComboBox;
                if ( comboBox != null )
                {
                    RangeIndex = 0;
                    // The row is picked here by the list position, but in ButtonUpDown_Click by
                    // (int)SignalMode. The row order must therefore match both the list items and
                    // the SignalMode numbering.
                    LabelValue.Text = LabelValueStrings[comboBox.SelectedIndex][RangeIndex];
                    ButtonDown.Enabled = true;
                    ButtonUp.Enabled = false;

                    // Positions 0..5 map in order to the six modes; any other position falls back
                    // to Voltage1.
                    switch ( comboBox.SelectedIndex )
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

                    OnSignalChanged( new SignalChangedEventArgs( RangeIndex, SignalMode ) );
                }
            }
        }

        /// <summary>
        /// Gates the keyboard handler. It is true only while the panel has a parent, as set by the
        /// ParentChanged handler.
        /// </summary>
        bool IsEventHandlersEnabled;
        /// <summary>
        /// Copy of the time selector's index, used when replaying the time event on attach. It
        /// starts at 1 to match TimePanel's own starting index.
        /// </summary>
        int TimeIndex;
        Label TitleLabel;
        ChannelPanel ChannelPanelA;
        ChannelPanel ChannelPanelB;
        ChannelPanel ChannelPanelC;
        ChannelPanel ChannelPanelD;
        TimePanel TimePan;

        /// <summary>
        /// These outer events are separate from the ChannelPanel events with similar names. Each
        /// one carries the values of all four channels rather than just the channel that changed.
        /// </summary>
        public event ActiveChangedEventHandler ActiveChanged;
        public event CouplingChangedEventHandler CouplingChanged;
        public event InvertChangedEventHandler InvertChanged;
        public event SignalChangedEventHandler SignalChanged;
        public event TimeChangedEventHandler TimeChanged;

        /// <summary>
        /// Builds the children and wires every channel's events to shared handlers. Events stay
        /// disabled until the panel gets a parent.
        /// </summary>
        public PanelControlStream4Ch()
        {
            IsEventHandlersEnabled = false;
            TimeIndex = 1;
            TitleLabel = new Label();
            ChannelPanelA = new ChannelPanel( 0 );
            ChannelPanelB = new ChannelPanel( 1 );
            ChannelPanelC = new ChannelPanel( 2 );
            ChannelPanelD = new ChannelPanel( 3 );
            TimePan = new TimePanel();

            TitleLabel.Text = AppStrings.PanelControlStreamTitleText;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.Font = new Font( "MS Sans Serif", 9, FontStyle.Bold );
            TitleLabel.Size = new Size( 250, 22 );
            TitleLabel.Location = new Point( 36, 2 );
            // A and B start expanded, while C and D start collapsed to their single line.
            ChannelPanelA.IsActive = true;
            ChannelPanelB.IsActive = true;
            ChannelPanelC.IsActive = false;
            ChannelPanelD.IsActive = false;
            // Channel A starts as the target of Up and Down keys; no other channel is marked
            // focused.
            ChannelPanelA.IsKeyFocused = true;

            // All four channels share each handler; the handler reads all four panels directly
            // rather than using the sender or the event data.
            ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler( ChannelPanel_ActiveChanged );
            ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler( ChannelPanel_ActiveChanged );
            ChannelPanelC.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler( ChannelPanel_ActiveChanged );
            ChannelPanelD.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler( ChannelPanel_ActiveChanged );
            ChannelPanelA.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler( ChannelPanel_CouplingChanged );
            ChannelPanelB.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler( ChannelPanel_CouplingChanged );
            ChannelPanelC.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler( ChannelPanel_CouplingChanged );
            ChannelPanelD.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler( ChannelPanel_CouplingChanged );
            ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler( ChannelPanel_InvertChanged );
            ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler( ChannelPanel_InvertChanged );
            ChannelPanelC.InvertChanged += new ChannelPanel.InvertChangedEventHandler( ChannelPanel_InvertChanged );
            ChannelPanelD.InvertChanged += new ChannelPanel.InvertChangedEventHandler( ChannelPanel_InvertChanged );
            ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler( ChannelPanel_SignalChanged );
            ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler( ChannelPanel_SignalChanged );
            ChannelPanelC.SignalChanged += new ChannelPanel.SignalChangedEventHandler( ChannelPanel_SignalChanged );
            ChannelPanelD.SignalChanged += new ChannelPanel.SignalChangedEventHandler( ChannelPanel_SignalChanged );
            TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

            this.Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            this.DoubleBuffered = true;

            this.ParentChanged += new EventHandler( PanelControlStream_ParentChanged );
            // Subscribes to application-wide key and preferences notifications; the key handler
            // ignores input until IsEventHandlersEnabled is true.
            EventManager.MainFormKeyCommand += new KeyEventHandler( EventManager_MainFormKeyCommand );
            EventManager.MainFormPreferencesChanged += new EventHandler( EventManager_MainFormPreferencesChanged );

            this.Controls.Add( TitleLabel );
            this.Controls.Add( ChannelPanelA );
            this.Controls.Add( ChannelPanelB );
            this.Controls.Add( ChannelPanelC );
            this.Controls.Add( ChannelPanelD );
            this.Controls.Add( TimePan );
        }

        /// <summary>
        /// Draws a 3-pixel gradient rule under the title, from y = 24 to 27, fading from dark on
        /// the left to the control colour on the right.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            LinearGradientBrush lgb = new LinearGradientBrush( new Point( 4, 0 ),
                new Point( this.ClientSize.Width - 4, 0 ), SystemColors.ControlDarkDark, SystemColors.Control );
            g.FillRectangle( lgb, 4, 24, this.ClientSize.Width - 9, 3 );
        }

        /// <summary>
        /// Places each section directly below the one above it, so a collapsed section (height 35)
        /// pulls everything below it up.
        /// </summary>
        protected override void OnResize( EventArgs e )
        {
            base.OnResize( e );

            // Example: the title's bottom is 2 + 22 = 24, so A sits at y = 30. With A and B
            // expanded and C and D collapsed, B is at 124, C at 218, D at 253, and the time
            // selector at 288 + 8 = 296.
            ChannelPanelA.Location = new Point( 4, TitleLabel.Bottom + 6 );
            ChannelPanelB.Location = new Point( 4, ChannelPanelA.Bottom );
            ChannelPanelC.Location = new Point( 4, ChannelPanelB.Bottom );
            ChannelPanelD.Location = new Point( 4, ChannelPanelC.Bottom );
            TimePan.Location = new Point( 4, ChannelPanelD.Bottom + 8);
        }

        void OnActiveChanged( ActiveChangedEventArgs e )
        {
            if ( ActiveChanged != null )
            {
                ActiveChanged( this, e );
            }
        }

        void OnCouplingChanged( CouplingChangedEventArgs e )
        {
            if ( CouplingChanged != null )
            {
                CouplingChanged( this, e );
            }
        }

        void OnInvertChanged( InvertChangedEventArgs e )
        {
            if ( InvertChanged != null )
            {
                InvertChanged( this, e );
            }
        }

        void OnSignalChanged( SignalChangedEventArgs e )
        {
            if ( SignalChanged != null )
            {
                SignalChanged( this, e );
            }
        }

        void OnTimeChanged( TimeChangedEventArgs e )
        {
            if ( TimeChanged != null )
            {
                TimeChanged( this, e );
            }
        }

        /// <summary>
        /// Reports all four active flags, then re-runs the layout because the toggled section
        /// changed height.
        /// </summary>
        void ChannelPanel_ActiveChanged( Object sender, ChannelPanel.ActiveChangedEventArgs e )
        {
            OnActiveChanged( new ActiveChangedEventArgs( ChannelPanelA.IsActive, ChannelPanelB.IsActive,
                ChannelPanelC.IsActive, ChannelPanelD.IsActive ) );

            OnResize( new EventArgs() );
        }

        void ChannelPanel_CouplingChanged( Object sender, ChannelPanel.CouplingChangedEventArgs e )
        {
            OnCouplingChanged( new CouplingChangedEventArgs( ChannelPanelA.IsDC, ChannelPanelB.IsDC,
                ChannelPanelC.IsDC, ChannelPanelD.IsDC ) );
        }

        void ChannelPanel_InvertChanged( Object sender, ChannelPanel.InvertChangedEventArgs e )
        {
            OnInvertChanged( new InvertChangedEventArgs( ChannelPanelA.IsInverted, ChannelPanelB.IsInverted,
                ChannelPanelC.IsInverted, ChannelPanelD.IsInverted ) );
        }
        
        /// <summary>
        /// Sends every channel's range index and signal mode, so listeners need not track which
        /// channel changed.
        /// </summary>
        void ChannelPanel_SignalChanged( Object sender, ChannelPanel.SignalChangedEventArgs e )
        {
            OnSignalChanged( new SignalChangedEventArgs( ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex,
                ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode,
                ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode ) );
        }

        /// <summary>
        /// Keeps the index so the replay on attach reports the selector's current position.
        /// </summary>
        void TimePan_TimeChanged(Object sender, TimePanel.TimeChangedEventArgs e)
        {
            TimeIndex = e.TimeIndex;
            OnTimeChanged( new TimeChangedEventArgs( e.TimeIndex ) );
        }

        /// <summary>
        /// Attaching to a parent enables keyboard commands and replays all five events with the
        /// current state. Detaching disables keyboard commands again.
        /// </summary>
        void PanelControlStream_ParentChanged( Object sender, EventArgs e )
        {
            if ( this.Parent != null )
            {
                IsEventHandlersEnabled = true;

                // These replays give listeners the full initial state, even though no user change
                // has happened yet.
                OnActiveChanged( new ActiveChangedEventArgs( ChannelPanelA.IsActive, ChannelPanelB.IsActive,
                    ChannelPanelC.IsActive, ChannelPanelD.IsActive ) );
                OnCouplingChanged( new CouplingChangedEventArgs( ChannelPanelA.IsDC, ChannelPanelB.IsDC,
                    ChannelPanelC.IsDC, ChannelPanelD.IsDC ) );
                OnInvertChanged( new InvertChangedEventArgs( ChannelPanelA.IsInverted, ChannelPanelB.IsInverted,
                    ChannelPanelC.IsInverted, ChannelPanelD.IsInverted ) );
                OnSignalChanged( new SignalChangedEventArgs( ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex,
                    ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode,
                    ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode ) );
                OnTimeChanged( new TimeChangedEventArgs( TimeIndex ) );
            }
            else
            {
                IsEventHandlersEnabled = false;
            }
        }

        /// <summary>
        /// Matches the whole KeyData value, so a plain letter and Ctrl+letter are separate
        /// commands, and any other modifier combination matches none.
        /// </summary>
        void EventManager_MainFormKeyCommand( Object sender, KeyEventArgs e )
        {
            if (! IsEventHandlersEnabled )
            {
                return;
            }

            // A letter key toggles that channel's section, then reports the new flags and re-runs
            // the layout, just as a click on the letter would.
            if ( e.KeyData == Keys.A )
            {
                ChannelPanelA.IsActive = !ChannelPanelA.IsActive;
                OnActiveChanged( new ActiveChangedEventArgs( ChannelPanelA.IsActive, ChannelPanelB.IsActive,
                    ChannelPanelC.IsActive, ChannelPanelD.IsActive ) );
                OnResize( new EventArgs() );
            }
            if ( e.KeyData == Keys.B )
            {
                ChannelPanelB.IsActive = !ChannelPanelB.IsActive;
                OnActiveChanged( new ActiveChangedEventArgs( ChannelPanelA.IsActive, ChannelPanelB.IsActive,
                    ChannelPanelC.IsActive, ChannelPanelD.IsActive ) );
                OnResize( new EventArgs() );
            }
            if ( e.KeyData == Keys.C )
            {
                ChannelPanelC.IsActive = !ChannelPanelC.IsActive;
                OnActiveChanged( new ActiveChangedEventArgs( ChannelPanelA.IsActive, ChannelPanelB.IsActive,
                    ChannelPanelC.IsActive, ChannelPanelD.IsActive ) );
                OnResize( new EventArgs() );
            }
            if ( e.KeyData == Keys.D )
            {
                ChannelPanelD.IsActive = !ChannelPanelD.IsActive;
                OnActiveChanged( new ActiveChangedEventArgs( ChannelPanelA.IsActive, ChannelPanelB.IsActive,
                    ChannelPanelC.IsActive, ChannelPanelD.IsActive ) );
                OnResize( new EventArgs() );
            }
            // Ctrl+letter moves keyboard focus to that channel only if it is expanded; otherwise
            // the focus stays where it was.
            if ( e.KeyData == (Keys.A | Keys.Control) && ChannelPanelA.IsActive )
            {
                ChannelPanelA.IsKeyFocused = true;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            if ( e.KeyData == (Keys.B | Keys.Control) && ChannelPanelB.IsActive )
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = true;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = false;
            }
            if ( e.KeyData == (Keys.C | Keys.Control) && ChannelPanelC.IsActive )
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = true;
                ChannelPanelD.IsKeyFocused = false;
            }
            if ( e.KeyData == (Keys.D | Keys.Control) && ChannelPanelD.IsActive )
            {
                ChannelPanelA.IsKeyFocused = false;
                ChannelPanelB.IsKeyFocused = false;
                ChannelPanelC.IsKeyFocused = false;
                ChannelPanelD.IsKeyFocused = true;
            }
            // Up and Down go to the first focused channel found in A..D order, through that
            // channel's own button. Its clamping and SignalChanged therefore apply as for a mouse
            // click.
            if ( e.KeyData == Keys.Up )
            {
                if ( ChannelPanelA.IsKeyFocused )
                {
                    ChannelPanelA.ButtonUpPerformClick();
                }
                else if ( ChannelPanelB.IsKeyFocused )
                {
                    ChannelPanelB.ButtonUpPerformClick();
                }
                else if ( ChannelPanelC.IsKeyFocused )
                {
                    ChannelPanelC.ButtonUpPerformClick();
                }
                else if ( ChannelPanelD.IsKeyFocused )
                {
                    ChannelPanelD.ButtonUpPerformClick();
                }
            }
            if ( e.KeyData == Keys.Down )
            {
                if ( ChannelPanelA.IsKeyFocused )
                {
                    ChannelPanelA.ButtonDownPerformClick();
                }
                else if ( ChannelPanelB.IsKeyFocused )
                {
                    ChannelPanelB.ButtonDownPerformClick();
                }
                else if ( ChannelPanelC.IsKeyFocused )
                {
                    ChannelPanelC.ButtonDownPerformClick();
                }
                else if ( ChannelPanelD.IsKeyFocused )
                {
                    ChannelPanelD.ButtonDownPerformClick();
                }
            }
            // Left and Right always drive the time selector, whatever channel has focus.
            if ( e.KeyData == Keys.Left )
            {
                TimePan.ButtonLeftPerformClick();
            }
            if ( e.KeyData == Keys.Right )
            {
                TimePan.ButtonRightPerformClick();
            }
        }

        /// <summary>
        /// Repaints every section so it picks up colours read again from AppMainForm in OnPaint.
        /// </summary>
        void EventManager_MainFormPreferencesChanged( Object sender, EventArgs e )
        {
            ChannelPanelA.Refresh();
            ChannelPanelB.Refresh();
            ChannelPanelC.Refresh();
            ChannelPanelD.Refresh();
        }
    }
}
