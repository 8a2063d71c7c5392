using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// This panel hosts four ChannelPanels and a TimePanel, and turns their per-channel events into
    /// events that report the state of all four channels at once.
    /// </summary>
    public class PanelControlSlowVariable4Ch : Panel //begin declaration of PanelControlSlowVariable4Ch class
    {
        #region declaration of instance veriables

		// is event handlers enabled
		private bool IsEventHandlersEnabled;
		
		// index of time property
		private int TimeIndex;

		// title label
		private Label TitleLabel;
		
		// channel panels
		private ChannelPanel ChannelPanelA;
		private ChannelPanel ChannelPanelB;
		private ChannelPanel ChannelPanelC;
		private ChannelPanel ChannelPanelD;
		
		// time panel
		private TimePanel TimePan;

		#endregion

		#region declaration of default constructor
		
		public PanelControlSlowVariable4Ch() //begin default constructor
		{
			//initialize the instance variables
			IsEventHandlersEnabled = false;
			// This starts at 0 to match TimePanel's initial Index.
			TimeIndex = 0;
			
			//initialize the title label
			TitleLabel = new Label();
			
			//initialize the channel panels
			ChannelPanelA = new ChannelPanel(0);
			ChannelPanelB = new ChannelPanel(1);
			ChannelPanelC = new ChannelPanel(2);
			ChannelPanelD = new ChannelPanel(3);

			//initialize time panel
			TimePan = new TimePanel();

			//set the title label properties
			TitleLabel.Text = AppStrings.PanelControlSlowVariableTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);
			
			//set the channel panels properties
			ChannelPanelA.IsActive = true;
			// Channels C and D start collapsed to their title row.
			ChannelPanelB.IsActive = true;
			ChannelPanelC.IsActive = false;
			ChannelPanelD.IsActive = false;
			// Up and Down keys act on channel A until Ctrl plus a letter moves the focus.
			ChannelPanelA.IsKeyFocused = true;

			//register the channel panels properties changed events handlers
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

			//register the time panel property changed event handler
			TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

			//set the panel properties
			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;
			// The initial state is published from ParentChanged rather than from here, because
			// nothing can be subscribed to this panel's events while the constructor is still
			// running.
			ParentChanged +=new EventHandler(PanelControlSlowVariable_ParentChanged);

			//register application events handlers
			EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
			EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
			EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);
			EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
			EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

			//add controls to panel
			Controls.Add(TitleLabel);
			Controls.Add(ChannelPanelA);
			Controls.Add(ChannelPanelB);
			Controls.Add(ChannelPanelC);
			Controls.Add(ChannelPanelD);
			Controls.Add(TimePan);
		} //end default constructor

		#endregion
		
		#region declaration of public events

		// active changed event
		public event ActiveChangedEventHandler ActiveChanged;
		
		// coupling changed event
		public event CouplingChangedEventHandler CouplingChanged;
		
		// invert changed event
		public event InvertChangedEventHandler InvertChanged;
		
		// signal changed event
		public event SignalChangedEventHandler SignalChanged;
		
		// time changed event
		public event TimeChangedEventHandler TimeChanged;

		#endregion
		
		#region declaration of graphics methods

		// on paint
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;
			
			Brush brush = new LinearGradientBrush(
				new Point(4, 0),
				new Point(ClientSize.Width - 4, 0),
				SystemColors.ControlDarkDark,
				SystemColors.Control);
				
			// This draws a 3 px gradient rule under the title at y 24, between the 4 px margins.
			g.FillRectangle(brush, 4, 24, ClientSize.Width - 9, 3);
		}
		
		#endregion
		
		#region declaration of event handling methods

		// on resize
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Channels are stacked by their current heights. The title bottom is 2 + 22 = 24, so A
			// starts at y 30; an active A then puts B at 124, an inactive A puts B at 65.
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
			ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
			ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
			TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
		}
		
		// on active changed
		private void OnActiveChanged(ActiveChangedEventArgs e)
		{
			// check whether event handlers exist
			if (ActiveChanged != null)
			{
				// fire event
				ActiveChanged(this, e);
			}
		}

		// on coupling changed
		private void OnCouplingChanged(CouplingChangedEventArgs e)
		{
			// check whether event handlers exist
			if (CouplingChanged != null)
			{
				// fire event
				CouplingChanged(this, e);
			}
		}

		// on invert changed
		private void OnInvertChanged(InvertChangedEventArgs e)
		{
			// check whether event handlers exist
			if (InvertChanged != null)
			{
				// fire event
				InvertChanged(this, e);
			}
		}

		// on signal changed
		private void OnSignalChanged(SignalChangedEventArgs e)
		{
			// check whether event handlers exist
			if (SignalChanged != null)
			{
				// fire event
				SignalChanged(this, e);
			}
		}

		// on time changed
		private void OnTimeChanged(TimeChangedEventArgs e)
		{
			// check whether event handlers exist
			if (TimeChanged != null)
			{
				// fire event
				TimeChanged(this, e);
			}
		}

		#endregion

		#region declaration of child control event handling methods

		// channel panels
		
		// channel panel active changed
		private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
		{
			// The raised event always carries all four channel states, not only the sender's, so
			// subscribers get a full snapshot from a single event.
			OnActiveChanged(new ActiveChangedEventArgs(
				ChannelPanelA.IsActive,
				ChannelPanelB.IsActive,
				ChannelPanelC.IsActive,
				ChannelPanelD.IsActive));
				
			// The channel changed height (94 when active, 35 when inactive), so the panels below
			// must be restacked.
			OnResize(new EventArgs());
		}

		// channel panel coupling changed
		private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
		{
			OnCouplingChanged(new CouplingChangedEventArgs(
				ChannelPanelA.IsDC,
				ChannelPanelB.IsDC,
				ChannelPanelC.IsDC,
				ChannelPanelD.IsDC));
		}

		// channel panel invert changed
		private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
		{
			OnInvertChanged(new InvertChangedEventArgs(
				ChannelPanelA.IsInverted,
				ChannelPanelB.IsInverted,
				ChannelPanelC.IsInverted,
				ChannelPanelD.IsInverted));
		}

		// channel panel signal changed
		private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
		{
			OnSignalChanged(new SignalChangedEventArgs(
				ChannelPanelA.RangeIndex,
				ChannelPanelB.RangeIndex,
				ChannelPanelC.RangeIndex,
				ChannelPanelD.RangeIndex,
				ChannelPanelA.SignalMode,
				ChannelPanelB.SignalMode,
				ChannelPanelC.SignalMode,
				ChannelPanelD.SignalMode));
		}

		// time panel

		// time panel time changed
		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			// This is kept so that ParentChanged can republish the time base without asking
			// TimePanel.
			TimeIndex = e.TimeIndex;
			
			OnTimeChanged(new TimeChangedEventArgs(
				e.TimeIndex));
		}
		
		// panel control slow variable

		// panel control slow variable parent changed
		private void PanelControlSlowVariable_ParentChanged(object sender, EventArgs e)
		{
			// Attaching to a parent enables the application event handlers and republishes every
			// current setting, so a new host starts in sync without waiting for a user change.
			// Detaching makes the static EventManager events ignored.
			if (Parent != null)
			{
				// This is set before the events are fired, so handlers that react by sending key
				// commands back are not dropped.
				IsEventHandlersEnabled = true;

				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive,
					ChannelPanelB.IsActive,
					ChannelPanelC.IsActive,
					ChannelPanelD.IsActive));
					
				OnCouplingChanged(new CouplingChangedEventArgs(
					ChannelPanelA.IsDC,
					ChannelPanelB.IsDC,
					ChannelPanelC.IsDC,
					ChannelPanelD.IsDC));

				OnInvertChanged(new InvertChangedEventArgs(
					ChannelPanelA.IsInverted,
					ChannelPanelB.IsInverted,
					ChannelPanelC.IsInverted,
					ChannelPanelD.IsInverted));

				OnSignalChanged(new SignalChangedEventArgs(
					ChannelPanelA.RangeIndex,
					ChannelPanelB.RangeIndex,
					ChannelPanelC.RangeIndex,
					ChannelPanelD.RangeIndex,
					ChannelPanelA.SignalMode,
					ChannelPanelB.SignalMode,
					ChannelPanelC.SignalMode,
					ChannelPanelD.SignalMode));

				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
			}
			else
			{
				IsEventHandlersEnabled = false;
			}
		}

		#endregion
		
		#region declaration of MainForm event handling methods

		// on MainForm SignalManagerMeasurementStart
		private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
		{
			if (!IsEventHandlersEnabled)
			{
				return;
			}
			
			// The time base is locked while measuring. Stop and Fail both restore the buttons
			// according to the current index, and Left/Right keys do nothing meanwhile because
			// PerformClick skips disabled buttons.
			TimePan.DisableButtons();
		}

		// on MainForm SignalManagerMeasurementStop
		private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
		{
			if (!IsEventHandlersEnabled)
			{
				return;
			}
			
			TimePan.EnableButtons();
		}

		// on MainForm SignalManagerMeasurementFail
		private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
		{
			if (!IsEventHandlersEnabled)
			{
				return;
			}
			
			TimePan.EnableButtons();
		}

		// on MainForm KeyCommand
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			if (!IsEventHandlersEnabled)
			{
				return;
			}
			
			// KeyData must match exactly, so a plain letter toggles the channel while the same
			// letter with Ctrl falls through to the focus checks below.
			if (e.KeyData == Keys.A)
			{
				ChannelPanelA.IsActive = !ChannelPanelA.IsActive;

				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive,
					ChannelPanelB.IsActive,
					ChannelPanelC.IsActive,
					ChannelPanelD.IsActive));
					
				OnResize(new EventArgs());
			}

			if (e.KeyData == Keys.B)
			{
				ChannelPanelB.IsActive = !ChannelPanelB.IsActive;

				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive,
					ChannelPanelB.IsActive,
					ChannelPanelC.IsActive,
					ChannelPanelD.IsActive));
					
				OnResize(new EventArgs());
			}

			if (e.KeyData == Keys.C)
			{
				ChannelPanelC.IsActive = !ChannelPanelC.IsActive;

				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive,
					ChannelPanelB.IsActive,
					ChannelPanelC.IsActive,
					ChannelPanelD.IsActive));
					
				OnResize(new EventArgs());
			}

			if (e.KeyData == Keys.D)
			{
				ChannelPanelD.IsActive = !ChannelPanelD.IsActive;

				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive,
					ChannelPanelB.IsActive,
					ChannelPanelC.IsActive,
					ChannelPanelD.IsActive));
					
				OnResize(new EventArgs());
			}

			// Key focus moves only to a channel that is currently active. Switching a channel off
			// does not change which panel is key focused.
			if ((e.KeyData == (Keys.A | Keys.Control)) && (ChannelPanelA.IsActive))
			{
				ChannelPanelA.IsKeyFocused = true;
				ChannelPanelB.IsKeyFocused = false;
				ChannelPanelC.IsKeyFocused = false;
				ChannelPanelD.IsKeyFocused = false;
			}

			if ((e.KeyData == (Keys.B | Keys.Control)) && (ChannelPanelB.IsActive))
			{
				ChannelPanelA.IsKeyFocused = false;
				ChannelPanelB.IsKeyFocused = true;
				ChannelPanelC.IsKeyFocused = false;
				ChannelPanelD.IsKeyFocused = false;
			}

			if ((e.KeyData == (Keys.C | Keys.Control)) && (ChannelPanelC.IsActive))
			{
				ChannelPanelA.IsKeyFocused = false;
				ChannelPanelB.IsKeyFocused = false;
				ChannelPanelC.IsKeyFocused = true;
				ChannelPanelD.IsKeyFocused = false;
			}

			if ((e.KeyData == (Keys.D | Keys.Control)) && (ChannelPanelD.IsActive))
			{
				ChannelPanelA.IsKeyFocused = false;
				ChannelPanelB.IsKeyFocused = false;
				ChannelPanelC.IsKeyFocused = false;
				ChannelPanelD.IsKeyFocused = true;
			}

			// Only the first key-focused panel in A to D order receives the step. The Ctrl
			// shortcuts keep exactly one panel focused.
			if (e.KeyData == Keys.Up)
			{
				if (ChannelPanelA.IsKeyFocused)
				{
					// ButtonUp decrements RangeIndex, moving to a wider range; for example, in
					// mode 0 it goes from index 1 (±10 V) to index 0 (±20 V). Down does the
					// opposite.
					ChannelPanelA.ButtonUpPerformClick();
				}
				else
					if (ChannelPanelB.IsKeyFocused)
				{
					ChannelPanelB.ButtonUpPerformClick();
				}
				else
					if (ChannelPanelC.IsKeyFocused)
				{
					ChannelPanelC.ButtonUpPerformClick();
				}
				else
					if (ChannelPanelD.IsKeyFocused)
				{
					ChannelPanelD.ButtonUpPerformClick();
				}
			}

			if (e.KeyData == Keys.Down)
			{
				if (ChannelPanelA.IsKeyFocused)
				{
					ChannelPanelA.ButtonDownPerformClick();
				}
				else
					if (ChannelPanelB.IsKeyFocused)
				{
					ChannelPanelB.ButtonDownPerformClick();
				}
				else
					if (ChannelPanelC.IsKeyFocused)
				{
					ChannelPanelC.ButtonDownPerformClick();
				}
				else
					if (ChannelPanelD.IsKeyFocused)
				{
					ChannelPanelD.ButtonDownPerformClick();
				}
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

		// on MainForm PreferencesChanged
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			// Channel colors are read from AppMainForm in each OnPaint, so a repaint is enough to
			// show new colors. This handler is not gated by IsEventHandlersEnabled.
			ChannelPanelA.Refresh();
			ChannelPanelB.Refresh();
			ChannelPanelC.Refresh();
			ChannelPanelD.Refresh();
		}

		#endregion

		#region declaration of panels

		#region declaration of ChannelPanel class

		// channel panel
		private class ChannelPanel : Panel //begin declaration of ChannelPanel class
		{
			#region declaration of instance veriables

			// is active
			private bool isActive;
			#region declaration of is active accesors

			// is active accesor
			public bool IsActive
			{
				get
				{
					return isActive;
				}
				set
				{
					// The field is stored before the height changes, so any layout triggered by
					// the resize already sees the new state.
					isActive = value;
					
					if (isActive)
					{
						// 94 matches the full panel size set in the constructor; 35 leaves only
						// the title letter and the top border.
						Height = 94;
						BoundPath = BoundActivePath;
					}
					else
					{
						Height = 35;
						BoundPath = BoundInactivePath;
					}
					
					// These null checks are needed because the constructor sets IsActive before
					// the buttons, label and combo box are created.
					if (ButtonDown != null)
					{
						ButtonDown.Visible = isActive;
					}

					if (ButtonUp != null)
					{
						ButtonUp.Visible = isActive;
					}

					if (LabelValue != null)
					{
						LabelValue.Visible = isActive;
					}

					if (ButtonACDC != null)
					{
						ButtonACDC.Visible = isActive;
					}

					if (ButtonInvert != null)
					{
						ButtonInvert.Visible = isActive;
					}

					if (CbSignal != null)
					{
						CbSignal.Visible = isActive;
					}

					// This repaints the border with the path just selected.
					Refresh();
				}
			}

			#endregion

			// is key focused
			private bool isKeyFocused;
			#region declaration of is key focused accesors

			// is key focused accesor
			public bool IsKeyFocused
			{
				get
				{
					return isKeyFocused;
				}
				set
				{
					// This is a plain flag with no repaint, so key focus has no visual mark.
					isKeyFocused = value;
				}
			}

			#endregion

			// is DC
			private bool isDC;
			#region declaration of is DC accesors

			// is DC accesor
			public bool IsDC
			{
				get
				{
					return isDC;
				}
				set
				{
					// This setter only stores the value. Callers must update the AC/DC button text
					// themselves, as ButtonACDC_Click does.
					isDC = value;
				}
			}

			#endregion

			// is inverted
			private bool isInverted;
			#region declaration of is inverted accesors

			// is inverted accesor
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

			#endregion

			// channel index
			private int ChannelIndex;

			// range index
			private int rangeIndex;
			#region declaration of range index accesors

			// range index accesor
			public int RangeIndex
			{
				get
				{
					return rangeIndex;
				}
				set
				{
					// There is no bounds check here; clamping to the current row is done in
					// ButtonUpDown_Click.
					rangeIndex = value;
				}
			}

			#endregion
			
			// signal mode
			private SignalMode signalMode;
			#region declaration of signal mode accesors

			// signal mode accesor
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

			#endregion

			// bound path
			private GraphicsPath BoundPath;
			// bound active path
			private GraphicsPath BoundActivePath;
			// bound inactive path
			private GraphicsPath BoundInactivePath;

			// title
			private string Title;
			// title location
			private PointF TitleLocation;
			
			// down button
			private Button ButtonDown;
			// up button
			private Button ButtonUp;
			// AC/DC button
			private Button ButtonACDC;
			// invert noninvert button
			private Button ButtonInvert;
			// value label
			private Label LabelValue;
			// signal combo box
			private ComboBox CbSignal;

			// invert and noninvert bitmap image
			private Bitmap BmpNoninv;
			private Bitmap BmpInv;

			// label value strings
			private string[][] LabelValueStrings;

			#endregion

			#region declaration of default constructor

			// channel panel(ChannelPanel) default constructor
			public ChannelPanel(int index) : base() //begin default constructor
			{
				// initialize the instance variables
				IsActive = true;
				IsKeyFocused = false;
				IsDC = true;
				IsInverted = false;
				RangeIndex = 0;
				SignalMode = SignalMode.Voltage1;

				// initialize boundary path
				BoundActivePath = new GraphicsPath();
				BoundInactivePath = new GraphicsPath();

				// initialize buttons
				ButtonDown = new Button();
				ButtonUp = new Button();
				ButtonACDC = new Button();
				ButtonInvert = new Button();
				LabelValue = new Label();
				CbSignal = new ComboBox();

				// initialize bitmaps
				BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), @"Pictures.Noninv.png"));
				BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), @"Pictures.Inv.png"));
				
				// initialize tool tip
				ToolTip toolTip = new ToolTip();

				// initialize label value strings
				LabelValueStrings = new string[6][];

				LabelValueStrings[0] = new string[8];
				LabelValueStrings[0][0] = @"±20 V";
				LabelValueStrings[0][1] = @"±10 V";
				LabelValueStrings[0][2] = @"±5 V";
				LabelValueStrings[0][3] = @"±2 V";
				LabelValueStrings[0][4] = @"±1 V";
				LabelValueStrings[0][5] = @"±0.5 V";
				LabelValueStrings[0][6] = @"±0.2 V";
				LabelValueStrings[0][7] = @"±0.1 V";

				LabelValueStrings[1] = new string[8];
				LabelValueStrings[1][0] = @"±200 V";
				LabelValueStrings[1][1] = @"±100 V";
				LabelValueStrings[1][2] = @"±50 V";
				LabelValueStrings[1][3] = @"±20 V";
				LabelValueStrings[1][4] = @"±10 V";
				LabelValueStrings[1][5] = @"±5 V";
				LabelValueStrings[1][6] = @"±2 V";
				LabelValueStrings[1][7] = @"±1 V";

				LabelValueStrings[2] = new string[8];
				LabelValueStrings[2][0] = @"±400 V";
				LabelValueStrings[2][1] = @"±200 V";
				LabelValueStrings[2][2] = @"±100 V";
				LabelValueStrings[2][3] = @"±40 V";
				LabelValueStrings[2][4] = @"±20 V";
				LabelValueStrings[2][5] = @"±10 V";
				LabelValueStrings[2][6] = @"±4 V";
				LabelValueStrings[2][7] = @"±2 V";

				LabelValueStrings[3] = new string[5];
				LabelValueStrings[3][0] = @"±20 A";
				LabelValueStrings[3][1] = @"±10 A";
				LabelValueStrings[3][2] = @"±5 A";
				LabelValueStrings[3][3] = @"±2 A";
				LabelValueStrings[3][4] = @"±1 A";

				LabelValueStrings[4] = new string[4];
				LabelValueStrings[4][0] = @"±100 A";
				LabelValueStrings[4][1] = @"±50 A";
				LabelValueStrings[4][2] = @"±20 A";
				LabelValueStrings[4][3] = @"±10 A";

				LabelValueStrings[5] = new string[4];
				LabelValueStrings[5][0] = @"±1 kA";
				LabelValueStrings[5][1] = @"±500 A";
				LabelValueStrings[5][2] = @"±200 A";
				LabelValueStrings[5][3] = @"±100 A";
				
				//set the channel panel index and title
				ChannelIndex = index;

				// Any index outside 0 to 3 is titled A, and OnPaint also colors it as A.
				switch (ChannelIndex)
				{
					case 0:
						Title = @"A";
						break;
					case 1:
						Title = @"B";
						break;
					case 2:
						Title = @"C";
						break;
					case 3:
						Title = @"D";
						break;
					default:
						Title = @"A";
						break;
				}

				// set the active channel panel properties
				BoundActivePath.AddLine(10, 32, 10, 85);
				BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 90, 293, 90);
				BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 85, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);

				// set the panel properties
				BoundPath = BoundActivePath;
				
				// set the inactive channel panel properties
				BoundInactivePath.AddLine(30, 16, 298, 16);

				// set the down button properties
				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), @"Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(56, 25);
				ButtonDown.Location = new Point(48, 28);

				// set the up button properties
				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), @"Pictures.UpArrow.png"));
				// Up starts disabled because RangeIndex 0 is already the widest range.
				ButtonUp.Enabled = false;
				ButtonUp.Size = new Size(56, 25);
				ButtonUp.Location = new Point(187, 28);

				// register the up and down buttons click event handler
				ButtonDown.Click += new EventHandler(ButtonUpDown_Click);
				ButtonUp.Click += new EventHandler(ButtonUpDown_Click);

				// set the label value properties
				LabelValue.Text = LabelValueStrings[0][0];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(71, 23);
				LabelValue.Location = new Point(110, 29);

				// set the AC/DC button properties
				ButtonACDC.Text = @"DC";
				ButtonACDC.Size = new Size(36, 25);
				ButtonACDC.Location = new Point(254, 28);
				ButtonACDC.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);

				// register the AC/DC button click, mouse enter and mouse leave event handlers
				ButtonACDC.Click += new EventHandler(ButtonACDC_Click);
				// The tooltip text is set on enter and cleared on leave, so it appears only while
				// the pointer is over the button.
				ButtonACDC.MouseEnter += new EventHandler((object sender, EventArgs e) => {toolTip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);});
				ButtonACDC.MouseLeave += new EventHandler((object sender, EventArgs e) => {toolTip.SetToolTip(ButtonACDC, null);});

				// set the invert noninvert button properties
				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 58);

				// register the invert noninvert button click, mouse enter and mouse leave event handlers
				ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
				ButtonInvert.MouseEnter += new EventHandler((object sender, EventArgs e) => {toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);});
				ButtonInvert.MouseLeave += new EventHandler((object sender, EventArgs e) => {toolTip.SetToolTip(ButtonInvert, null);});

				// set the signal combo box properties
				CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
				CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
				// The selection is set before the SelectedIndexChanged handler is registered, so
				// constructing a panel raises no SignalChanged.
				CbSignal.SelectedIndex = 0;
				CbSignal.Size = new Size(220, 23);
				CbSignal.Location = new Point(22, 58);

				// register the combo box selection change commit event handler
				CbSignal.SelectedIndexChanged += new EventHandler(CbSignal_SelectedIndexChanged);

				// set the panel properties
				Size = new Size(302, 94);
				TitleLocation = new PointF(0f, 0f);
				DoubleBuffered = true;

				// add controls to panel
				Controls.Add(ButtonDown);
				Controls.Add(LabelValue);
				Controls.Add(ButtonUp);
				Controls.Add(ButtonACDC);
				Controls.Add(CbSignal);
				Controls.Add(ButtonInvert);
			} //end default constructor

			#endregion

			#region declaration of public events

			// active changed event
			public event ActiveChangedEventHandler ActiveChanged;
			
			// coupling changed event
			public event CouplingChangedEventHandler CouplingChanged;
			
			// invert changed event
			public event InvertChangedEventHandler InvertChanged;
			
			// signal changed event
			public event SignalChangedEventHandler SignalChanged;

			#endregion

			#region declaration of public methods

			// reset
			public void Reset()
			{
				IsActive = true;
				IsKeyFocused = false;
				IsDC = false;
				IsInverted = false;
				RangeIndex = 0;
				SignalMode = SignalMode.Voltage1;

				ButtonACDC.Text = @"AC";
				ButtonInvert.Image = BmpNoninv;
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = false;
				LabelValue.Text = LabelValueStrings[0][0];
				CbSignal.SelectedIndex = 0;
				
				TitleLocation = new PointF(0f, 0f);
			}

			// button up perform click
			public void ButtonUpPerformClick()
			{
				ButtonUp.PerformClick();
			}

			// button down perform click
			public void ButtonDownPerformClick()
			{
				ButtonDown.PerformClick();
			}

			#endregion

			#region declaration of graphics methods

			// on paint
			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;

				Color cl;
				
				switch (ChannelIndex)
				{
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

				g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(cl), TitleLocation);
				g.DrawPath(new Pen(cl, 3), BoundPath);
			}
			
			#endregion

			#region declaration of event handling methods

			// on mouse move
			protected override void OnMouseMove(MouseEventArgs e)
			{
				// This hit box covers the title letter. Hovering shifts the letter by 1 px as
				// press feedback, and only that area is invalidated.
				if ((e.X >= 2) && (e.X <= 26) && (e.Y >= 6) && (e.Y <= 30))
				{
					TitleLocation = new PointF(1f, 1f);
				}
				else
				{
					TitleLocation = new PointF(0, 0);
				}
				
				Rectangle rectangle = new Rectangle(2, 6, 26, 26);
				Invalidate(rectangle);
			}

			// on mouse click
			protected override void OnMouseClick(MouseEventArgs e)
			{
				// This uses the same box as the hover test, so only a click on the title letter
				// toggles the channel.
				if ((e.X >= 2) && (e.X <= 26) && (e.Y >= 6) && (e.Y <= 30))
				{
					IsActive = !IsActive;
					// These arguments carry only this panel's state; the parent handler ignores
					// them and reads all four panels.
					OnActiveChanged(new ActiveChangedEventArgs(IsActive));
				}
			}
			
			// on active changed
			private void OnActiveChanged(ActiveChangedEventArgs e)
			{
				// check whether event handlers exist
				if (ActiveChanged != null)
				{
					// fire event
					ActiveChanged(this, e);
				}
			}

			// on coupling changed
			private void OnCouplingChanged(CouplingChangedEventArgs e)
			{
				// check whether event handlers exist
				if (CouplingChanged != null)
				{
					// fire event
					CouplingChanged(this, e);
				}
			}

			// on invert changed
			private void OnInvertChanged(InvertChangedEventArgs e)
			{
				// check whether event handlers exist
				if (InvertChanged != null)
				{
					// fire event
					InvertChanged(this, e);
				}
			}

			// on signal changed
			private void OnSignalChanged(SignalChangedEventArgs e)
			{
				// check whether event handlers exist
				if (SignalChanged != null)
				{
					// fire event
					SignalChanged(this, e);
				}
			}

			#endregion
			
			#region declaration of control methods

			// button AC DC click
			private void ButtonACDC_Click(object sender, EventArgs e)
			{
				// sender is 'AC/DC' button
				Button button = sender as Button;
	
				// check whether cast is ok
				if (button != null)
				{
					IsDC = !IsDC;

					// The button text follows the new state, so it reads DC when IsDC is true and
					// AC otherwise.
					button.Text = IsDC ? @"DC" : @"AC";

					OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
				}
			}

			// button invert click
			private void ButtonInvert_Click(object sender, EventArgs e)
			{
				// sender is 'invert' button
				Button button = sender as Button;
	
				// check whether cast is ok
				if (button != null)
				{
					IsInverted = !IsInverted;

					// The image follows the new state, using the two bitmaps loaded in the
					// constructor.
					button.Image = IsInverted ? BmpInv : BmpNoninv;

					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}
			}

			// button up and down click
			private void ButtonUpDown_Click(object sender, EventArgs e)
			{
				// sender is 'up' or 'down' button
				Button button = sender as Button;
	
				// check whether cast is ok
				if (button != null)
				{
					// The switch keys on the Name strings set in the constructor, so renaming a
					// button without changing these cases makes clicks do nothing.
					switch (button.Name)
					{
						case @"ButtonDown":
							//increment range index
							RangeIndex++;
							break;
						case @"ButtonUp":
							//decrement range index
							RangeIndex--;
							break;
					}

					//make sure range index is in between allowed range
					if (RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1)
					{
						RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
					}

					if (RangeIndex < 0)
					{
						RangeIndex = 0;
					}
					
					//enable or disable up and down buttons
					ButtonDown.Enabled = (RangeIndex == LabelValueStrings[(int)SignalMode].Length - 1) ? false : true;
					ButtonUp.Enabled = (RangeIndex == 0) ? false : true;
					
					//set the value label
					LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];

					// raise event property change
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
				}
			}

			// combo box selected value changed
			private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
			{
				// sender is 'signal mode' combo box
				ComboBox comboBox = sender as ComboBox;

				// check whether cast is ok
				if (comboBox != null)
				{
					// reset range index
					RangeIndex = 0;

					// reset value label
					LabelValue.Text = LabelValueStrings[comboBox.SelectedIndex][RangeIndex];

					// enable or disable up and down buttons
					ButtonDown.Enabled = true;
					ButtonUp.Enabled = false;

					// set the signal mode
					switch (comboBox.SelectedIndex)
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

					// raise event property change
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));

				}
			}

			#endregion

			#region declaration of event classes

			// active changed event arguments
			public class ActiveChangedEventArgs : EventArgs
			{
				// is active
				public readonly bool IsActive;

				// active changed event arguments(ActiveChangedEventArgs) non default constructor prototion
				public ActiveChangedEventArgs(bool isActive)
				{
					IsActive = isActive;
				}
			}

			// coupling changed event arguments
			public class CouplingChangedEventArgs : EventArgs
			{
				// is DC
				public readonly bool IsDC;

				// coupling changed event arguments(CouplingChangedEventArgs) non default constructor prototion
				public CouplingChangedEventArgs(bool isDC)
				{
					IsDC = isDC;
				}
			}

			// invert changed event arguments
			public class InvertChangedEventArgs : EventArgs
			{
				// is inverted
				public readonly bool IsInverted;

				// invert changed event arguments(InvertChangedEventArgs) non default constructor prototion
				public InvertChangedEventArgs(bool isInverted)
				{
					IsInverted = isInverted;
				}
			}

			// signal changed event arguments
			public class SignalChangedEventArgs : EventArgs
			{
				// range index
				public readonly int Index;
				
				// signal mode
				public readonly SignalMode Mode;

				// signal changed event arguments(SignalChangedEventArgs) non default constructor prototion
				public SignalChangedEventArgs(int index, SignalMode mode)
				{
					Index = index;
					Mode = mode;
				}
			}

			#endregion

			#region declaration of attached event delegates

			// 'active changed' event handler
			public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);

			// 'coupling changed' event handler
			public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);

			// 'invert changed' event handler
			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

			// 'signal changed' event handler
			public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

			#endregion
		} //end declaration of ChannelPanel class

		#endregion

		#region declaration of TimePanel class

		// time panel
		private class TimePanel : Panel //begin declaration of TimePanel class
		{
			#region declaration of instance veriables

			// index of time property
			private int Index;
			
			// left and right buttons
			private Button ButtonLeft;
			private Button ButtonRight;

			// time label
			private Label LabelValue;
			
			// label value strings
			private string[] LabelValueStrings;

			#endregion

			#region declaration of default constructor

			// time panel(TimePanel) default constructor
			public TimePanel() : base() //begin default constructor
			{
				// initialize the local variables
				GroupBox groupBox = new GroupBox();

				// initialize the instance variables
				ButtonLeft = new Button();
				ButtonRight = new Button();
				LabelValue = new Label();
				Index = 0;

				// initialize the label value strings
				LabelValueStrings = new string[8] {@"30 s", @"60 s", @"120 s", @"5 min", @"10 min", @"20 min", @"50 min", @"100 min"};

				// set the group box properties
				groupBox.Text = AppStrings.TimePanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10, 0);

				// add controls to group box
				groupBox.Controls.Add(ButtonLeft);
				groupBox.Controls.Add(ButtonRight);
				groupBox.Controls.Add(LabelValue);

				// set the left button properties
				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), @"Pictures.LeftArrow.png"));
				// Left starts disabled because Index 0 is the first entry.
				ButtonLeft.Enabled = false;
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);

				// set the right button properties
				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), @"Pictures.RightArrow.png"));
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200, 26);

				// register the left and right buttons click event handler
				ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);
				ButtonRight.Click += new EventHandler(ButtonLeftRight_Click);

				// set the label value properties
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(96, 23);
				LabelValue.Location = new Point(98, 27);

				//set the panel properties
				Size = new Size(302, groupBox.Bottom);

				//add controls to panel
				Controls.Add(groupBox);
			} //end default constructor			

			#endregion
			
			#region declaration of public events

			// time changed event
			public event TimeChangedEventHandler TimeChanged; 

			#endregion
			
			#region declaration of public methods

			// reset
			public void Reset()
			{
				ButtonLeft.Enabled = false;
				ButtonRight.Enabled = true;
				Index = 0;
				LabelValue.Text = LabelValueStrings[Index];
			}

			// enable buttons
			public void EnableButtons()
			{
				// This restores each button only where a step is possible. For example, at index 7
				// Right stays disabled.
				if (Index != 0)
				{
					ButtonLeft.Enabled = true;
				}
				
				if (Index != LabelValueStrings.Length - 1)
				{
					ButtonRight.Enabled = true;
				}
			}

			// disable buttons
			public void DisableButtons()
			{
				ButtonLeft.Enabled = false;
				ButtonRight.Enabled = false;
			}

			// button left perform click
			public void ButtonLeftPerformClick()
			{
				ButtonLeft.PerformClick();
			}

			// button right perform click
			public void ButtonRightPerformClick()
			{
				ButtonRight.PerformClick();
			}

			#endregion

			#region declaration of event handling methods

			// on time changed
			private void OnTimeChanged(TimeChangedEventArgs e)
			{
				// check whether event handlers exist
				if (TimeChanged != null)
				{
					// fire event
					TimeChanged(this, e);
				}
			}

			#endregion
			
			#region declaration of control methods

			// button left and right click
			private void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				// sender is 'left' or 'right' button
				Button button = sender as Button;
	
				// check whether cast is ok
				if (button != null)
				{
					// This switch matches the Name strings set in the constructor.
					switch (button.Name)
					{
						case @"ButtonLeft":
							Index--;
							break;
						case @"ButtonRight":
							Index++;
							break;
					}

					//assure that index is in allowed range
					if (Index < 0)
					{
						Index = 0;
					}
					if (Index > LabelValueStrings.Length - 1)
					{
						Index = LabelValueStrings.Length - 1;
					}
					
					//update label
					LabelValue.Text = LabelValueStrings[Index];
					
					//check left and right buttons enabled state
					ButtonLeft.Enabled = (Index == 0) ? false : true;
					ButtonRight.Enabled = (Index == LabelValueStrings.Length - 1) ? false : true;

					// raise event property change
					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}

			#endregion
			
			#region declaration of event classes

			// time changed event arguments
			public class TimeChangedEventArgs : EventArgs
			{
				// time index
				public readonly int TimeIndex; 

				// time changed event arguments(TimeChangedEventArgs) non default constructor prototion
				public TimeChangedEventArgs(int timeIndex)
				{
					TimeIndex = timeIndex;
				}
			}

			#endregion

			#region declaration of attached event delegates

			// 'time changed' event handler
			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

			#endregion
		} //end declaration of TimePanel class

		#endregion
		
		#endregion
	}
}
