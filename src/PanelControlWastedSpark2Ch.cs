/*
 * Builds a two-channel control sidebar that stacks a title, channel panels A and B, a range
 * selector, a time selector and a trigger-edge selector, each a nested Panel that raises its own
 * narrow event. The outer panel subscribes to those events, keeps the last range index, time index
 * and edge in its own fields, and re-raises them as broader events whose arguments carry four
 * channel slots, filling C and D with fixed or copied values. When the panel gets a parent it
 * broadcasts the full current state once and starts accepting arrow-key commands from
 * EventManager. When it loses its parent, those key commands are ignored.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
	public class PanelControlWastedSpark2Ch : Panel
	{
		// Channel Panel
		#region Channel Panel

		private class ChannelPanel : Panel
		{
			#region Public Members

			/// <summary>
			/// Setting this neither changes the button image nor raises InvertChanged, so code that
			/// sets it must update the image itself, as Reset does.
			/// </summary>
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

			#region Events

			/// <summary>
			/// Carries the state after a toggle; the outer panel's handler ignores it and reads
			/// IsInverted from both channel panels instead.
			/// </summary>
			public class InvertChangedEventArgs : EventArgs
			{
				public readonly bool IsInverted;

				public InvertChangedEventArgs(bool isInverted)
				{
					IsInverted = isInverted;
				}
			}

			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
			public event InvertChangedEventHandler InvertChanged;

			/// <summary>
			/// Raises InvertChanged only when at least one handler is attached, since invoking a
			/// null delegate would throw; the other On methods in this file follow the same
			/// pattern.
			/// </summary>
			private void OnInvertChanged(InvertChangedEventArgs e)
			{
				if (InvertChanged != null)
				{
					InvertChanged(this, e);
				}
			}

			#endregion

			#region Constructors

			/// <summary>
			/// The index picks the title letter here and the frame colour in OnPaint; any value
			/// outside 0 to 3 falls back to channel A's letter and colour.
			/// </summary>
			public ChannelPanel(int index)
			{
				IsInverted = false;

				ChannelIndex = index;
				switch (ChannelIndex)
				{
					case 0: Title = "A"; break;
					case 1: Title = "B"; break;
					case 2: Title = "C"; break;
					case 3: Title = "D"; break;
					default: Title = "A"; break;
				}

				// The frame starts on the left edge at y 32 and runs down, along the bottom, up
				// the right side and back along the top to x 30. This leaves the top-left corner
				// open for the title letter drawn at (0,0); each 10 by 10 arc rounds a corner with
				// radius 5.
				BoundActivePath = new GraphicsPath();
				BoundActivePath.AddLine(10, 32, 10, 55);
				BoundActivePath.AddArc(new Rectangle(10, 50, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 60, 293, 60);
				BoundActivePath.AddArc(new Rectangle(288, 50, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 55, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);

				// BoundPath refers to the same GraphicsPath object as BoundActivePath, so OnPaint
				// draws this frame.
				BoundPath = BoundActivePath;

				BoundInactivePath = new GraphicsPath();
				BoundInactivePath.AddLine(30, 16, 298, 16);

				SignalLabel = new Label();
				SignalLabel.Text = AppStrings.PanelControlIgnitionSignalLabelText;
				SignalLabel.TextAlign = ContentAlignment.MiddleRight;
				SignalLabel.AutoSize = false;
				SignalLabel.Size = new Size(212, 21);
				SignalLabel.Location = new Point(34, 30);

				ButtonInvert = new Button();
				// Each bitmap is a copy of an embedded resource named relative to ChannelPanel's
				// namespace; both are kept so the click handler can swap images without reloading.
				BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
				BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 28);
				ButtonInvert.Click += new EventHandler(ButtonInvert_Click);

				// The tooltip text is attached on mouse enter and cleared on mouse leave, so it is
				// set only while the pointer is over the invert button.
				ToolTip toolTip = new ToolTip();
				ButtonInvert.MouseEnter += new EventHandler(
					delegate(Object sender, EventArgs e)
					{
						toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);
					});
				ButtonInvert.MouseLeave += new EventHandler(
					delegate(Object sender, EventArgs e)
					{
						toolTip.SetToolTip(ButtonInvert, null);
					});

				// The outer panel places channel B at channel A's Bottom, so this 64-pixel height
				// sets the spacing between them.
				this.Size = new Size(302, 64);

				TitleLocation = new PointF(0, 0);

				this.DoubleBuffered = true;

				this.Controls.Add(SignalLabel);
				this.Controls.Add(ButtonInvert);
			}

			#endregion

			#region Methods

			/// <summary>
			/// Returns to the non-inverted flag and image without raising InvertChanged.
			/// </summary>
			public void Reset()
			{
				IsInverted = false;
				ButtonInvert.Image = BmpNoninv;

				TitleLocation = new PointF(0, 0);
			}

			#endregion

			#region Event Handlers

			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;

				Color color;
				// Colours are read from AppMainForm on every paint, so a Refresh is enough to show
				// changed colours; the default label shares case 0, so unknown indexes paint in
				// colour A.
				switch (ChannelIndex)
				{
					case 0: default: color = AppMainForm.ColorA; break;
					case 1: color = AppMainForm.ColorB; break;
					case 2: color = AppMainForm.ColorC; break;
					case 3: color = AppMainForm.ColorD; break;
				}

				// The title is drawn in 18-point Arial Black inside the gap at the frame's
				// top-left, and the frame uses a 3-pixel pen of the same colour.
				g.DrawString(Title, new Font("Arial Black", 18f, FontStyle.Bold), new SolidBrush(color), TitleLocation);

				g.DrawPath(new Pen(color, 3), BoundPath);
			}

			/// <summary>
			/// Each click flips the flag, shows the matching image and raises InvertChanged with
			/// the new value; two clicks return the panel to its starting state.
			/// </summary>
			private void ButtonInvert_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					IsInverted = !IsInverted;
					button.Image = (IsInverted ? BmpInv : BmpNoninv);
					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}
			}

			#endregion

			#region Private Members

			private bool isInverted;
			private int ChannelIndex;

			private GraphicsPath BoundPath;
			private GraphicsPath BoundActivePath;
			private GraphicsPath BoundInactivePath;

			private string Title;
			private PointF TitleLocation;
			private Label SignalLabel;

			private Button ButtonInvert;
			private Bitmap BmpNoninv;
			private Bitmap BmpInv;

			#endregion
		}

		#endregion

		// Range Panel
		#region Range Panel

		private class RangePanel : Panel
		{
			#region Events

			public class RangeChangedEventArgs : EventArgs
			{
				public readonly int RangeIndex;

				public RangeChangedEventArgs(int rangeIndex)
				{
					RangeIndex = rangeIndex;
				}
			}

			public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
			public event RangeChangedEventHandler RangeChanged;

			private void OnRangeChanged(RangeChangedEventArgs e)
			{
				if (RangeChanged != null)
				{
					RangeChanged(this, e);
				}
			}

			#endregion

			#region Constructors

			/// <summary>
			/// The group box holds the two buttons and the value label; the panel's height is taken
			/// from the group's bottom, 0 plus 60, so the outer panel can stack the next section
			/// under it.
			/// </summary>
			public RangePanel()
			{
				GroupBox group = new GroupBox();
				group.Text = AppStrings.RangePanelTitleText;
				group.Size = new Size(288, 60);
				group.Location = new Point(10, 0);
				group.Controls.Add(ButtonDown);
				group.Controls.Add(ButtonUp);
				group.Controls.Add(LabelValue);

				// ButtonUpDown_Click tells the buttons apart by Name, so these strings must match
				// its case labels.
				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(80, 25);
				ButtonDown.Location = new Point(12, 26);
				ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.UpArrow.png"));
				ButtonUp.Size = new Size(80, 25);
				ButtonUp.Location = new Point(200, 26);
				ButtonUp.Click += new EventHandler(ButtonUpDown_Click);

				// Index starts at 2, so the label first shows the ±20 kV entry.
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(80 + 12, 23);
				LabelValue.Location = new Point(100, 27);

				this.Size = new Size(302, group.Bottom);
				this.Controls.Add(group);


			}

			#endregion

			#region Methods

			/// <summary>
			/// Restores index 2 and enables both buttons without raising RangeChanged.
			/// </summary>
			public void Reset()
			{
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = true;
				Index = 2;
				LabelValue.Text = LabelValueStrings[Index];
			}

			/// <summary>
			/// Lets the outer panel drive the buttons from keyboard commands through the same click
			/// path, so clamping, button states and the event all apply.
			/// </summary>
			public void ButtonDownPerformClick()
			{
				ButtonDown.PerformClick();
			}

			public void ButtonUpPerformClick()
			{
				ButtonUp.PerformClick();
			}

			#endregion

			#region Event Handlers

			/// <summary>
			/// Down moves toward the end of LabelValueStrings, toward smaller ranges, and Up moves
			/// toward the start. The index is clamped to 0 through 4, then the button that would
			/// leave the array is disabled. For example, at index 1 pressing Up gives 0, shows ±100
			/// kV and disables Up; pressing Down then gives 1 and enables Up again. RangeChanged is
			/// raised with the clamped index even when clamping left it unchanged.
			/// </summary>
			private void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;

				if (button != null)
				{
					switch (button.Name)
					{
						case "ButtonDown": Index++; break;
						case "ButtonUp": Index--; break;
					}

					if (Index < 0) Index = 0;
					if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;

					LabelValue.Text = LabelValueStrings[Index];

					ButtonDown.Enabled = (Index == LabelValueStrings.Length - 1 ? false : true);
					ButtonUp.Enabled = (Index == 0 ? false : true);

					OnRangeChanged(new RangeChangedEventArgs(Index));
				}
			}

			#endregion

			#region Private Members

			/// <summary>
			/// Position in LabelValueStrings; 2 matches the outer panel's RangeIndex default.
			/// </summary>
			private int Index = 2;

			private Button ButtonDown = new Button();
			private Button ButtonUp = new Button();
			private Label LabelValue = new Label();
			/// <summary>
			/// Ordered from the widest to the narrowest range; the index sent in RangeChanged is a
			/// position in this array.
			/// </summary>
			private string[] LabelValueStrings = { "±100 kV", "±50 kV", "±20 kV", "±10 kV", "±5 kV" };

			#endregion
		}

		#endregion

		// Time Panel
		#region Time Panel

		private class TimePanel : Panel
		{
			#region Events

			public class TimeChangedEventArgs : EventArgs
			{
				public readonly int TimeIndex;

				public TimeChangedEventArgs(int timeIndex)
				{
					TimeIndex = timeIndex;
				}
			}

			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
			public event TimeChangedEventHandler TimeChanged;

			private void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (TimeChanged != null)
				{
					TimeChanged(this, e);
				}
			}

			#endregion

			#region Constructors

			/// <summary>
			/// Laid out like RangePanel, with Left and Right buttons on either side of the value
			/// label.
			/// </summary>
			public TimePanel()
			{
				GroupBox group = new GroupBox();
				group.Text = AppStrings.TimePanelTitleText;
				group.Size = new Size(288, 60);
				group.Location = new Point(10, 0);
				group.Controls.Add(ButtonLeft);
				group.Controls.Add(ButtonRight);
				group.Controls.Add(LabelValue);

				// ButtonLeftRight_Click matches these names, so they must stay in step with its
				// case labels.
				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new System.Drawing.Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);

				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new System.Drawing.Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200, 26);
				ButtonRight.Click += new EventHandler(ButtonLeftRight_Click);

				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(80 + 12, 23);
				LabelValue.Location = new Point(100, 27);

				this.Size = new Size(302, group.Bottom);
				this.Controls.Add(group);


			}

			#endregion

			#region Methods

			/// <summary>
			/// Restores index 3, the 10 ms entry, and enables both buttons without raising
			/// TimeChanged.
			/// </summary>
			public void Reset()
			{
				ButtonLeft.Enabled = true;
				ButtonRight.Enabled = true;
				Index = 3;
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

			#endregion

			#region Event Handlers

			/// <summary>
			/// Left steps to shorter times and Right to longer ones, clamped to 0 through 5; Left
			/// is disabled at 0 and Right at 5. For example, from the starting index 3, two Right
			/// clicks give 5, show 50 ms and disable Right. TimeChanged carries the clamped index.
			/// </summary>
			private void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;

				if (button != null)
				{
					switch (button.Name)
					{
						case "ButtonLeft": Index--; break;
						case "ButtonRight": Index++; break;
					}

					if (Index < 0) Index = 0;
					if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;

					LabelValue.Text = LabelValueStrings[Index];

					ButtonLeft.Enabled = (Index == 0 ? false : true);
					ButtonRight.Enabled = (Index == LabelValueStrings.Length - 1 ? false : true);

					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}

			#endregion

			#region Private Members

			/// <summary>
			/// Starts at 3 to match the outer panel's TimeIndex default.
			/// </summary>
			private int Index = 3;

			private Button ButtonLeft = new Button();
			private Button ButtonRight = new Button();
			private Label LabelValue = new Label();
			private string[] LabelValueStrings = { "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms" };

			#endregion
		}

		#endregion

		// Synchro Panel
		#region Synchro Panel

		private class SynchroPanel : Panel
		{
			#region Events

			public class EdgeChangedEventArgs : EventArgs
			{
				public readonly bool IsFront;

				public EdgeChangedEventArgs(bool isFront)
				{
					IsFront = isFront;
				}
			}

			public delegate void EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);
			public event EdgeChangedEventHandler EdgeChanged;

			private void OnEdgeChanged(EdgeChangedEventArgs e)
			{
				if (EdgeChanged != null)
				{
					EdgeChanged(this, e);
				}
			}

			#endregion

			#region Constructors

			/// <summary>
			/// The two combo boxes are local, hold one item each and are preselected, so they only
			/// display a fixed mode and channel pair; only the edge radio buttons feed events.
			/// </summary>
			public SynchroPanel()
			{
				GroupBox group = new GroupBox();
				ComboBox SyncModeComboBox = new ComboBox();
				ComboBox SyncChannelComboBox = new ComboBox();

				ToolTip tt = new ToolTip();

				group.Text = AppStrings.SynchroPanelTitleText;
				group.Size = new Size(288, 60);
				group.Location = new Point(10, 0);
				group.Controls.Add(SyncModeComboBox);
				group.Controls.Add(SyncChannelComboBox);
				// Both radio buttons share this group box, so checking one unchecks the other.
				group.Controls.Add(RbFront);
				group.Controls.Add(RbBack);

				SyncModeComboBox.Items.AddRange(new object[] { AppStrings.SynchroPanelCbSyncModeText[0] });
				SyncModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				SyncModeComboBox.SelectedIndex = 0;
				SyncModeComboBox.Size = new Size(114, 24);
				SyncModeComboBox.Location = new Point(12, 26);

				SyncChannelComboBox.Items.AddRange(new object[] { "AB" });
				SyncChannelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				SyncChannelComboBox.SelectedIndex = 0;
				SyncChannelComboBox.Size = new Size(60, 24);
				SyncChannelComboBox.Location = new Point(SyncModeComboBox.Right + 5, 26);

				RbFront.Name = "RbFront";
				RbFront.Image = new System.Drawing.Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFront.Appearance = Appearance.Button;
				// Checked is set before the CheckedChanged handler is attached, so construction
				// raises no EdgeChanged.
				RbFront.Checked = true;
				RbFront.Size = new Size(36, 25);
				RbFront.Location = new Point(204, 26);
				RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
				RbFront.MouseEnter += new EventHandler(
					delegate(Object sender, EventArgs e)
					{
						tt.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText);
					});
				RbFront.MouseLeave += new EventHandler(
					delegate(Object sender, EventArgs e)
					{
						tt.SetToolTip(RbFront, null);
					});

				RbBack.Name = "RbBack";
				RbBack.Image = new System.Drawing.Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBack.Appearance = Appearance.Button;
				RbBack.Size = new Size(36, 25);
				RbBack.Location = new Point(RbFront.Right + 4, 26);
				RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
				RbBack.MouseEnter += new EventHandler(
					delegate(Object sender, EventArgs e)
					{
						tt.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText);
					});
				RbBack.MouseLeave += new EventHandler(
					delegate(Object sender, EventArgs e)
					{
						tt.SetToolTip(RbBack, null);
					});

				this.Size = new Size(302, group.Bottom);
				this.Controls.Add(group);
			}

			#endregion

			#region Methods

			/// <summary>
			/// Checking RbFront raises EdgeChanged through the handler only if RbBack was selected;
			/// when front is already checked, no event is raised.
			/// </summary>
			public void Reset()
			{
				IsFront = true;
				RbFront.Checked = true;
			}

			#endregion

			#region Event Handlers

			/// <summary>
			/// Switching edges fires CheckedChanged on both buttons, once for the one being
			/// unchecked and once for the one being checked. Acting only on the checked one yields
			/// a single EdgeChanged per switch, and an unknown name counts as front.
			/// </summary>
			private void RbFrontBack_CheckedChanged(object sender, EventArgs e)
			{
				RadioButton rb = sender as RadioButton;

				if (rb != null && rb.Checked == true)
				{
					switch (rb.Name)
					{
						case "RbFront": IsFront = true; break;
						case "RbBack": IsFront = false; break;
						default: IsFront = true; break;
					}

					OnEdgeChanged(new EdgeChangedEventArgs(IsFront));
				}
			}

			#endregion

			#region Private Members

			private bool IsFront = true;

			private RadioButton RbFront = new RadioButton();
			private RadioButton RbBack = new RadioButton();

			#endregion
		}

		#endregion

		// Панель
		#region Панель

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			g.SmoothingMode = SmoothingMode.HighQuality;


			// The gradient runs from dark at x 4 to the control colour at the right edge and fills
			// a 3-pixel strip starting at y 24, just under the title label, whose bottom is 2 plus
			// 22.
			LinearGradientBrush brush = new LinearGradientBrush(new Point(4, 0), new Point(this.ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
			g.FillRectangle(brush, 4, 24, this.ClientSize.Width - 9, 3);
		}

		#endregion

		// Events
		#region Events

		// Invert

		public event InvertChangedEventHandler InvertChanged;

		private void OnInvertChanged(InvertChangedEventArgs e)
		{
			if (InvertChanged != null)
			{
				InvertChanged(this, e);
			}
		}

		// Signal

		public event SignalChangedEventHandler SignalChanged;

		private void OnSignalChanged(SignalChangedEventArgs e)
		{
			if (SignalChanged != null)
			{
				SignalChanged(this, e);
			}
		}

		// Time

		public event TimeChangedEventHandler TimeChanged;

		private void OnTimeChanged(TimeChangedEventArgs e)
		{
			if (TimeChanged != null)
			{
				TimeChanged(this, e);
			}
		}

		// Synchro

		public event SynchroChangedEventHandler SynchroChanged;

		private void OnSynchroChanged(SynchroChangedEventArgs e)
		{
			if (SynchroChanged != null)
			{
				SynchroChanged(this, e);
			}
		}

		// Invert Changed

		private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
		{
			// The sender and arguments are ignored. Both panels are read, so the event always
			// carries A and B together, with C and D reported as not inverted.
			OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
		}

		// Signal Changed

		private void RangePan_RangeChanged(object sender, RangePanel.RangeChangedEventArgs e)
		{
			// The index is cached for the broadcast in ParentChanged and copied into all four
			// channel slots, each with SignalMode.Voltage10000.
			RangeIndex = e.RangeIndex;
			OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex, e.RangeIndex, e.RangeIndex, e.RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
		}

		// Time Changed

		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			// Cached so PanelControlWastedSpark_ParentChanged can resend the current time index.
			TimeIndex = e.TimeIndex;
			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}

		// Synchro Changed

		private void SynchroPan_EdgeChanged(object sender, SynchroPanel.EdgeChangedEventArgs e)
		{
			// Caches the edge and reports it for all four channels, with SynchroMode.Auto,
			// SynchroChannel.A and both trailing values 0.
			IsFront = e.IsFront;
			OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, e.IsFront, e.IsFront, e.IsFront, e.IsFront, 0, 0));
		}

		// Form Handlers

		private bool IsEventHandlersEnabled = false;

		/// <summary>
		/// Attaching to a parent enables key commands and sends the current invert, range, time and
		/// edge state in that order, so new listeners start in step with the controls; detaching
		/// only disables key commands.
		/// </summary>
		private void PanelControlWastedSpark_ParentChanged(object sender, EventArgs e)
		{
			if (this.Parent != null)
			{
				IsEventHandlersEnabled = true;
				OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
				OnSignalChanged(new SignalChangedEventArgs(RangeIndex, RangeIndex, RangeIndex, RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
				OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, IsFront, IsFront, IsFront, IsFront, 0, 0));
			}
			else
			{
				IsEventHandlersEnabled = false;
			}
		}

		/// <summary>
		/// KeyData must equal the bare arrow key, so an arrow pressed with Shift, Ctrl or Alt is
		/// ignored. Up and Down go to the range panel, where Up moves toward a wider range, and
		/// Left and Right go to the time panel.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			if (IsEventHandlersEnabled == false) return;

			if (e.KeyData == Keys.Up) { RangePan.ButtonUpPerformClick(); }
			if (e.KeyData == Keys.Down) { RangePan.ButtonDownPerformClick(); }
			if (e.KeyData == Keys.Left) { TimePan.ButtonLeftPerformClick(); }
			if (e.KeyData == Keys.Right) { TimePan.ButtonRightPerformClick(); }
		}

		/// <summary>
		/// Repaints both channel panels so their OnPaint picks up whatever colours AppMainForm
		/// holds after the change.
		/// </summary>
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			ChannelPanelA.Refresh();
			ChannelPanelB.Refresh();
		}

		#endregion

		// Constructors
		#region Constructors

		public PanelControlWastedSpark2Ch()
		{
			TitleLabel.Text = AppStrings.PanelControlWastedSparkTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9f, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);

			// Field initializers have already created and sized the child panels, so each Location
			// can use the Bottom of the panel above: channel A lands at y 30, channel B at 94,
			// range at 166, time at 236 and synchro at 306.
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);

			// Both channels share one handler, which reads both states on every toggle.
			ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);

			RangePan.Location = new Point(4, ChannelPanelB.Bottom + 8);
			RangePan.RangeChanged += new RangePanel.RangeChangedEventHandler(RangePan_RangeChanged);

			TimePan.Location = new Point(4, RangePan.Bottom + 10);
			TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

			SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
			SynchroPan.EdgeChanged += new SynchroPanel.EdgeChangedEventHandler(SynchroPan_EdgeChanged);

			this.Dock = DockStyle.Fill;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.DoubleBuffered = true;

			// This hookup triggers the first state broadcast. The EventManager subscriptions stay
			// attached while detached, and IsEventHandlersEnabled filters the key commands.
			this.ParentChanged += new EventHandler(PanelControlWastedSpark_ParentChanged);
			EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
			EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

			BmpNoninv = new Bitmap(new Bitmap(typeof(PanelControlWastedSpark2Ch), "Pictures.Noninv.png"), new Size(22, 10));
			BmpInv = new Bitmap(new Bitmap(typeof(PanelControlWastedSpark2Ch), "Pictures.Inv.png"), new Size(22, 10));

			this.Controls.Add(TitleLabel);
			this.Controls.Add(ChannelPanelA);
			this.Controls.Add(ChannelPanelB);
			this.Controls.Add(RangePan);
			this.Controls.Add(TimePan);
			this.Controls.Add(SynchroPan);
		}

		#endregion

		// Private members
		#region Private members

		// Channel Panel

		private ChannelPanel ChannelPanelA = new ChannelPanel(0);
		private ChannelPanel ChannelPanelB = new ChannelPanel(1);

		// Range Panel

		private int RangeIndex = 2;
		/// <summary>
		/// RangeIndex 2, TimeIndex 3 and IsFront true mirror the child panels' starting values, so
		/// the first broadcast matches what the controls show.
		/// </summary>
		private RangePanel RangePan = new RangePanel();

		// Time Panel

		private int TimeIndex = 3;
		private TimePanel TimePan = new TimePanel();

		// Synchro Panel

		private bool IsFront = true;
		private SynchroPanel SynchroPan = new SynchroPanel();

		// Panel

		private Label TitleLabel = new Label();
		private Bitmap BmpNoninv;
		private Bitmap BmpInv;

		#endregion
	}
}
