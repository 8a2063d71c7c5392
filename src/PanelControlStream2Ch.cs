/*
 * Builds a control panel for two channels, A and B, and turns user actions into events for its
 * owner. The panel holds a title, a separator bar, one subpanel per channel stacked vertically,
 * and a time-interval subpanel. Each ChannelPanel keeps its own active, coupling, invert, range
 * and signal-mode state and raises its own event when that state changes. The outer panel catches
 * each of these and raises a combined event that carries both channels' current values. TimePanel
 * reports the chosen interval index in the same way. Keyboard commands arrive through the static
 * EventManager and are acted on only while the panel has a parent. Gaining a parent also pushes
 * the full current state to listeners.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace IXVOTIX
{
	/// <summary>
	/// Positions its children by hand in OnResize rather than by docking, because a channel panel
	/// changes height when it is toggled.
	/// </summary>
	public class PanelControlStream2Ch: Panel
	{
		#region Private fields

		// Справка: false блокирует обработчики событий главной формы.
		private bool IsEventHandlersEnabled = false;

		// Выбранный временной интервал.
		private int TimeIndex = 1;

		private Label TitleLabel;
		private ChannelPanel ChannelPanelA;
		private ChannelPanel ChannelPanelB;
		private TimePanel TimePan;

		#endregion

		#region Constructor

		/// <summary>
		/// Both channels start active, and channel A holds the keyboard focus for the Up/Down keys.
		/// The child events are wired here, but nothing reaches outside listeners until the panel
		/// gets a parent.
		/// </summary>
		public PanelControlStream2Ch()
		{
			TitleLabel = new Label();
			TitleLabel.Text = AppStrings.PanelControlStreamTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);

			ChannelPanelA = new ChannelPanel(0);
			ChannelPanelB = new ChannelPanel(1);
			ChannelPanelA.IsActive = true; ChannelPanelB.IsActive = true;
			ChannelPanelA.IsKeyFocused = true;
			ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
			ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
			ChannelPanelA.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
			ChannelPanelB.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
			ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
			ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);

			TimePan = new TimePanel();
			TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

			this.Dock = DockStyle.Fill;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.DoubleBuffered = true;
			this.ParentChanged += new EventHandler(PanelControlStream_ParentChanged);
			// These static events can fire before this panel is placed on a form, which is why the
			// key handler checks IsEventHandlersEnabled first.
			EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
			EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

			this.Controls.Add(TitleLabel);
			this.Controls.Add(ChannelPanelA);
			this.Controls.Add(ChannelPanelB);
			this.Controls.Add(TimePan);
		}

		#endregion

		#region Events and virtual methods

		#region Рисование (OnPaint)
		/// <summary>
		/// Draws only a horizontal gradient bar under the title. TitleLabel ends at y=24 (2+22), so
		/// the 3 px bar fills y 24 to 26. With a client width of 320, the gradient runs from x=4 to
		/// x=316 and the bar covers x 4 to 314 (width 311).
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;

			LinearGradientBrush grBrush = new LinearGradientBrush(new Point(4, 0), new Point(this.ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
			g.FillRectangle(grBrush, 4, 24, this.ClientSize.Width - 9, 3);
		}
		#endregion

		#region Обработка события OnResize
		/// <summary>
		/// Stacks the children: A sits 6 px below the title (y=30), B sits directly under A, and
		/// the time panel sits 8 px under B. A channel is 94 px tall when active and 35 px when
		/// not, so with A inactive, B starts at y=65 instead of y=124.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
			TimePan.Location = new Point(4, ChannelPanelB.Bottom + 8);
		}
		#endregion

		#region Обработчики пользовательских событий
		/// <summary>
		/// Each outer event is raised with this panel as the sender, so listeners never receive the
		/// inner ChannelPanel or TimePanel objects.
		/// </summary>
		public event ActiveChangedEventHandler ActiveChanged;
		private void OnActiveChanged(ActiveChangedEventArgs e)
		{
			if (ActiveChanged != null) { ActiveChanged(this, e); }
		}

		public event CouplingChangedEventHandler CouplingChanged;
		private void OnCouplingChanged(CouplingChangedEventArgs e)
		{
			if (CouplingChanged != null) { CouplingChanged(this, e); }
		}

		public event InvertChangedEventHandler InvertChanged;
		private void OnInvertChanged(InvertChangedEventArgs e)
		{
			if (InvertChanged != null) { InvertChanged(this, e); }
		}

		public event SignalChangedEventHandler SignalChanged;
		private void OnSignalChanged(SignalChangedEventArgs e)
		{
			if (SignalChanged != null) { SignalChanged(this, e); }
		}

		public event TimeChangedEventHandler TimeChanged;
		private void OnTimeChanged(TimeChangedEventArgs e)
		{
			if (TimeChanged != null) { TimeChanged(this, e); }
		}

		/// <summary>
		/// Ignores which channel fired and reads IsActive from both channels, so the event always
		/// carries the current pair. The relayout is needed because the toggled channel changed
		/// height.
		/// </summary>
		private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
		{
			this.OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
			this.OnResize(new EventArgs());
		}

		/// <summary>
		/// Rebuilds the event from both channels' current IsDC values; the trailing false, false
		/// are fixed constants here.
		/// </summary>
		private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
		{
			this.OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, false, false));
		}

		private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
		{
			this.OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
		}

		/// <summary>
		/// The inner event's index and mode go unused. Both channels' RangeIndex and SignalMode are
		/// read back, and the remaining slots get 0 and SignalMode.Voltage1.
		/// </summary>
		private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
		{
			this.OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, 0, 0, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, SignalMode.Voltage1, SignalMode.Voltage1));
		}

		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			// Cached so that PanelControlStream_ParentChanged can replay the latest interval
			// later.
			TimeIndex = e.TimeIndex;
			this.OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}
		#endregion

		#region Обработчики событий
		/// <summary>
		/// Gaining a parent turns key handling on and replays all five events with the current
		/// state, so listeners that subscribed before placement start in sync. Losing the parent
		/// turns key handling off. The replay happens on every re-attach, not only the first.
		/// </summary>
		private void PanelControlStream_ParentChanged(object sender, EventArgs e)
		{
			if (this.Parent != null)
			{
				IsEventHandlersEnabled = true;
				this.OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
				this.OnCouplingChanged(new CouplingChangedEventArgs(ChannelPanelA.IsDC, ChannelPanelB.IsDC, false, false));
				this.OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelB.IsInverted, false, false));
				this.OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, 0, 0, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, SignalMode.Voltage1, SignalMode.Voltage1));
				this.OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
			}
			else
			{
				IsEventHandlersEnabled = false;
			}
		}

		/// <summary>
		/// Each branch compares the full KeyData. A or B toggles that channel, and Ctrl+A or Ctrl+B
		/// moves Up/Down focus to that channel. Up and Down step the focused channel's range, and
		/// Left and Right step the time interval. A key with some other modifier matches no branch.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			// Справка: проверяем значение IsEventHandlersEnabled, которое указывает виден ли контрол на главной форме.
			// Если this.Parent == null, то имеем забежавшие вперёд обработчики событий главной формы, и good bye.
			if (this.IsEventHandlersEnabled == false) return;

			if (e.KeyData == (Keys.A))
			{
				// Setting IsActive directly raises no ChannelPanel event, so the combined event
				// and the relayout are done here by hand. The same applies to B below.
				ChannelPanelA.IsActive = !ChannelPanelA.IsActive;
				this.OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
				this.OnResize(new EventArgs());
			}
			if (e.KeyData == (Keys.B))
			{
				ChannelPanelB.IsActive = !ChannelPanelB.IsActive;
				this.OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, false, false));
				this.OnResize(new EventArgs());
			}
			if (e.KeyData == (Keys.A | Keys.Control))
			{
				// Focus moves only to an active channel; otherwise it stays where it was.
				if (ChannelPanelA.IsActive)
				{
					ChannelPanelA.IsKeyFocused = true; ChannelPanelB.IsKeyFocused = false;
				}
			}
			if (e.KeyData == (Keys.B | Keys.Control))
			{
				if (ChannelPanelB.IsActive)
				{
					ChannelPanelA.IsKeyFocused = false; ChannelPanelB.IsKeyFocused = true;
				}
			}
			if (e.KeyData == (Keys.Up))
			{
				// A is checked first, so it wins if both focus flags are set. Up calls ButtonUp,
				// which lowers RangeIndex toward 0. PerformClick does nothing on a disabled or
				// hidden button, so the key has no effect at the end of the range or on an
				// inactive channel.
				if (ChannelPanelA.IsKeyFocused) ChannelPanelA.ButtonUpPerformClick();
				else if (ChannelPanelB.IsKeyFocused) ChannelPanelB.ButtonUpPerformClick();
			}
			if (e.KeyData == (Keys.Down))
			{
				if (ChannelPanelA.IsKeyFocused) ChannelPanelA.ButtonDownPerformClick();
				else if (ChannelPanelB.IsKeyFocused) ChannelPanelB.ButtonDownPerformClick();
			}
			if (e.KeyData == (Keys.Left))
			{
				// The time buttons are never hidden, so only their Enabled state at either end of
				// the list stops a step.
				TimePan.ButtonLeftPerformClick();
			}
			if (e.KeyData == (Keys.Right))
			{
				TimePan.ButtonRightPerformClick();
			}
		}

		/// <summary>
		/// A repaint is enough because ChannelPanel.OnPaint looks up the channel colors from
		/// AppMainForm on every paint.
		/// </summary>
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			ChannelPanelA.Refresh(); ChannelPanelB.Refresh();
		}
		#endregion
		#region private class ChannelPanel
		/// <summary>
		/// Holds one channel's controls inside a colored outline, with the channel letter at the
		/// top-left: range step buttons around a value label, an AC/DC toggle, an invert toggle and
		/// a signal-type combo box. Clicking the letter collapses the panel to a 35 px strip that
		/// shows only the letter and a line.
		/// </summary>
		private class ChannelPanel: Panel
		{
			#region Public fields

			private bool isActive = true;

			/// <summary>
			/// Besides storing the flag, the setter switches the height and the outline, shows or
			/// hides every child control, and repaints. It raises no event, so callers must inform
			/// listeners themselves.
			/// </summary>
			public bool IsActive
			{
				get { return isActive; }
				set
				{
					isActive = value;
					if (value == true)
					{
						this.Height = 94; BoundPath = BoundActivePath;
					}
					else
					{
						this.Height = 35; BoundPath = BoundInactivePath;
					}
					if (ButtonDown != null) ButtonDown.Visible = value;
					if (ButtonUp != null) ButtonUp.Visible = value;
					if (LabelValue != null) LabelValue.Visible = value;
					if (ButtonACDC != null) ButtonACDC.Visible = value;
					if (ButtonInvert != null) ButtonInvert.Visible = value;
					if (CbSignal != null) CbSignal.Visible = value;
					this.Refresh();
				}
			}

			private bool isKeyFocused = false;

			/// <summary>
			/// Only the outer key handler reads this flag, to route Up/Down; the panel neither
			/// draws it nor reacts to it.
			/// </summary>
			public bool IsKeyFocused
			{
				get { return isKeyFocused; }
				set { isKeyFocused = value; }
			}

			private bool isDC = true;

			/// <summary>
			/// Starts true to match the button's initial "DC" text, and ButtonACDC_Click keeps the
			/// text and the flag in step.
			/// </summary>
			public bool IsDC
			{
				get { return isDC; }
				set { isDC = value; }
			}

			private bool isInverted = false;

			public bool IsInverted
			{
				get { return isInverted; }
				set { isInverted = value; }
			}

			private int rangeIndex = 0;

			/// <summary>
			/// An index into the current mode's row of LabelValueStrings. Setting it directly does
			/// not update the label or the buttons; only ButtonUpDown_Click and
			/// CbSignal_SelectedIndexChanged do that.
			/// </summary>
			public int RangeIndex
			{
				get { return rangeIndex; }
				set { rangeIndex = value; }
			}

			private SignalMode signalMode = SignalMode.Voltage1;

			public SignalMode SignalMode
			{
				get { return signalMode; }
				set { signalMode = value; }
			}

			#endregion

			#region Private fields

			private int ChannelIndex;

			/// <summary>
			/// Refers to one of the two paths below. IsActive swaps this reference rather than
			/// rebuilding a path.
			/// </summary>
			private GraphicsPath BoundPath;
			private GraphicsPath BoundActivePath = new GraphicsPath();
			private GraphicsPath BoundInactivePath = new GraphicsPath();
			private string Title;
			private PointF TitleLocation;
			private Button ButtonDown = new Button();
			private Button ButtonUp = new Button();
			private Button ButtonACDC = new Button();
			private Button ButtonInvert = new Button();
			private Label LabelValue = new Label();
			private ComboBox CbSignal = new ComboBox();
			/// <summary>
			/// Loaded as embedded images through the Bitmap(Type, string) constructor, and swapped
			/// onto ButtonInvert to show the invert state.
			/// </summary>
			private Bitmap BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
			private Bitmap BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
			/// <summary>
			/// One row per signal type, in combo-box order, each running from the widest range
			/// label to the narrowest. The rows hold 8, 8, 8, 5, 4 and 4 entries, so the range
			/// limit depends on the current mode.
			/// </summary>
			private string[][] LabelValueStrings;

			#endregion

			#region Constructor

			/// <summary>
			/// index selects the title letter and, in OnPaint, the color; any value outside 0 to 3
			/// falls back to A.
			/// </summary>
			public ChannelPanel(int index)
			{
				#region Prepare

				ToolTip tooltip = new ToolTip();

				LabelValueStrings = new string[][]
				{
					new string[] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V" },
					new string[] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" },
					new string[] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" },
					new string[] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" },
					new string[] { "±100 A", "±50 A", "±20 A", "±10 A" },
					new string[] { "±1 kA", "±500 A", "±200 A", "±100 A" }
				};

				ChannelIndex = index;
				switch (ChannelIndex)
				{
					case 0: Title = "A"; break;
					case 1: Title = "B"; break;
					case 2: Title = "C"; break;
					case 3: Title = "D"; break;
					default: Title = "A"; break;
				}

				// The outline runs down the left side from y=32, around the bottom corners, up the
				// right side and back along the top to x=30, leaving the top-left open for the
				// letter. The negative sweeps make each arc start where the previous line ended.
				BoundActivePath.AddLine(10, 32, 10, 85);
				BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 90, 293, 90);
				BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 85, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);
				BoundPath = BoundActivePath;
				// The collapsed outline is only the top line, which fits within the 35 px height.
				BoundInactivePath.AddLine(30, 16, 298, 16);

				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(56, 25);
				ButtonDown.Location = new Point(48, 28);
				ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
				// Starts disabled because RangeIndex starts at 0, the first entry of the row.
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

				ButtonACDC.Text = "DC";
				ButtonACDC.Size = new Size(36, 25);
				ButtonACDC.Location = new Point(254, 28);
				ButtonACDC.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
				ButtonACDC.Click += new EventHandler(ButtonACDC_Click);
				// The tooltip text is set on mouse enter and cleared on mouse leave, so it exists
				// only while the pointer is over the button.
				ButtonACDC.MouseEnter += delegate(object sender, EventArgs e) { tooltip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText); };
				ButtonACDC.MouseLeave += delegate(object sender, EventArgs e) { tooltip.SetToolTip(ButtonACDC, null); };

				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 58);
				ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
				ButtonInvert.MouseEnter += delegate(object sender, EventArgs e) { tooltip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText); };
				ButtonInvert.MouseLeave += delegate(object sender, EventArgs e) { tooltip.SetToolTip(ButtonInvert, null); };

				#endregion

				CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
				CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
				// Set before the handler below is attached, so construction raises no
				// SignalChanged.
				CbSignal.SelectedIndex = 0;
				CbSignal.Size = new Size(220, 23);
				CbSignal.Location = new Point(22, 58);
				CbSignal.SelectedIndexChanged += new EventHandler(CbSignal_SelectedIndexChanged);

				this.Size = new Size(302, 94);
				TitleLocation = new PointF(0, 0);
				this.DoubleBuffered = true;

				this.Controls.Add(ButtonDown);
				this.Controls.Add(LabelValue);
				this.Controls.Add(ButtonUp);
				this.Controls.Add(ButtonACDC);
				this.Controls.Add(CbSignal);
				this.Controls.Add(ButtonInvert);
			}

			#endregion

			#region Events and virtual methods

			#region Рисование (OnPaint)

			/// <summary>
			/// Looks up the channel color on every paint, so a preferences change takes effect
			/// after a Refresh.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;

				Color color;
				switch (ChannelIndex)
				{
					case 0: color = AppMainForm.ColorA; break;
					case 1: color = AppMainForm.ColorB; break;
					case 2: color = AppMainForm.ColorC; break;
					case 3: color = AppMainForm.ColorD; break;
					default: color = AppMainForm.ColorA; break;
				}

				g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(color), TitleLocation);
				g.DrawPath(new Pen(color, 3), BoundPath);
			}

			#endregion
			#region OnMouseMove, OnMouseClick

			/// <summary>
			/// While the pointer is inside the 2..26 × 6..30 box, the letter shifts by one pixel,
			/// and only that corner is repainted. The same box is the click target in OnMouseClick.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
				{
					TitleLocation = new PointF(1, 1);
				}
				else
				{
					TitleLocation = new PointF(0, 0);
				}
				Rectangle rect = new Rectangle(2, 6, 26, 26);
				this.Invalidate(rect);
			}

			/// <summary>
			/// IsActive raises nothing on its own, so the event is raised here, and the outer panel
			/// relayouts in response to it.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e)
			{
				if (e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30)
				{
					this.IsActive = !this.IsActive;
					this.OnActiveChanged(new ActiveChangedEventArgs(this.IsActive));
				}
			}

			#endregion

			#region Пользовательские события OnActiveChanged, OnCouplingChanged, OnInvertChanged, OnSignalChanged

			public event ActiveChangedEventHandler ActiveChanged;

			private void OnActiveChanged(ActiveChangedEventArgs e)
			{
				if (ActiveChanged != null) { ActiveChanged(this, e); }
			}

			public event CouplingChangedEventHandler CouplingChanged;

			private void OnCouplingChanged(CouplingChangedEventArgs e)
			{
				if (CouplingChanged != null) { CouplingChanged(this, e); }
			}

			public event InvertChangedEventHandler InvertChanged;

			private void OnInvertChanged(InvertChangedEventArgs e)
			{
				if (InvertChanged != null) { InvertChanged(this, e); }
			}

			public event SignalChangedEventHandler SignalChanged;

			private void OnSignalChanged(SignalChangedEventArgs e)
			{
				if (SignalChanged != null) { SignalChanged(this, e); }
			}

			#endregion

			#endregion

			#region Обработчики событий

			/// <summary>
			/// Toggles the coupling, shows "DC" or "AC" on the button, and reports only this
			/// channel's new value.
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
			/// Toggles the inversion, swaps the button image to match, and reports the new value.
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
			/// Down raises RangeIndex and Up lowers it. The result is clamped into the current
			/// mode's row, and each button is disabled at its own end. For example, in a 5-entry
			/// row, Down at index 3 gives 4, shows that row's last label and disables Down. The row
			/// comes from casting SignalMode to int, so the enum values must match the row order
			/// used in CbSignal_SelectedIndexChanged.
			/// </summary>
			private void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					switch (button.Name)
					{
						case "ButtonDown": RangeIndex++; break;
						case "ButtonUp": RangeIndex--; break;
					}
					if (RangeIndex > LabelValueStrings[(int)this.SignalMode].Length - 1) RangeIndex = LabelValueStrings[(int)this.SignalMode].Length - 1;
					if (RangeIndex < 0) RangeIndex = 0;
					ButtonDown.Enabled = RangeIndex == LabelValueStrings[(int)this.SignalMode].Length - 1 ? false : true;
					ButtonUp.Enabled = RangeIndex == 0 ? false : true;
					LabelValue.Text = LabelValueStrings[(int)this.SignalMode][RangeIndex];
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, this.SignalMode));
				}
			}

			/// <summary>
			/// Changing the signal type always returns to index 0 of the new row and enables only
			/// Down. The label's row comes from the combo index, while the mode comes from the
			/// switch below. Any index above 5 maps to SignalMode.Voltage1. The event is raised
			/// after the mode is updated.
			/// </summary>
			private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox cb = sender as ComboBox;
				if (cb != null)
				{
					RangeIndex = 0; LabelValue.Text = LabelValueStrings[cb.SelectedIndex][RangeIndex];
					ButtonDown.Enabled = true; ButtonUp.Enabled = false;
					switch (cb.SelectedIndex)
					{
						case 0: this.SignalMode = SignalMode.Voltage1; break;
						case 1: this.SignalMode = SignalMode.Voltage10; break;
						case 2: this.SignalMode = SignalMode.Voltage20; break;
						case 3: this.SignalMode = SignalMode.Current20; break;
						case 4: this.SignalMode = SignalMode.Current60; break;
						case 5: this.SignalMode = SignalMode.Current600; break;
						default: this.SignalMode = SignalMode.Voltage1; break;
					}
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, this.SignalMode));
				}
			}

			#endregion

			#region Методы вызова, передача событий родительскому контролу PanelControlStream
			#region Вызов Event OnActiveChanged родительскому контролу

			/// <summary>
			/// These argument classes carry only this channel's new value. The outer panel builds
			/// its own combined arguments instead of passing these on.
			/// </summary>
			public class ActiveChangedEventArgs : EventArgs
			{
				public readonly bool IsActive;
				public ActiveChangedEventArgs(bool isActive)
				{
					this.IsActive = isActive;
				}
			}

			public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);

			#endregion
			#region Вызов Event OnCouplingChanged родительскому контролу

			public class CouplingChangedEventArgs : EventArgs
			{
				public readonly bool IsDC;
				public CouplingChangedEventArgs(bool isDC)
				{
					this.IsDC = isDC;
				}
			}

			public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);

			#endregion
			#region Вызов Event OnInvertChanged родительскому контролу

			public class InvertChangedEventArgs : EventArgs
			{
				public readonly bool IsInverted;
				public InvertChangedEventArgs(bool isInverted)
				{
					this.IsInverted = isInverted;
				}
			}

			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

			#endregion
			#region Вызов Event OnSignalChanged родительскому контролу

			public class SignalChangedEventArgs : EventArgs
			{
				public readonly int Index;
				public readonly SignalMode Mode;
				public SignalChangedEventArgs(int index, SignalMode mode)
				{
					this.Index = index;
					this.Mode = mode;
				}
			}

			public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

			#endregion
			#endregion

			#region Методы вызова

			/// <summary>
			/// Restores the channel to active, unfocused, AC coupling, non-inverted, and index 0 of
			/// the first row, raising no event directly. If the combo box was not at index 0,
			/// setting SelectedIndex runs CbSignal_SelectedIndexChanged, which does raise
			/// SignalChanged.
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
				TitleLocation.X = 0;
				TitleLocation.Y = 0;
			}

			/// <summary>
			/// Going through PerformClick reuses ButtonUpDown_Click's clamping, button updates and
			/// event for keyboard input.
			/// </summary>
			public void ButtonUpPerformClick()
			{
				ButtonUp.PerformClick();
			}

			public void ButtonDownPerformClick()
			{
				ButtonDown.PerformClick();
			}

			#endregion
		}

		#endregion
		#region private class TimePanel

		/// <summary>
		/// Steps an index through seven fixed interval labels with left and right buttons and
		/// reports each step.
		/// </summary>
		private class TimePanel : Panel
		{
			#region Private fields

			/// <summary>
			/// Starts at 1 ("2 s"), matching the outer TimeIndex default.
			/// </summary>
			private int Index = 1;
			private Button ButtonLeft = new Button();
			private Button ButtonRight = new Button();
			private Label LabelValue = new Label();
			private string[] LabelValueStrings = new string[] { "1 s", "2 s", "5 s", "10 s", "20 s", "50 s", "100 s" };

			#endregion

			#region Constructor

			public TimePanel()
			{
				#region Prepare

				GroupBox groupBox = new GroupBox();
				groupBox.Text = AppStrings.TimePanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10, 0);
				groupBox.Controls.Add(ButtonLeft);
				groupBox.Controls.Add(ButtonRight);
				groupBox.Controls.Add(LabelValue);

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

				#endregion

				// The panel is exactly as tall as the group box it contains, 60 px.
				this.Size = new Size(302, groupBox.Bottom);
				this.Controls.Add(groupBox);
			}

			#endregion

			#region Events and virtual methods

			#region Пользовательские события OnTimeChanged

			public event TimeChangedEventHandler TimeChanged;

			private void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (TimeChanged != null) { TimeChanged(this, e); }
			}

			#endregion

			#endregion

			#region Обработчики событий

			/// <summary>
			/// Left lowers Index and Right raises it, clamped to 0..6. Each button is then disabled
			/// at its own end. For example, from index 5 ("50 s"), Right gives 6 ("100 s") and
			/// disables Right.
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
					ButtonLeft.Enabled = Index == 0 ? false : true;
					ButtonRight.Enabled = Index == LabelValueStrings.Length - 1 ? false : true;
					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}

			#endregion

			#region Методы вызова, передача событий родительскому контролу PanelControlStream
			#region Вызов Event OnTimeChanged родительскому контролу

			public class TimeChangedEventArgs : EventArgs
			{
				public readonly int TimeIndex;

				public TimeChangedEventArgs(int timeIndex)
				{
					this.TimeIndex = timeIndex;
				}
			}

			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

			#endregion
			#endregion

			#region Методы вызова

			/// <summary>
			/// Returns to index 1 and re-enables both buttons without raising TimeChanged, so
			/// neither listeners nor the outer TimeIndex are told.
			/// </summary>
			public void Reset()
			{
				ButtonLeft.Enabled = true;
				ButtonRight.Enabled = true;
				Index = 1;
				LabelValue.Text = LabelValueStrings[Index];
			}

			/// <summary>
			/// Called by the outer Left/Right key handling, which reuses ButtonLeftRight_Click's
			/// clamping and event.
			/// </summary>
			public void ButtonLeftPerformClick()
			{
				ButtonLeft.PerformClick();
			}

			public void ButtonRightPerformClick()
			{
				ButtonRight.PerformClick();
			}

			#endregion
		}

		#endregion
		#endregion
	}
}
