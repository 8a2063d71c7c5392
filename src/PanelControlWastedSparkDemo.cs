/*
 * Builds the control panel for a wasted-spark ignition view: four stacked channel strips with
 * invert buttons, a voltage-range selector, a time-base selector and a trigger-edge selector. Each
 * nested sub-panel raises its own event. The outer panel turns each one into one of its four
 * public events, copying a single range index or edge flag to all four channels and filling in
 * fixed values for signal mode, sync mode, sync channel and levels. When the panel gets a parent
 * it enables keyboard handling and raises all four events with its cached state so listeners start
 * in sync. Arrow keys from the main form are routed through the sub-panels' own buttons, so they
 * get the same clamping and events as mouse clicks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX {
	public class PanelControlWastedSparkDemo: Panel {
		/// <summary>
		/// IsEventHandlersEnabled gates the main-form key commands and changes only in the
		/// ParentChanged handler. IsFront caches the last edge so it can be raised again when the
		/// panel is attached.
		/// </summary>
		private bool
			IsEventHandlersEnabled = false,
			IsFront = true;
		/// <summary>
		/// These mirror the sub-panels' starting indices (RangePanel 2, TimePanel 3) and are raised
		/// again on attach, so they must match those defaults until the first change event updates
		/// them.
		/// </summary>
		private int
			RangeIndex = 2,
			TimeIndex = 3;
		private Label TitleLabel = new Label();
		private ChannelPanel ChannelPanelA = new ChannelPanel(0);
		private ChannelPanel ChannelPanelB = new ChannelPanel(1);
		private ChannelPanel ChannelPanelC = new ChannelPanel(2);
		private ChannelPanel ChannelPanelD = new ChannelPanel(3);
		private Bitmap BmpNoninv, BmpInv;
		private RangePanel RangePan = new RangePanel();
		private TimePanel TimePan = new TimePanel();
		private SynchroPanel SynchroPan = new SynchroPanel();

		public PanelControlWastedSparkDemo() {
			ToolTip toolTip = new ToolTip();
			BmpNoninv = new Bitmap(new Bitmap(typeof(PanelControlWastedSparkDemo), "Pictures.Noninv.png"), new Size(22, 10));
			BmpInv = new Bitmap(new Bitmap(typeof(PanelControlWastedSparkDemo), "Pictures.Inv.png"), new Size(22, 10));
			TitleLabel.Text = AppStrings.PanelControlWastedSparkTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);
			// Each channel strip starts at the previous one's Bottom; with the 64-pixel strip
			// height, B, C and D start 64, 128 and 192 pixels below A.
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
			ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
			ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
			ChannelPanelA.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelB.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelC.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelD.InvertChanged += ChannelPanel_InvertChanged;
			// The range, time and synchro panels follow the channels with 8, 10 and 10 pixel gaps,
			// again chained on each previous Bottom.
			RangePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
			RangePan.RangeChanged += RangePan_RangeChanged;
			TimePan.Location = new Point(4, RangePan.Bottom + 10);
			TimePan.TimeChanged += TimePan_TimeChanged;
			SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
			SynchroPan.EdgeChanged += SynchroPan_EdgeChanged;
			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;
			// Attaching to a parent is what triggers the initial broadcast of all settings.
			ParentChanged += PanelControlWastedSpark_ParentChanged;
			// Key commands come from the main form's static EventManager, so they arrive whether
			// or not this panel has focus; the handler uses IsEventHandlersEnabled to ignore them
			// while the panel is detached.
			EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
			EventManager.MainFormPreferencesChanged += EventManager_MainFormPreferencesChanged;
			Controls.Add(TitleLabel);
			Controls.Add(ChannelPanelA);
			Controls.Add(ChannelPanelB);
			Controls.Add(ChannelPanelC);
			Controls.Add(ChannelPanelD);
			Controls.Add(RangePan);
			Controls.Add(TimePan);
			Controls.Add(SynchroPan);
		}

		/// <summary>
		/// These are the outward interface: listeners get full four-channel snapshots built from
		/// the sub-panels' single-value events.
		/// </summary>
		public event InvertChangedEventHandler InvertChanged;
		public event SignalChangedEventHandler SignalChanged;
		public event TimeChangedEventHandler TimeChanged;
		public event SynchroChangedEventHandler SynchroChanged;

		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;
			// Draws a 3-pixel separator at y 24, directly under the title label (top 2 plus height
			// 22), fading from ControlDarkDark on the left to Control on the right.
			LinearGradientBrush br = new LinearGradientBrush(new Point(4, 0), new Point(ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
			g.FillRectangle(br, 4, 24, ClientSize.Width - 9, 3);
		}

		/// <summary>
		/// Each On... method raises its event only when at least one handler is attached.
		/// </summary>
		private void OnInvertChanged(InvertChangedEventArgs e) {
			if (InvertChanged != null)
				InvertChanged(this, e);
		}

		private void OnSignalChanged(SignalChangedEventArgs e) {
			if (SignalChanged != null)
				SignalChanged(this, e);
		}

		private void OnTimeChanged(TimeChangedEventArgs e) {
			if (TimeChanged != null)
				TimeChanged(this, e);
		}

		private void OnSynchroChanged(SynchroChangedEventArgs e) {
			if (SynchroChanged != null)
				SynchroChanged(this, e);
		}

		/// <summary>
		/// The sub-panel's own argument is ignored; all four channels' current IsInverted values
		/// are read instead, so every event carries the full inversion state.
		/// </summary>
		private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e) {
			OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, ChannelPanelC.IsInverted, ChannelPanelD.IsInverted));
		}

		private void RangePan_RangeChanged(object sender, RangePanel.RangeChangedEventArgs e) {
			RangeIndex = e.RangeIndex;
			// One range index is applied to all four channels, each with the fixed Voltage10000
			// signal mode.
			OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex, e.RangeIndex, e.RangeIndex, e.RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
		}

		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e) {
			TimeIndex = e.TimeIndex;
			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}

		private void SynchroPan_EdgeChanged(object sender, SynchroPanel.EdgeChangedEventArgs e) {
			IsFront = e.IsFront;
			// Sync mode is always Auto on channel A with both levels 0; the chosen edge is copied
			// to all four channel slots.
			OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, e.IsFront, e.IsFront, e.IsFront, e.IsFront, 0d, 0d));
		}

		private void PanelControlWastedSpark_ParentChanged(object sender, EventArgs e) {
			// On attach, all four events fire in this order with the cached state. Because the
			// sub-panels' own events update the cached fields first, re-attaching replays the
			// latest settings rather than the defaults.
			if (Parent != null) {
				IsEventHandlersEnabled = true;
				OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, ChannelPanelC.IsInverted, ChannelPanelD.IsInverted));
				OnSignalChanged(new SignalChangedEventArgs(RangeIndex, RangeIndex, RangeIndex, RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
				OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, IsFront, IsFront, IsFront, IsFront, 0d, 0d));
			} else
				IsEventHandlersEnabled = false;
		}

		/// <summary>
		/// Up and Down map to the range buttons and Left and Right to the time buttons. For
		/// example, Up at range index 2 moves to index 1, from ±20 kV to ±50 kV. KeyData is
		/// compared exactly, so arrows held with a modifier key do nothing.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e) {
			if (!IsEventHandlersEnabled)
				return;
			if (e.KeyData == Keys.Up)
				RangePan.ButtonUpPerformClick();
			if (e.KeyData == Keys.Down)
				RangePan.ButtonDownPerformClick();
			if (e.KeyData == Keys.Left)
				TimePan.ButtonLeftPerformClick();
			if (e.KeyData == Keys.Right)
				TimePan.ButtonRightPerformClick();
		}

		/// <summary>
		/// Repaints the channel strips so OnPaint reads the channel colours from AppMainForm again.
		/// </summary>
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e) {
			ChannelPanelA.Refresh();
			ChannelPanelB.Refresh();
			ChannelPanelC.Refresh();
			ChannelPanelD.Refresh();
		}


		/// <summary>
		/// One channel strip: a coloured letter, a signal label and an invert toggle button, framed
		/// by an outline drawn in the channel colour.
		/// </summary>
		private class ChannelPanel: Panel {
			public class InvertChangedEventArgs: EventArgs {
				public readonly bool IsInverted;
				public InvertChangedEventArgs(bool isInverted) {
					IsInverted = isInverted;
				}
			}
			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
			public event InvertChangedEventHandler InvertChanged;
			/// <summary>
			/// Setting this property changes neither the button image nor raises InvertChanged;
			/// only the click handler does both.
			/// </summary>
			public bool IsInverted {
				get {
					return isInverted;
				} set {
					isInverted = value;
				}
			}
			private bool isInverted = false;
			private int ChannelIndex;
			/// <summary>
			/// BoundPath is set to BoundActivePath, so painting draws the full outline.
			/// </summary>
			private GraphicsPath BoundPath, BoundActivePath = new GraphicsPath(), BoundInactivePath = new GraphicsPath();
			private string Title;
			private PointF TitleLocation;
			private Label SignalLabel = new Label();
			private Button ButtonInvert = new Button();
			private Bitmap BmpNoninv, BmpInv;
			
			public ChannelPanel(int index) {
				BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
				BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
				ToolTip toolTip = new ToolTip();
				ChannelIndex = index;
				// Indices 0 to 3 give titles A to D; any other value falls back to A, as the
				// colour switch in OnPaint does.
				switch (ChannelIndex) {
				case 0: Title = "A"; break;
				case 1: Title = "B"; break;
				case 2: Title = "C"; break;
				case 3: Title = "D"; break;
				default: Title = "A"; break;
				}
				// The outline goes down the left edge from (10,32), rounds the bottom-left corner
				// to (15,60), runs along the bottom to x 293, rounds up to (298,55), climbs the
				// right edge and rounds to (293,16), then runs left along the top to x 30. It
				// stays open at the top-left, where the title letter sits at (0,0).
				BoundActivePath.AddLine(10, 32, 10, 55);
				BoundActivePath.AddArc(new Rectangle(10, 50, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 60, 293, 60);
				BoundActivePath.AddArc(new Rectangle(288, 50, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 55, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);
				BoundPath = BoundActivePath;
				BoundInactivePath.AddLine(30, 16, 298, 16);
				SignalLabel.Text = AppStrings.PanelControlIgnitionSignalLabelText;
				SignalLabel.TextAlign = ContentAlignment.MiddleRight;
				SignalLabel.AutoSize = false;
				SignalLabel.Size = new Size(212, 21);
				SignalLabel.Location = new Point(34, 30);
				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 28);
				ButtonInvert.Click += ButtonInvert_Click;
				ButtonInvert.MouseEnter += ((sender, e) => toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText));
				ButtonInvert.MouseLeave += ((sender, e) => toolTip.SetToolTip(ButtonInvert, null));
				// The 64-pixel height is what the outer panel's Bottom-based stacking relies on.
				Size = new Size(302, 64);
				TitleLocation = new PointF(0, 0);
				DoubleBuffered = true;
				Controls.Add(SignalLabel);
				Controls.Add(ButtonInvert);
			}

			/// <summary>
			/// Restores the non-inverted state and image without raising InvertChanged, so
			/// listeners are not told.
			/// </summary>
			public void Reset() {
				IsInverted = false;
				ButtonInvert.Image = BmpNoninv;
				TitleLocation = new PointF(0, 0);
			}

			protected override void OnPaint(PaintEventArgs e) {
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;
				Color channelColor;
				switch (ChannelIndex) {
				case 0: channelColor = AppMainForm.ColorA; break;
				case 1: channelColor = AppMainForm.ColorB; break;
				case 2: channelColor = AppMainForm.ColorC; break;
				case 3: channelColor = AppMainForm.ColorD; break;
				default: channelColor = AppMainForm.ColorA; break;
				}
				// The font, brush and pen are created on every paint.
				g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(channelColor), TitleLocation);
				g.DrawPath(new Pen(channelColor, 3), BoundPath);
			}

			private void OnInvertChanged(InvertChangedEventArgs e) {
				if (InvertChanged != null)
					InvertChanged(this, e);
			}

			/// <summary>
			/// Each click toggles the state, swaps the image to match and raises the new state.
			/// </summary>
			private void ButtonInvert_Click(object sender, EventArgs e) {
				Button btn = sender as Button;
				if (btn != null) {
					IsInverted = !IsInverted;
					btn.Image = IsInverted ? BmpInv : BmpNoninv;
					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}
			}
		}


		/// <summary>
		/// Steps through five fixed voltage ranges with two buttons and a read-only value label.
		/// </summary>
		private class RangePanel: Panel {
			public class RangeChangedEventArgs: EventArgs {
				public readonly int RangeIndex;
				public RangeChangedEventArgs(int rangeIndex) {
					RangeIndex = rangeIndex;
				}
			}
			public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
			public event RangeChangedEventHandler RangeChanged;
			/// <summary>
			/// Index into LabelValueStrings: 0 is ±100 kV, 4 is ±5 kV, and the default 2 is ±20 kV.
			/// </summary>
			private int Index = 2;
			private Button ButtonDown = new Button();
			private Button ButtonUp = new Button();
			private Label LabelValue = new Label();
			private string[] LabelValueStrings = new string[] {
				"\u00b1100 kV",
				"\u00b150 kV",
				"\u00b120 kV",
				"\u00b110 kV",
				"\u00b15 kV"
			};

			public RangePanel() {
				GroupBox GroupBox = new GroupBox();
				Bitmap bmpDown = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.DownArrow.png"));
				Bitmap bmpUp = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.UpArrow.png"));
				GroupBox.Text = AppStrings.RangePanelTitleText;
				GroupBox.Size = new Size(288, 60);
				GroupBox.Location = new Point(10, 0);
				GroupBox.Controls.Add(ButtonDown);
				GroupBox.Controls.Add(ButtonUp);
				GroupBox.Controls.Add(LabelValue);
				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = bmpDown;
				ButtonDown.Size = new Size(80, 25);
				ButtonDown.Location = new Point(12, 26);
				ButtonDown.Click += ButtonUpDown_Click;
				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = bmpUp;
				ButtonUp.Size = new Size(80, 25);
				ButtonUp.Location = new Point(200, 26);
				ButtonUp.Click += ButtonUpDown_Click;
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(92, 23);
				LabelValue.Location = new Point(100, 27);
				// Panel height comes from the group box: top 0 plus height 60 gives 60.
				Size = new Size(302, GroupBox.Bottom);
				Controls.Add(GroupBox);
			}

			/// <summary>
			/// Restores index 2 and enables both buttons without raising RangeChanged.
			/// </summary>
			public void Reset() {
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = true;
				Index = 2;
				LabelValue.Text = LabelValueStrings[Index];
			}

			public void ButtonDownPerformClick() {
				ButtonDown.PerformClick();
			}

			public void ButtonUpPerformClick() {
				ButtonUp.PerformClick();
			}

			private void OnRangeChanged(RangeChangedEventArgs e) {
				if (RangeChanged != null)
					RangeChanged(this, e);
			}

			/// <summary>
			/// Buttons are told apart by Name. Down raises the index, giving a smaller kV range,
			/// and Up lowers it. The index is clamped to 0..4, so Down at 4 stays at 4 and still
			/// raises the event. The button that would step past an end is then disabled.
			/// </summary>
			private void ButtonUpDown_Click(object sender, EventArgs e) {
				Button btn = sender as Button;
				if (btn != null) {
					switch (btn.Name) {
					case "ButtonDown": Index++; break;
					case "ButtonUp": Index--; break;
					}
					if (Index < 0)
						Index = 0;
					if (Index > LabelValueStrings.Length - 1)
						Index = LabelValueStrings.Length - 1;
					LabelValue.Text = LabelValueStrings[Index];
					ButtonDown.Enabled = (Index == LabelValueStrings.Length - 1 ? false : true);
					ButtonUp.Enabled = (Index == 0 ? false : true);
					OnRangeChanged(new RangeChangedEventArgs(Index));
				}
			}
		}


		/// <summary>
		/// Steps through six time-base values; Left moves to shorter times and Right to longer
		/// ones.
		/// </summary>
		private class TimePanel: Panel {
			public class TimeChangedEventArgs: EventArgs {
				public readonly int TimeIndex;
				public TimeChangedEventArgs(int timeIndex) {
					TimeIndex = timeIndex;
				}
			}
			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
			public event TimeChangedEventHandler TimeChanged;
			/// <summary>
			/// Default index 3 shows "10 ms"; Reset returns to it.
			/// </summary>
			private int Index = 3;
			private Button ButtonLeft = new Button();
			private Button ButtonRight = new Button();
			private Label LabelValue = new Label();
			private string[] LabelValueStrings = new string[] {
				"1 ms",
				"2 ms",
				"5 ms",
				"10 ms",
				"20 ms",
				"50 ms"
			};

			public TimePanel() {
				GroupBox GroupBox = new GroupBox();
				Bitmap bmpLeft = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
				Bitmap bmpRight = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
				GroupBox.Text = AppStrings.TimePanelTitleText;
				GroupBox.Size = new Size(288, 60);
				GroupBox.Location = new Point(10, 0);
				GroupBox.Controls.Add(ButtonLeft);
				GroupBox.Controls.Add(ButtonRight);
				GroupBox.Controls.Add(LabelValue);
				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = bmpLeft;
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += ButtonLeftRight_Click;
				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = bmpRight;
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200, 26);
				ButtonRight.Click += ButtonLeftRight_Click;
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(92, 23);
				LabelValue.Location = new Point(100, 27);
				Size = new Size(302, GroupBox.Bottom);
				Controls.Add(GroupBox);
			}

			/// <summary>
			/// Like RangePanel.Reset, this does not raise TimeChanged.
			/// </summary>
			public void Reset() {
				ButtonLeft.Enabled = true;
				ButtonRight.Enabled = true;
				Index = 3;
				LabelValue.Text = LabelValueStrings[Index];
			}

			public void ButtonLeftPerformClick() {
				ButtonLeft.PerformClick();
			}

			public void ButtonRightPerformClick() {
				ButtonRight.PerformClick();
			}

			private void OnTimeChanged(TimeChangedEventArgs e) {
				if (TimeChanged != null)
					TimeChanged(this, e);
			}

			/// <summary>
			/// Left lowers the index and Right raises it, clamped to 0..5; for example Left at 3
			/// goes to 2 ("5 ms"). The event fires with the clamped index even when it did not
			/// change.
			/// </summary>
			private void ButtonLeftRight_Click(object sender, EventArgs e) {
				Button btn = sender as Button;
				if (btn != null) {
					switch (btn.Name) {
					case "ButtonLeft": Index--; break;
					case "ButtonRight": Index++; break;
					}
					if (Index < 0)
						Index = 0;
					if (Index > LabelValueStrings.Length - 1)
						Index = LabelValueStrings.Length - 1;
					LabelValue.Text = LabelValueStrings[Index];
					ButtonLeft.Enabled = (Index == 0 ? false : true);
					ButtonRight.Enabled = (Index == LabelValueStrings.Length - 1 ? false : true);
					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}
		}


		/// <summary>
		/// Chooses the trigger edge with two radio buttons drawn as toggle buttons. The mode and
		/// channel boxes each hold one fixed item and have no handlers.
		/// </summary>
		private class SynchroPanel: Panel {
			public class EdgeChangedEventArgs: EventArgs {
				public readonly bool IsFront;
				public EdgeChangedEventArgs(bool isFront) {
					IsFront = isFront;
				}
			}
			public delegate void EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);
			public event EdgeChangedEventHandler EdgeChanged;
			private bool IsFront = true;
			private RadioButton RbFront = new RadioButton();
			private RadioButton RbBack = new RadioButton();

			public SynchroPanel() {
				GroupBox GroupBox = new GroupBox();
				ComboBox SyncBox = new ComboBox(), ChannelBox = new ComboBox();
				ToolTip tt = new ToolTip();
				GroupBox.Text = AppStrings.SynchroPanelTitleText;
				GroupBox.Size = new Size(288, 60);
				GroupBox.Location = new Point(10, 0);
				GroupBox.Controls.Add(SyncBox);
				GroupBox.Controls.Add(ChannelBox);
				GroupBox.Controls.Add(RbFront);
				GroupBox.Controls.Add(RbBack);
				SyncBox.Items.AddRange(new string[] { AppStrings.SynchroPanelCbSyncModeText[0] });
				SyncBox.DropDownStyle = ComboBoxStyle.DropDownList;
				SyncBox.SelectedIndex = 0;
				SyncBox.Size = new Size(90, 24);
				SyncBox.Location = new Point(12, 26);
				ChannelBox.Items.AddRange(new string[] { "AD-BC" });
				ChannelBox.DropDownStyle = ComboBoxStyle.DropDownList;
				ChannelBox.SelectedIndex = 0;
				ChannelBox.Size = new Size(84, 24);
				ChannelBox.Location = new Point(SyncBox.Right + 5, 26);
				RbFront.Name = "RbFront";
				RbFront.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFront.Appearance = Appearance.Button;
				// Checked is set before CheckedChanged is subscribed, so building the panel raises
				// no EdgeChanged.
				RbFront.Checked = true;
				RbFront.Size = new Size(36, 25);
				RbFront.Location = new Point(204, 26);
				RbFront.CheckedChanged += RbFrontBack_CheckedChanged;
				RbFront.MouseEnter += ((sender, e) => tt.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText));
				RbFront.MouseLeave += ((sender, e) => tt.SetToolTip(RbFront, null));
				RbBack.Name = "RbBack";
				RbBack.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBack.Appearance = Appearance.Button;
				RbBack.Size = new Size(36, 25);
				RbBack.Location = new Point(RbFront.Right + 4, 26);
				RbBack.CheckedChanged += RbFrontBack_CheckedChanged;
				RbBack.MouseEnter += ((sender, e) => tt.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText));
				RbBack.MouseLeave += ((sender, e) => tt.SetToolTip(RbBack, null));
				Size = new Size(302, GroupBox.Bottom);
				Controls.Add(GroupBox);
			}

			/// <summary>
			/// Unlike the other Reset methods, this can raise EdgeChanged: if RbBack was checked,
			/// checking RbFront fires CheckedChanged on both buttons once the handler is attached.
			/// </summary>
			public void Reset() {
				IsFront = true;
				RbFront.Checked = true;
			}

			private void OnEdgeChanged(EdgeChangedEventArgs e) {
				if (EdgeChanged != null)
					EdgeChanged(this, e);
			}

			/// <summary>
			/// Switching buttons fires CheckedChanged on both the button being cleared and the one
			/// being checked. Only the checked one passes the test, so each switch raises one
			/// EdgeChanged. An unknown name counts as front.
			/// </summary>
			private void RbFrontBack_CheckedChanged(object sender, EventArgs e) {
				RadioButton rb = sender as RadioButton;
				if (rb != null && rb.Checked) {
					switch (rb.Name) {
					case "RbFront": IsFront = true; break;
					case "RbBack": IsFront = false; break;
					default: IsFront = true; break;
					}
					OnEdgeChanged(new EdgeChangedEventArgs(IsFront));
				}
			}
		}
	}
}
