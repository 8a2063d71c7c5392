/*
 * Builds a control strip of four stacked channel panels and one time panel, and passes their
 * settings on as events of this panel. Each ChannelPanel raises an event that carries only its own
 * new value. The outer handlers ignore that value and re-read all four channels to raise one
 * combined event. Keyboard commands from EventManager toggle, focus or step the channels and the
 * time scale, but only while the panel has a parent. When a parent is set, every current setting
 * is raised once so that subscribers start in step, and OnResize restacks the panels whenever a
 * channel's height changes.
 */
namespace IXVOTIX
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	public class PanelControlStreamDemo : Panel
	{
		/// <summary>
		/// Gates the keyboard handler. ParentChanged sets it to true only when it finds a parent,
		/// so key commands are ignored while the panel is detached.
		/// </summary>
		private bool IsEventHandlersEnabled = false;
		/// <summary>
		/// Copy of the time panel's index. It starts at 1 to match TimePanel's initial Index, so
		/// the values raised in ParentChanged report the right step before any click.
		/// </summary>
		private int TimeIndex = 1;

		private Label TitleLabel;
		private ChannelPanel ChannelPanelA, ChannelPanelB, ChannelPanelC, ChannelPanelD;
		private TimePanel TimePan;

		public PanelControlStreamDemo() : base()
		{

			TitleLabel = new Label();
			TitleLabel.Text = AppStrings.PanelControlStreamTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);


            // The indexes 0 to 3 choose the title letter and drawing color inside ChannelPanel.
            // All four channels start active, and only A holds key focus, so Up and Down go to A
            // until Ctrl plus a letter moves the focus.
            ChannelPanelA = new ChannelPanel(0);
			ChannelPanelA.IsActive = true;
			ChannelPanelB = new ChannelPanel(1);
			ChannelPanelB.IsActive = true;
			ChannelPanelC = new ChannelPanel(2);
			ChannelPanelC.IsActive = true;
            ChannelPanelD = new ChannelPanel(3);
			ChannelPanelD.IsActive = true;
			ChannelPanelA.IsKeyFocused = true;
			// Every channel shares each handler, because the handlers read all four panels rather
			// than the sender.
			ChannelPanelA.ActiveChanged += this.ChannelPanel_ActiveChanged;
			ChannelPanelB.ActiveChanged += this.ChannelPanel_ActiveChanged;
			ChannelPanelC.ActiveChanged += this.ChannelPanel_ActiveChanged;
			ChannelPanelD.ActiveChanged += this.ChannelPanel_ActiveChanged;
			ChannelPanelA.CouplingChanged += this.ChannelPanel_CouplingChanged;
			ChannelPanelB.CouplingChanged += this.ChannelPanel_CouplingChanged;
			ChannelPanelC.CouplingChanged += this.ChannelPanel_CouplingChanged;
			ChannelPanelD.CouplingChanged += this.ChannelPanel_CouplingChanged;
			ChannelPanelA.InvertChanged += this.ChannelPanel_InvertChanged;
			ChannelPanelB.InvertChanged += this.ChannelPanel_InvertChanged;
			ChannelPanelC.InvertChanged += this.ChannelPanel_InvertChanged;
			ChannelPanelD.InvertChanged += this.ChannelPanel_InvertChanged;
			ChannelPanelA.SignalChanged += this.ChannelPanel_SignalChanged;
			ChannelPanelB.SignalChanged += this.ChannelPanel_SignalChanged;
			ChannelPanelC.SignalChanged += this.ChannelPanel_SignalChanged;
			ChannelPanelD.SignalChanged += this.ChannelPanel_SignalChanged;

            TimePan = new TimePanel();
			TimePan.TimeChanged += this.TimePan_TimeChanged;


			// Child positions are not set in this constructor; OnResize computes them from the
			// current channel heights.
			this.Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;

			// The key handler checks IsEventHandlersEnabled before acting, while the preferences
			// handler runs whether or not the panel has a parent.
			ParentChanged += this.PanelControlStream_ParentChanged;
			EventManager.MainFormKeyCommand += this.EventManager_MainFormKeyCommand;
			EventManager.MainFormPreferencesChanged += this.EventManager_MainFormPreferencesChanged;

			Controls.Add(TitleLabel);
			Controls.Add(ChannelPanelA);
			Controls.Add(ChannelPanelB);
			Controls.Add(ChannelPanelC);
			Controls.Add(ChannelPanelD);
			Controls.Add(TimePan);
		}

		// ==========================================================================================
		// PROTECTED METHODS

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;

			// Horizontal gradient from the dark control color to the plain control color across
			// the width, drawn as a 3-pixel bar at y 24. That is just under the title label, which
			// ends at 2 + 22 = 24.
			LinearGradientBrush mybrush = new LinearGradientBrush(new Point(4, 0), new Point(ClientSize.Width-4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
			g.FillRectangle(mybrush, 4, 24, ClientSize.Width-9, 3);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Stacks the channels top to bottom using each one's current height. With all active
			// (height 94), A sits at 24 + 6 = 30, B at 124, C at 218, D at 312 and the time panel
			// at 406 + 8 = 414. If A is inactive (height 35), B moves up to 65.
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
			ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
            ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
			TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
		}

		// ==========================================================================================
		// EVENTS

		public event ActiveChangedEventHandler ActiveChanged;
		public event CouplingChangedEventHandler CouplingChanged;
		public event InvertChangedEventHandler InvertChanged;
		public event SignalChangedEventHandler SignalChanged;
		public event TimeChangedEventHandler TimeChanged;


		// ==========================================================================================
		// EVENT-INVOKING METHODS

		private void OnActiveChanged(ActiveChangedEventArgs e)
		{
			// These raisers skip the call when nothing is subscribed, so raising before anyone
			// listens is harmless.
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

		// ==========================================================================================
		// EVENT-HANDLING METHODS

		private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
		{
			// The sender's own args are discarded and a snapshot of all four channels goes out.
			// OnResize then restacks, because the toggled channel switched between heights 94 and
			// 35.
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
			// Sends the four range indexes first and the four modes second, each group in A to D
			// order.
			OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex,
				ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
		}

		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			// Stored so that a later reattach can raise the current time step again.
			TimeIndex = e.TimeIndex;
			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}

		private void PanelControlStream_ParentChanged(object sender, EventArgs e)
		{
			// On attach, key handling is switched on and all five events are raised with the
			// current values. Whatever listens to this panel then starts from its state without
			// waiting for a user change.
			if (this.Parent != null)
			{
				IsEventHandlersEnabled = true;
				OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
				OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, ChannelPanelC.IsDC, ChannelPanelD.IsDC));
				OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, ChannelPanelC.IsInverted, ChannelPanelD.IsInverted));
				OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex,
					ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
			}
			else
			{
				// Detaching only disables key handling; no event is raised.
				IsEventHandlersEnabled = false;
			}
		}

		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			if (!IsEventHandlersEnabled)
			{
				return;
			}

			// A plain A to D key toggles a channel. Setting IsActive directly does not raise the
			// channel's own ActiveChanged, so the combined event and the restack are done here
			// instead.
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
            // Ctrl plus a letter moves key focus to that channel and clears it on the others, but
            // only when that channel is active. Trying to focus an inactive channel changes
            // nothing, and the old focus stays.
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
			// Up goes to the first focused channel in A to D order. It lowers RangeIndex, moving
			// toward the first, widest entry of the range row, for example from "±10 V" back to
			// "±20 V".
			if (e.KeyData == Keys.Up)
			{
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
			// Down raises RangeIndex, moving toward the later, narrower entries of the row.
			if (e.KeyData == Keys.Down)
			{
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
			// Left and Right step the time panel through its own buttons, so clamping, button
			// enabling and TimeChanged come from the same click handler the mouse uses.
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
			// Repaints the channel panels so their OnPaint reads AppMainForm's channel colors
			// again.
			ChannelPanelA.Refresh();
			ChannelPanelB.Refresh();
			ChannelPanelC.Refresh();
			ChannelPanelD.Refresh();
		}

		// ==========================================================================================
		// NESTED TYPES


		private class ChannelPanel : Panel
		{
			/// <summary>
			/// The initial values match what the constructor shows: "DC" text, the non-inverted
			/// image, the first range and the first combo entry.
			/// </summary>
			private bool isActive = true;
			private bool isKeyFocused = false;
			private bool isDC = true;
			private bool isInverted = false;
			/// <summary>
			/// 0 to 3 selects the title and color; any other value falls back to A's title and
			/// color.
			/// </summary>
			private int ChannelIndex;
			private int rangeIndex = 0;
			private SignalMode signalMode = SignalMode.Voltage1;

			/// <summary>
			/// Two outlines are kept. The active one frames the whole 94-pixel panel, the inactive
			/// one is only the top line, and BoundPath points at whichever one IsActive last chose.
			/// </summary>
			private GraphicsPath BoundActivePath = new GraphicsPath();
			private GraphicsPath BoundInactivePath = new GraphicsPath();
			private GraphicsPath BoundPath;

			private string Title;
			private PointF TitleLocation;
			private Button ButtonDown = new Button();
			private Button ButtonUp = new Button();
			private Button ButtonACDC = new Button();
			private Button ButtonInvert = new Button();
			private Label LabelValue = new Label();
			private ComboBox CbSignal = new ComboBox();
			private Bitmap BmpNoninv;
			private Bitmap BmpInv;

			/// <summary>
			/// One row per signal mode, with entries ordered from widest to narrowest range.
			/// RangeIndex indexes within a row, and rows differ in length (eight, five or four
			/// entries), so the index is clamped against the current row.
			/// </summary>
			private string[][] LabelValueStrings = {
				new string[] {"±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V"},
				new string[] {"±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V"},
				new string[] {"±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V"},
				new string[] {"±20 A", "±10 A", "±5 A", "±2 A", "±1 A"},
				new string[] {"±100 A", "±50 A", "±20 A", "±10 A"},
				new string[] {"±1 kA", "±500 A", "±200 A", "±100 A"},};


			public ChannelPanel(int index) : base()
			{
				ToolTip toolTip = new ToolTip();

				ChannelIndex = index;

				// Indexes outside 0 to 3 fall back to title A.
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

					default :
						Title = "A";
						break;
				}

				// Traces a rounded frame: down the left edge, around the bottom-left corner,
				// across the bottom, up the right side, and back along the top to x 30. The
				// top-left corner stays open for the title letter.
				BoundActivePath.AddLine(10,32, 10,85);
				BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 90, 293, 90);
				BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 85, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);
				BoundPath = BoundActivePath;

				// The inactive outline keeps only the top line, to match the 35-pixel collapsed
				// height.
				BoundInactivePath.AddLine(30, 16, 298, 16);

				// ButtonUpDown_Click switches on this name, so renaming the button stops it from
				// stepping.
				ButtonDown.Name = "ButtonDown";
				// Loads an embedded resource named relative to this type's namespace and draws it
				// into a new Bitmap.
				ButtonDown.Image = new Bitmap(new Bitmap(GetType(), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(56, 25);
				ButtonDown.Location = new Point(48, 28);
				ButtonDown.Click += this.ButtonUpDown_Click;

				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(GetType(), "Pictures.UpArrow.png"));
				// Starts disabled because RangeIndex 0 is already the first entry of the row.
				ButtonUp.Enabled = false;
				ButtonUp.Size = new Size(56, 25);
				ButtonUp.Location = new Point(187, 28);
				ButtonUp.Click += this.ButtonUpDown_Click;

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
				ButtonACDC.Click += this.ButtonACDC_Click;
				// One ToolTip, created in this constructor, serves both buttons. Its text is set
				// on mouse enter and cleared on mouse leave.
				ButtonACDC.MouseEnter += delegate(object sender, EventArgs e)
				{
					toolTip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);
				};
				ButtonACDC.MouseLeave += delegate(object sender, EventArgs e)
				{
					toolTip.SetToolTip(ButtonACDC, null);
				};

				// Both images are loaded once so the invert button can swap between them without
				// reloading.
				BmpNoninv = new Bitmap(new Bitmap(GetType(), "Pictures.Noninv.png"));
				BmpInv = new Bitmap(new Bitmap(GetType(), "Pictures.Inv.png"));

				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 58);
				ButtonInvert.Click += this.ButtonInvert_Click;
				ButtonInvert.MouseEnter += delegate(object sender, EventArgs e)
				{
					toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);
				};
				ButtonInvert.MouseLeave += delegate(object sender, EventArgs e)
				{
					toolTip.SetToolTip(ButtonInvert, null);
				};

				CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
				CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
				// Set before the SelectedIndexChanged subscription below, so construction raises
				// no SignalChanged.
				CbSignal.SelectedIndex = 0;
				CbSignal.Size = new Size(220, 23);
				CbSignal.Location = new Point(22, 58);
				CbSignal.SelectedIndexChanged += this.CbSignal_SelectedIndexChanged;

				// 94 is the same height IsActive uses for an active channel.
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

			// ==========================================================================================
			// PROPERTIES

			public bool IsActive
			{
				get {return isActive;}
				set
				{
					// Sets height 94 or 35 with the matching outline, shows or hides every child
					// control, and repaints. It raises no event, so callers that need one raise it
					// themselves.
					isActive = value;
					if (value == true)
					{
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

					this.Refresh();
				}
			}
			public bool IsKeyFocused
			{
				get {return isKeyFocused;}
				set	{isKeyFocused = value;}
			}
			/// <summary>
			/// These setters only store the value. They do not change button text, images or the
			/// label, so assigning them from outside leaves the controls showing the old state.
			/// </summary>
			public bool IsDC
			{
				get {return isDC;}
				set {isDC = value;}
			}
			public bool IsInverted
			{
				get {return isInverted;}
				set {isInverted = value;}
			}
			public int RangeIndex
			{
				get {return rangeIndex;}
				set {rangeIndex = value; }
			}
			public SignalMode SignalMode
			{
				get {return signalMode;}
 				set {signalMode = value;}
			}

			// ==========================================================================================
			// REGULAR METHODS

			public void Reset()
			{
				// Restores the values through the properties, then updates the controls by hand,
				// since the setters do not touch them. Coupling comes back as AC here, and the
				// button text is set to match.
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
				// This raises SelectedIndexChanged only if another entry was selected, and that
				// handler then raises SignalChanged. The other steps in Reset raise no events.
				CbSignal.SelectedIndex = 0;

				// Undoes any hover offset left on the title.
				TitleLocation = new PointF(0, 0);
			}

			public void ButtonUpPerformClick()
			{
				// Lets keyboard commands reuse the click handlers, so clamping, button enabling
				// and events stay in one place.
				ButtonUp.PerformClick();
			}

			public void ButtonDownPerformClick()
			{
				ButtonDown.PerformClick();
			}

			// ==========================================================================================
			// PROTECTED METHODS

			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;

				Color color;
				// Same index-to-color mapping as the title switch, with A's color as the fallback.
				switch (ChannelIndex)
				{
					case 0:	color = AppMainForm.ColorA;	break;
					case 1:	color = AppMainForm.ColorB;	break;
					case 2:	color = AppMainForm.ColorC;	break;
					case 3:	color = AppMainForm.ColorD;	break;
					default : color = AppMainForm.ColorA; break;
				}

				// Title letter at TitleLocation, which is shifted one pixel while hovered, then
				// the current outline drawn in the same color with a 3-pixel pen.
				g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(color), TitleLocation);
				g.DrawPath(new Pen(color, 3), BoundPath);
            }

			protected override void OnMouseMove(MouseEventArgs e)
			{
				// смещение заголовка при наведении
				if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
				{
					TitleLocation = new PointF(1, 1);
				}
				else
				{
					TitleLocation = new PointF(0, 0);
				}
				// Invalidates only the title area, which covers the 2..26 by 6..30 hot zone, so
				// mouse movement does not repaint the whole panel.
				Rectangle rectangle = new Rectangle(2, 6, 26, 26);
				Invalidate(rectangle);
			}

			protected override void OnMouseClick(MouseEventArgs e)
			{
				// активация канала
				if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
				{
					// Clicking the title toggles the channel. Unlike the keyboard path, this
					// raises ActiveChanged, and the outer panel turns that into a combined event
					// and a restack.
					IsActive = !isActive;
					OnActiveChanged(new ActiveChangedEventArgs(IsActive));
				}
			}

			// ==========================================================================================
			// EVENTS

			public event ActiveChangedEventHandler ActiveChanged;
			public event CouplingChangedEventHandler CouplingChanged;
			public event InvertChangedEventHandler InvertChanged;
			public event SignalChangedEventHandler SignalChanged;


			// ==========================================================================================
			// EVENT-INVOKING METHODS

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

			// ==========================================================================================
			// EVENT-HANDLING METHODS

			private void ButtonACDC_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					// Toggles first, then relabels from the new value, so the text always shows
					// the current coupling before the event goes out.
					IsDC = !IsDC;
					button.Text = IsDC ? "DC" : "AC";
					OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
				}
			}

			private void ButtonInvert_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					// Swaps between the two preloaded images according to the new state.
					IsInverted = !IsInverted;
					button.Image = IsInverted ? BmpInv : BmpNoninv;
					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}
			}

			private void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					// Down increases the index (narrower range) and Up decreases it. The names
					// come from the constructor, and any other name leaves the index unchanged.
					switch (button.Name)
					{
						case "ButtonDown":
							RangeIndex++;
							break;
						case "ButtonUp":
							RangeIndex--;
							break;
					}
					// Clamps into the current mode's row. For example, in a four-entry row at
					// index 3, Down gives 4, which is clamped back to 3.
					if (RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1)
					{
						RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
					}
					if (RangeIndex < 0)
					{
						RangeIndex = 0;
					}
					// Disables each button at its end of the row. In the four-entry example, index
					// 3 disables Down and index 0 disables Up.
					ButtonDown.Enabled = (RangeIndex == LabelValueStrings[(int)(SignalMode)].Length - 1) ? false : true;
					ButtonUp.Enabled = (RangeIndex == 0) ? false : true;
					LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];
					// Raised on every click, including one where clamping left the index
					// unchanged.
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
				}
			}

			private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox cbSignal = sender as ComboBox;
				if (cbSignal != null)
				{
					// A mode change restarts at the first range, because the new row may be
					// shorter than the old index allows.
					RangeIndex = 0;
					// The label row is chosen by SelectedIndex here, while ButtonUpDown_Click uses
					// (int)SignalMode. Combo order, mode values and table rows must therefore stay
					// aligned.
					LabelValue.Text = LabelValueStrings[cbSignal.SelectedIndex][RangeIndex];
					ButtonDown.Enabled = true;
					ButtonUp.Enabled = false;
					// Combo entries map to modes in order, and any other index falls back to
					// Voltage1.
					switch (cbSignal.SelectedIndex)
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
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
				}
			}

			// ==========================================================================================
			// NESTED TYPES

			public class ActiveChangedEventArgs : EventArgs
			{

				/// <summary>
				/// Each args class carries only this channel's new value. The outer panel's
				/// handlers ignore it and read the channel properties directly.
				/// </summary>
				public readonly bool IsActive;

				public ActiveChangedEventArgs(bool isActive)
				{
					IsActive = isActive;
				}
			}

			public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);

			public class CouplingChangedEventArgs : EventArgs
			{

				public readonly bool IsDC;

				public CouplingChangedEventArgs(bool isDC)
				{
					IsDC = isDC;
				}
			}

			public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);

			public class InvertChangedEventArgs : EventArgs
			{

				public readonly bool IsInverted;

				public InvertChangedEventArgs(bool isInverted)
				{
					IsInverted = isInverted;
				}
			}

			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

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

			public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);
		}

		private class TimePanel : Panel
		{
			/// <summary>
			/// Position in LabelValueStrings. It starts at 1 and the click handler keeps it in
			/// 0..6.
			/// </summary>
			private int Index = 1;
			private Button ButtonLeft, ButtonRight;
			private Label LabelValue;

			/// <summary>
			/// Seven steps in increasing order. Left moves toward shorter times and Right toward
			/// longer ones.
			/// </summary>
			private string[] LabelValueStrings = {"1 s", "2 s", "5 s", "10 s", "20 s", "50 s", "100 s"};

			public TimePanel() : base()
			{
				GroupBox gbox = new GroupBox();
				gbox.Text = AppStrings.TimePanelTitleText;
				gbox.Size = new Size(288, 60);
				gbox.Location = new Point(10, 0);

				ButtonLeft = new Button();
				ButtonRight = new Button();
				LabelValue = new Label();

				gbox.Controls.Add(ButtonLeft);
				gbox.Controls.Add(ButtonRight);
				gbox.Controls.Add(LabelValue);

				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(GetType(), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += this.ButtonLeftRight_Click;

				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(GetType(), "Pictures.RightArrow.png"));
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200, 26);
				ButtonRight.Click += this.ButtonLeftRight_Click;

				// Shows the entry at the starting index 1 ("2 s").
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(96, 23);
				LabelValue.Location = new Point(98, 27);

				// Height follows the group box: 0 + 60 = 60.
				Size = new Size(302, gbox.Bottom);
				Controls.Add(gbox);
			}

			// ==========================================================================================
			// EVENTS

			public event TimeChangedEventHandler TimeChanged;

			// ==========================================================================================
			// REGULAR METHODS

			public void Reset()
			{
				// Puts Index back to 1 and enables both buttons, since 1 is at neither end. It
				// raises no TimeChanged, so listeners and the outer TimeIndex keep their old
				// values.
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

			// ==========================================================================================
			// EVENT-INVOKING METHODS

			private void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (TimeChanged != null)
				{
					TimeChanged(this, e);
				}
			}

			// ==========================================================================================
			// EVENT-HANDLING METHODS

			private void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					// Left decrements and Right increments. At 6 ("100 s"), Right gives 7, which
					// is clamped to 6, and ButtonRight is then disabled.
					switch (button.Name)
					{
						case "ButtonLeft":
							Index--;
							break;
						case "ButtonRight":
							Index++;
							break;
					}
					if (Index < 0)
					{
						Index = 0;
					}
					if (Index > LabelValueStrings.Length - 1)
					{
						Index = LabelValueStrings.Length - 1;
					}
					LabelValue.Text = LabelValueStrings[Index];
					ButtonLeft.Enabled = (Index == 0) ? false : true;
					ButtonRight.Enabled = (Index == LabelValueStrings.Length - 1) ? false : true;
					// Raised after every click, even when clamping left Index unchanged.
					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}

			// ==========================================================================================
			// NESTED TYPES

			public class TimeChangedEventArgs : EventArgs
			{

				/// <summary>
				/// Index into the seven-entry table, always within 0..6 when raised by the click
				/// handler.
				/// </summary>
				public readonly int TimeIndex;

				public TimeChangedEventArgs(int timeIndex)
				{
					TimeIndex = timeIndex;
				}
			}

			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
		}
	}
}
