/*
 * Builds a WinForms control panel for a two-channel instrument view: a title, a channel panel for
 * each of channels A and B, a time-base panel and a trigger (synchro) panel, stacked vertically.
 * Each nested panel keeps its own settings and raises its own narrow event. The outer panel turns
 * each of those into a wider event that carries both channels' state, with fixed values in the
 * extra slots, and raises it to its own subscribers. When the panel gets a parent it replays every
 * current setting as events, and from then on it also turns main-form key commands into the same
 * clicks a user would make. Layout is recomputed in OnResize, so any height change of a channel
 * panel must be followed by a call to it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime;


namespace IXVOTIX
{
	/// <summary>
	/// Its events use the outer-scope event-args and handler types, not the nested types of the
	/// same names inside ChannelPanel, TimePanel and SynchroPanel.
	/// </summary>
	public class PanelControlSparkscope2Ch : Panel
	{
		/// <summary>
		/// Gates only the main-form key handler. It is set true while the panel has a parent and
		/// false after it is removed, so keys reaching a detached panel do nothing.
		/// </summary>
		bool IsEventHandlersEnabled;


		/// <summary>
		/// These are copies of the time and trigger settings last reported by TimePan and
		/// SynchroPan. They exist so ParentChanged can replay them, since those panels expose no
		/// getters. Their start values match the start values inside TimePanel and SynchroPanel and
		/// must be kept in step with them.
		/// </summary>
		bool IsFrontA;
		bool IsFrontB;
		int TimeIndex;
		double Holdoff, Wait;
		SynchroMode SynchroMode;
		SynchroChannel SynchroChannel;


		Label TitleLabel;


		ChannelPanel ChannelPanelA;
		ChannelPanel ChannelPanelB;


		TimePanel TimePan;
		SynchroPanel SynchroPan;


		public PanelControlSparkscope2Ch() : base()
		{
			IsEventHandlersEnabled = false;


			IsFrontA = true;
			IsFrontB = true;
			TimeIndex = 3;
			Holdoff = 0;
			Wait = 0;
			SynchroMode = SynchroMode.Auto;
			SynchroChannel = SynchroChannel.A;


			TitleLabel = new Label();
			TitleLabel.Text = AppStrings.PanelControlSparkscopeTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);


			// The argument picks the title letter and colour: 0 gives A and 1 gives B.
			ChannelPanelA = new ChannelPanel(0);
			ChannelPanelB = new ChannelPanel(1);


			ChannelPanelA.IsActive = true;
			ChannelPanelB.IsActive = true;
			// Arrow-key range changes go to channel A until a Ctrl+B key command moves the key
			// focus.
			ChannelPanelA.IsKeyFocused = true;


			// Both channels share one handler per event. The handlers ignore the sender and
			// re-read both panels, so the order of the two subscriptions does not matter.
			ChannelPanelA.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelB.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelA.CouplingChanged += ChannelPanel_CouplingChanged;
			ChannelPanelB.CouplingChanged += ChannelPanel_CouplingChanged;
			ChannelPanelA.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelB.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelA.SignalChanged += ChannelPanel_SignalChanged;
			ChannelPanelB.SignalChanged += ChannelPanel_SignalChanged;


			TimePan = new TimePanel();


			TimePan.TimeChanged += TimePan_TimeChanged;


			SynchroPan = new SynchroPanel();


			SynchroPan.SynchroChanged += SynchroPan_SynchroChanged;


			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;


			// The full state is first published here, when a parent is set, because no subscriber
			// can be attached while the constructor is still running.
			ParentChanged += PanelControlSparkscope_ParentChanged;


			// Key commands arrive through EventManager, not through this control's own key events;
			// the handler ignores them until ParentChanged enables it.
			EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
			EventManager.MainFormPreferencesChanged += EventManager_MainFormPreferencesChanged;


			Controls.Add(TitleLabel);
			Controls.Add(ChannelPanelA);
			Controls.Add(ChannelPanelB);
			Controls.Add(TimePan);
			Controls.Add(SynchroPan);
		}


		public event ActiveChangedEventHandler ActiveChanged;
		public event CouplingChangedEventHandler CouplingChanged;
		public event InvertChangedEventHandler InvertChanged;
		public event SignalChangedEventHandler SignalChanged;
		public event TimeChangedEventHandler TimeChanged;
		public event SynchroChangedEventHandler SynchroChanged;


		/// <summary>
		/// Draws only a 3-pixel gradient bar, dark to light across the width, at y 24. That is the
		/// bottom of TitleLabel (2 + 22), so the bar underlines the title; the child controls paint
		/// themselves.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;


			g.SmoothingMode = SmoothingMode.HighQuality;


			LinearGradientBrush b = new LinearGradientBrush(
				new Point(4, 0), new Point(ClientSize.Width - 4, 0),
				SystemColors.ControlDarkDark, SystemColors.Control);
			g.FillRectangle(b, 4, 24, ClientSize.Width - 9, 3);
		}


		/// <summary>
		/// Stacks the children from the top with fixed gaps. B starts right at A's bottom, so when
		/// A collapses from 94 to 35 pixels everything below it moves up by 59. Only Locations
		/// change; widths stay as each child sets them.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);


			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);


			TimePan.Location = new Point(4, ChannelPanelB.Bottom + 8);
			SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
		}


		/// <summary>
		/// The On* helpers raise the outer events only when someone has subscribed.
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
		/// Builds the outer event from both panels' current flags rather than from e; the last two
		/// slots are always false. The relayout afterwards is needed because the toggled panel has
		/// just changed height.
		/// </summary>
		private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
		{
			OnActiveChanged(new ActiveChangedEventArgs(
				ChannelPanelA.IsActive, ChannelPanelB.IsActive,
				false, false));


			OnResize(new EventArgs());
		}

		private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
		{
			// Sends the AC/DC state of both channels, read from IsDC, with fixed false in the two
			// extra slots.
			OnCouplingChanged(new CouplingChangedEventArgs(
				ChannelPanelA.IsDC, ChannelPanelB.IsDC,
				false, false));
		}


		private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
		{
			OnInvertChanged(new InvertChangedEventArgs(
				ChannelPanelA.IsInverted, ChannelPanelB.IsInverted,
				false, false));
		}


		/// <summary>
		/// Sends both channels' range indices and signal modes, with 0 and Voltage1 in the extra
		/// slots. Each range index points into the row of ChannelPanel's label table chosen by its
		/// mode; it is not a value in volts.
		/// </summary>
		private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
		{
			OnSignalChanged(new SignalChangedEventArgs(
				ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex,
				0, 0,
				ChannelPanelA.SignalMode, ChannelPanelB.SignalMode,
				SignalMode.Voltage1, SignalMode.Voltage1));
		}


		/// <summary>
		/// Stores the index so ParentChanged can replay it later, then forwards it unchanged.
		/// </summary>
		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			TimeIndex = e.TimeIndex;


			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}


		/// <summary>
		/// Copies all six trigger values into the fields before forwarding, so a later replay
		/// reports the latest choice. The two extra front flags are always sent as true.
		/// </summary>
		private void SynchroPan_SynchroChanged(object sender, SynchroPanel.SynchroChangedEventArgs e)
		{
			SynchroMode = e.Mode;
			SynchroChannel = e.Channel;
			IsFrontA = e.IsFrontA;
			IsFrontB = e.IsFrontB;
			Holdoff = e.Holdoff;
			Wait = e.Wait;


			OnSynchroChanged(new SynchroChangedEventArgs(
				e.Mode, e.Channel,
				e.IsFrontA, e.IsFrontB,
				true, true,
				e.Holdoff, e.Wait));
		}


		/// <summary>
		/// On attach, raises all six outer events in turn with the current state, so a new
		/// subscriber receives a complete set before any change. On detach, only the key gate is
		/// cleared.
		/// </summary>
		private void PanelControlSparkscope_ParentChanged(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				IsEventHandlersEnabled = true;


				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive, ChannelPanelB.IsActive,
					false, false));
				OnCouplingChanged(new CouplingChangedEventArgs(
					ChannelPanelA.IsDC, ChannelPanelB.IsDC,
					false, false));
				OnInvertChanged(new InvertChangedEventArgs(
					ChannelPanelA.IsInverted, ChannelPanelB.IsInverted,
					false, false));
				OnSignalChanged(new SignalChangedEventArgs(
					ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex,
					0, 0,
					ChannelPanelA.SignalMode, ChannelPanelB.SignalMode,
					SignalMode.Voltage1, SignalMode.Voltage1));
				OnTimeChanged(new TimeChangedEventArgs(
					TimeIndex));
				OnSynchroChanged(new SynchroChangedEventArgs(
					SynchroMode, SynchroChannel,
					IsFrontA, IsFrontB,
					true, true,
					Holdoff, Wait));
			}
			else
			{
				IsEventHandlersEnabled = false;
			}
		}


		/// <summary>
		/// Maps main-form keys as follows. A and B toggle a channel on or off, Ctrl+A and Ctrl+B
		/// move arrow-key focus to that channel if it is active, Up and Down click the focused
		/// channel's range buttons, and Left and Right click the time-base buttons. Each if is
		/// tested separately, but KeyData holds one key plus its modifiers, so at most one branch
		/// runs.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			if (!IsEventHandlersEnabled)
			{
				return;
			}


			// Toggles through the IsActive setter, which resizes the panel. The event and the
			// relayout must follow here because setting the property raises no event of its own.
			if (e.KeyData == Keys.A)
			{
				ChannelPanelA.IsActive = !ChannelPanelA.IsActive;


				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive, ChannelPanelB.IsActive,
					false, false));


				OnResize(new EventArgs());
			}
			if (e.KeyData == Keys.B)
			{
				ChannelPanelB.IsActive = !ChannelPanelB.IsActive;


				OnActiveChanged(new ActiveChangedEventArgs(
					ChannelPanelA.IsActive, ChannelPanelB.IsActive,
					false, false));


				OnResize(new EventArgs());
			}
			// Focus only moves to an active channel; a channel switched off after getting focus
			// keeps it.
			if (e.KeyData == (Keys.A | Keys.Control))
			{
				if (ChannelPanelA.IsActive)
				{
					ChannelPanelA.IsKeyFocused = true;
					ChannelPanelB.IsKeyFocused = false;
				}
			}
			if (e.KeyData == (Keys.B | Keys.Control))
			{
				if (ChannelPanelB.IsActive)
				{
					ChannelPanelA.IsKeyFocused = false;
					ChannelPanelB.IsKeyFocused = true;
				}
			}
			// These handlers never leave both channels key-focused, so the else is only a guard.
			// PerformClick does nothing on a button that is disabled or hidden, so at the end of a
			// range, or on an inactive channel, the key has no effect. ButtonUp lowers RangeIndex,
			// toward the first and widest label.
			if (e.KeyData == Keys.Up)
			{
				if (ChannelPanelA.IsKeyFocused)
				{
					ChannelPanelA.ButtonUpPerformClick();
				}
				else
					if (ChannelPanelB.IsKeyFocused)
					{
						ChannelPanelB.ButtonUpPerformClick();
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
			}
			// Left lowers the time index and Right raises it, each clamped inside TimePanel.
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
		/// Repaints the panels that draw with AppMainForm colours, so a colour change shows at
		/// once. Refresh also repaints the small child panels holding the trigger edge buttons.
		/// </summary>
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			ChannelPanelA.Refresh();
			ChannelPanelB.Refresh();
			SynchroPan.Refresh();
		}


		/// <summary>
		/// Holds one channel's controls: on/off toggled by clicking the title letter, a range
		/// stepper with a value label, AC/DC and invert toggles, and a signal-type list. Each user
		/// change updates the matching property and raises one event. Setting IsActive, IsDC,
		/// IsInverted or RangeIndex from outside raises none, and the last three do not update
		/// their buttons or label either.
		/// </summary>
		class ChannelPanel : Panel
		{
			/// <summary>
			/// Each nested args type carries just one channel's new value; the outer class rebuilds
			/// a two-channel message from the panels themselves.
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


			bool isActive, isKeyFocused;
			bool isDC, isInverted;
			int ChannelIndex;
			int rangeIndex;
			SignalMode signalMode;


			/// <summary>
			/// Switches between the expanded 94-pixel layout with its outline and a collapsed
			/// 35-pixel strip that keeps only the title and a top line. The null checks are needed
			/// because the constructor sets IsActive before it creates the child controls and
			/// paths. That first call leaves BoundPath null until the constructor assigns it later.
			/// </summary>
			public bool IsActive
			{
				get { return isActive; }
				set
				{
					isActive = value;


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


					Refresh();
				}
			}


			public bool IsKeyFocused
			{
				get { return isKeyFocused; }
				set { isKeyFocused = value; }
			}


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


			/// <summary>
			/// Keeps the list in step with the mode by using the enum's integer value as the list
			/// index. The code relies on the seven modes being numbered 0 to 6 in the list's order,
			/// and that number also selects the row of LabelValueStrings. When the index actually
			/// changes, the list's handler runs, resets RangeIndex to 0 and raises SignalChanged.
			/// CbSignal is null during the constructor's first call, so nothing happens then.
			/// </summary>
			public SignalMode SignalMode
			{
				get { return signalMode; }
				set
				{
					signalMode = value;


					if (CbSignal != null)
					{
						CbSignal.SelectedIndex = (int) value;
					}
				}
			}


			/// <summary>
			/// BoundPath points at one of the two prebuilt paths and is what OnPaint draws.
			/// </summary>
			GraphicsPath BoundPath;
			GraphicsPath BoundActivePath;
			GraphicsPath BoundInactivePath;


			string Title;
			PointF TitleLocation;


			Button ButtonDown;
			Button ButtonUp;
			Button ButtonACDC;
			Button ButtonInvert;


			Label LabelValue;


			ComboBox CbSignal;


			Bitmap BmpNoninv;
			Bitmap BmpInv;


			/// <summary>
			/// Range labels, one row per signal mode, each ordered from widest to narrowest, so
			/// RangeIndex 0 is the first entry. The rows have 8, 8, 8, 5, 4, 4 and 5 entries, so
			/// the largest valid index depends on the mode.
			/// </summary>
			string[][] LabelValueStrings;


			public ChannelPanel(int index) : base()
			{
				IsActive = true;
				IsKeyFocused = false;
				IsDC = false;
				IsInverted = false;
				RangeIndex = 0;
				SignalMode = SignalMode.Voltage1;


				BoundActivePath = new GraphicsPath();
				BoundInactivePath = new GraphicsPath();


				ButtonDown = new Button();
				ButtonUp = new Button();
				ButtonACDC = new Button();
				ButtonInvert = new Button();


				LabelValue = new Label();


				CbSignal = new ComboBox();


				BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
				BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));


				// One tooltip per panel is shared by the AC/DC and invert buttons; its text is set
				// on mouse enter and cleared on leave.
				ToolTip tt = new ToolTip();


				LabelValueStrings = new string[][]
				{
					new string[]
					{
						"±20 V",
						"±10 V",
						"±5 V",
						"±2 V",
						"±1 V",
						"±0.5 V",
						"±0.2 V",
						"±0.1 V"
					},
					new string[]
					{
						"±200 V",
						"±100 V",
						"±50 V",
						"±20 V",
						"±10 V",
						"±5 V",
						"±2 V",
						"±1 V"
					},
					new string[]
					{
						"±400 V",
						"±200 V",
						"±100 V",
						"±40 V",
						"±20 V",
						"±10 V",
						"±4 V",
						"±2 V"
					},
					new string[]
					{
						"±20 A",
						"±10 A",
						"±5 A",
						"±2 A",
						"±1 A"
					},
					new string[]
					{
						"±100 A",
						"±50 A",
						"±20 A",
						"±10 A"
					},
					new string[]
					{
						"±1 kA",
						"±500 A",
						"±200 A",
						"±100 A"
					},
					new string[]
					{
						"±100 kV",
						"±50 kV",
						"±20 kV",
						"±10 kV",
						"±5 kV"
					}
				};


				ChannelIndex = index;


				// Indices 2 and 3 are accepted as well; any other value falls back to A.
				switch (ChannelIndex)
				{
					case 0 :
						Title = "A";
						break;


					case 1 :
						Title = "B";
						break;


					case 2 :
						Title = "C";
						break;


					case 3 :
						Title = "D";
						break;


					default :
						Title = "A";
						break;
				}


				// Draws an open rounded outline: down the left side from y 32, along the bottom,
				// up the right side and back along the top to x 30. The top-left corner stays open
				// so the outline does not cross the title letter drawn there.
				BoundActivePath.AddLine(10, 32, 10, 85);
				BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 90, 293, 90);
				BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 85, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);
				BoundPath = BoundActivePath;


				// The collapsed form keeps only the top line along the same span.
				BoundInactivePath.AddLine(30, 16, 298, 16);


				// ButtonUpDown_Click switches on this Name to choose the direction, so it must
				// match the case labels.
				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(56, 25);
				ButtonDown.Location = new Point(48, 28);
				ButtonDown.Click += ButtonUpDown_Click;


				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
				// Up starts disabled because RangeIndex 0 is already the widest entry.
				ButtonUp.Enabled = false;
				ButtonUp.Size = new Size(56, 25);
				ButtonUp.Location = new Point(187, 28);
				ButtonUp.Click += ButtonUpDown_Click;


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
				ButtonACDC.Click += ButtonACDC_Click;
				ButtonACDC.MouseEnter += (sender, e) => tt.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);
				ButtonACDC.MouseLeave += (sender, e) => tt.SetToolTip(ButtonACDC, null);


				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 58);
				ButtonInvert.Click += ButtonInvert_Click;
				ButtonInvert.MouseEnter += (sender, e) => tt.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);
				ButtonInvert.MouseLeave += (sender, e) => tt.SetToolTip(ButtonInvert, null);
			
			
				// The handler uses each item's index as a row of LabelValueStrings, so this list
				// must not hold more than seven items.
				CbSignal.Items.AddRange(AppStrings.ChannelPanelSparkscopeCbSignalItemsText);
				CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
				// Selected before the handler is attached at 778, so construction raises no
				// SignalChanged.
				CbSignal.SelectedIndex = 0;
				CbSignal.Size = new Size(220, 23);
				CbSignal.Location = new Point(22, 58);
				CbSignal.SelectedIndexChanged += CbSignal_SelectedIndexChanged;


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


			public event ActiveChangedEventHandler ActiveChanged;
			public event CouplingChangedEventHandler CouplingChanged;
			public event InvertChangedEventHandler InvertChanged;
			public event SignalChangedEventHandler SignalChanged;


			/// <summary>
			/// Restores every setting to its start value and resets the buttons and label. It
			/// raises no event of its own, but assigning SignalMode or SelectedIndex raises
			/// SignalChanged through the list's handler when the list was not at entry 0.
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


				TitleLocation = new PointF(0, 0);
			}


			/// <summary>
			/// Lets the outer panel drive the range buttons through the same click path a user
			/// takes, so clamping and events stay in one place.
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
			/// Draws the title letter and the outline in the channel colour from AppMainForm,
			/// chosen by ChannelIndex with the same fallback to A as the title.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;


				g.SmoothingMode = SmoothingMode.HighQuality;


				Color c;


				switch (ChannelIndex)
				{
					case 0 :
						c = AppMainForm.ColorA;
						break;


					case 1 :
						c = AppMainForm.ColorB;
						break;


					case 2 :
						c = AppMainForm.ColorC;
						break;


					case 3 :
						c = AppMainForm.ColorD;
						break;


					default :
						c = AppMainForm.ColorA;
						break;
				}


				g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(c), TitleLocation);
				g.DrawPath(new Pen(c, 3), BoundPath);
			}


			/// <summary>
			/// The title hotspot is x 2 to 26 and y 6 to 30. While the pointer is inside it, the
			/// letter is drawn 1 pixel right and down. Only a small rectangle around the letter is
			/// invalidated, so mouse movement does not repaint the rest of the panel.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if ((e.X >= 2) && (e.X <= 26) && (e.Y >= 6) && (e.Y <= 30))
				{
					TitleLocation = new PointF(1, 1);
				}
				else
				{
					TitleLocation = new PointF(0, 0);
				}


				Rectangle r = new Rectangle(2, 6, 26, 26);


				Invalidate(r);
			}


			/// <summary>
			/// Uses the same hotspot as OnMouseMove. A click inside it toggles the channel and
			/// raises ActiveChanged, which makes the outer panel redo its layout.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e)
			{
				if ((e.X >= 2) && (e.X <= 26) && (e.Y >= 6) && (e.Y <= 30))
				{
					IsActive = !IsActive;
					OnActiveChanged(new ActiveChangedEventArgs(IsActive));
				}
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


			/// <summary>
			/// The button text toggles between AC and DC; the sender check keeps the handler from
			/// acting on anything but a Button.
			/// </summary>
			private void ButtonACDC_Click(object sender, EventArgs e)
			{
				Button b = sender as Button;


				if (b != null)
				{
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
					b.Image = IsInverted ? BmpInv : BmpNoninv;
					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}
			}


			/// <summary>
			/// Down raises RangeIndex toward narrower ranges and Up lowers it. The result is then
			/// clamped to the current mode's row, and the buttons are disabled at its ends.
			/// Example: in mode 3, which has five entries, Down at index 3 gives 4, the last entry.
			/// Down is then disabled and the label shows ±1 A.
			/// </summary>
			private void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button b = sender as Button;


				if (b != null)
				{
					switch (b.Name)
					{
						case "ButtonDown" :
							RangeIndex++;
							break;


						case "ButtonUp" :
							RangeIndex--;
							break;
					}


					// The clamp uses the row of the current mode, so (int)SignalMode must be a
					// valid row.
					if (RangeIndex > (LabelValueStrings[(int) SignalMode].Length - 1))
					{
						RangeIndex = LabelValueStrings[(int) SignalMode].Length - 1;
					}


					if (RangeIndex < 0)
					{
						RangeIndex = 0;
					}


					ButtonDown.Enabled = (RangeIndex == (LabelValueStrings[(int) SignalMode].Length - 1)) ? false : true;
					ButtonUp.Enabled = (RangeIndex == 0) ? false : true;
					LabelValue.Text = LabelValueStrings[(int) SignalMode][RangeIndex];


					// Raised even when the clamp left RangeIndex unchanged.
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
				}
			}


			/// <summary>
			/// A new signal type restarts at its widest range, index 0, with Down enabled and Up
			/// disabled. The label is read from the row for the list index before SignalMode is
			/// set. The property then writes the same index back to the list, so the handler is not
			/// entered again.
			/// </summary>
			private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox c = sender as ComboBox;


				if (c != null)
				{
					RangeIndex = 0;
					LabelValue.Text = LabelValueStrings[c.SelectedIndex][RangeIndex];
					ButtonDown.Enabled = true;
					ButtonUp.Enabled = false;


					switch (c.SelectedIndex)
					{
						case 0 :
							SignalMode = SignalMode.Voltage1;
							break;


						case 1 :
							SignalMode = SignalMode.Voltage10;
							break;


						case 2 :
							SignalMode = SignalMode.Voltage20;
							break;


						case 3 :
							SignalMode = SignalMode.Current20;
							break;


						case 4 :
							SignalMode = SignalMode.Current60;
							break;


						case 5 :
							SignalMode = SignalMode.Current600;
							break;


						case 6 :
							SignalMode = SignalMode.Voltage10000;
							break;


						default :
							SignalMode = SignalMode.Voltage1;
							break;
					}
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
				}
			}
		}


		/// <summary>
		/// Time-base stepper: left and right buttons move an index through eleven labels from 1 ms
		/// to 2 s, and each click raises TimeChanged with the new index.
		/// </summary>
		class TimePanel : Panel
		{
			public class TimeChangedEventArgs : EventArgs
			{
				public readonly int TimeIndex;


				public TimeChangedEventArgs(int timeIndex)
				{
					TimeIndex = timeIndex;
				}
			}


			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);


			int Index;


			Button ButtonLeft;
			Button ButtonRight;


			Label LabelValue;


			string[] LabelValueStrings;


			public TimePanel() : base()
			{
				GroupBox g = new GroupBox();


				ButtonLeft = new Button();
				ButtonRight = new Button();


				LabelValue = new Label();


				// Starts at index 3, the 10 ms label; the outer panel's TimeIndex starts at the
				// same value.
				Index = 3;
				LabelValueStrings = new string[] { "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms", "100 ms", "200 ms", "500 ms", "1 s", "2 s" };


				g.Text = AppStrings.TimePanelTitleText;
				g.Size = new Size(288, 60);
				g.Location = new Point(10, 0);


				g.Controls.Add(ButtonLeft);
				g.Controls.Add(ButtonRight);
				g.Controls.Add(LabelValue);


				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += ButtonLeftRight_Click;


				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200, 26);
				ButtonRight.Click += ButtonLeftRight_Click;


				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(96, 23);
				LabelValue.Location = new Point(98, 27);


				// The panel is as tall as the group box it holds, 60 pixels.
				Size = new Size(302, g.Bottom);


				Controls.Add(g);
			}


			public event TimeChangedEventHandler TimeChanged;


			/// <summary>
			/// Index 3 lies inside the list, so both buttons are enabled; no event is raised.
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


			private void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (TimeChanged != null)
				{
					TimeChanged(this, e);
				}
			}


			/// <summary>
			/// Moves the index one step, clamps it to 0..10 and disables the button at each end.
			/// Example: at index 9, "1 s", Right gives 10, "2 s", and disables Right. The event is
			/// raised after every click, even if the clamp left the index unchanged.
			/// </summary>
			private void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				Button b = sender as Button;


				if (b != null)
				{
					switch (b.Name)
					{
						case "ButtonLeft" :
							Index--;
							break;


						case "ButtonRight" :
							Index++;
							break;
					}


					if (Index < 0)
					{
						Index = 0;
					}


					if (Index > (LabelValueStrings.Length - 1))
					{
						Index = LabelValueStrings.Length - 1;
					}


					LabelValue.Text = LabelValueStrings[Index];
					ButtonLeft.Enabled = (Index == 0) ? false : true;
					ButtonRight.Enabled = (Index == (LabelValueStrings.Length - 1)) ? false : true;


					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}
		}


		/// <summary>
		/// Trigger settings: mode, source channel, front or back edge per channel, and holdoff and
		/// wait sliders. Every change updates one field and raises SynchroChanged with all six
		/// current values, so a subscriber never needs earlier events.
		/// </summary>
		class SynchroPanel : Panel
		{
			public class SynchroChangedEventArgs : EventArgs
			{
				public readonly SynchroMode Mode;
				public readonly SynchroChannel Channel;
				public readonly bool IsFrontA;
				public readonly bool IsFrontB;
				public readonly double Holdoff;
				public readonly double Wait;


				public SynchroChangedEventArgs(SynchroMode mode, SynchroChannel channel, bool isFrontA, bool isFrontB, double holdoff, double wait)
				{
					Mode = mode;
					Channel = channel;
					IsFrontA = isFrontA;
					IsFrontB = isFrontB;
					Holdoff = holdoff;
					Wait = wait;
				}
			}


			public delegate void SynchroChangedEventHandler(object sender, SynchroChangedEventArgs e);


			SynchroMode Mode;
			SynchroChannel Channel;
			bool IsFrontA;
			bool IsFrontB;
			double Holdoff;
			double Wait;


			ComboBox CbSyncMode;
			ComboBox CbSyncChannel;


			RadioButton RbFrontA;
			RadioButton RbFrontB;
			RadioButton RbBackA;
			RadioButton RbBackB;


			TransparentTrackBar TrbHoldoff;
			TransparentTrackBar TrbWait;


			public SynchroPanel() : base()
			{
				GroupBox g = new GroupBox();


				CbSyncMode = new ComboBox();
				CbSyncChannel = new ComboBox();


				// Each pair of edge radio buttons sits in its own small panel. WinForms makes
				// radio buttons exclusive only within one container, so the A pair and the B pair
				// are chosen independently.
				Panel pSyncA = new Panel();
				Panel pSyncB = new Panel();


				RbFrontA = new RadioButton();
				RbFrontB = new RadioButton();
				RbBackA = new RadioButton();
				RbBackB = new RadioButton();


				Label lHoldoff = new Label();
				Label lWait = new Label();


				TrbHoldoff = new TransparentTrackBar();
				TrbWait = new TransparentTrackBar();


				ToolTip tt = new ToolTip();


				// Same start values as the outer panel's copies.
				Mode = SynchroMode.Auto;
				Channel = SynchroChannel.A;
				IsFrontA = true;
				IsFrontB = true;
				Holdoff = 0;
				Wait = 0;


				g.Text = AppStrings.SynchroPanelTitleText;
				g.Size = new Size(288, 158);
				g.Location = new Point(10, 0);


				g.Controls.Add(CbSyncMode);
				g.Controls.Add(CbSyncChannel);
				g.Controls.Add(pSyncA);
				g.Controls.Add(pSyncB);
				g.Controls.Add(lHoldoff);
				g.Controls.Add(TrbHoldoff);
				g.Controls.Add(lWait);
				g.Controls.Add(TrbWait);


				CbSyncMode.Items.AddRange(AppStrings.SynchroPanelCbSyncModeText);
				CbSyncMode.DropDownStyle = ComboBoxStyle.DropDownList;
				// Set before the handler is attached, so construction raises no event.
				CbSyncMode.SelectedIndex = 0;
				CbSyncMode.Size = new Size(94, 24);
				CbSyncMode.Location = new Point(12, 26);
				CbSyncMode.SelectedIndexChanged += CbSyncMode_SelectedIndexChanged;


				CbSyncChannel.Items.AddRange(new string[] { "A", "B" });
				CbSyncChannel.DropDownStyle = ComboBoxStyle.DropDownList;
				CbSyncChannel.SelectedIndex = 0;
				CbSyncChannel.Size = new Size(94, 24);
				CbSyncChannel.Location = new Point(12, CbSyncMode.Bottom + 10);
				CbSyncChannel.SelectedIndexChanged += CbSyncChannel_SelectedIndexChanged;


				pSyncA.Size = new Size(76, 25);
				pSyncA.Location = new Point(120, 26);
				// Fills a strip in the channel's colour between the front and back buttons,
				// marking which channel the pair belongs to.
				pSyncA.Paint += (sender, e) =>
				{
					Graphics g1 = e.Graphics;


					g1.FillRectangle(new SolidBrush(AppMainForm.ColorA), 35, 3, 6, 19);
				};
				pSyncA.Controls.Add(RbFrontA);
				pSyncA.Controls.Add(RbBackA);


				pSyncB.Size = new Size(76, 25);
				pSyncB.Location = new Point(204, 26);
				pSyncB.Paint += (sender, e) =>
				{
					Graphics g1 = e.Graphics;


					g1.FillRectangle(new SolidBrush(AppMainForm.ColorB), 35, 3, 6, 19);
				};
				pSyncB.Controls.Add(RbFrontB);
				pSyncB.Controls.Add(RbBackB);


				RbFrontA.Name = "RbFrontA";
				RbFrontA.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFrontA.Appearance = Appearance.Button;
				RbFrontA.Checked = true;
				RbFrontA.Size = new Size(36, 25);
				RbFrontA.Location = new Point(0, 0);
				RbFrontA.CheckedChanged += RbFrontBackA_CheckedChanged;
				RbFrontA.MouseEnter += (sender, e) => tt.SetToolTip(RbFrontA, AppStrings.SynchroPanelFrontTtText);
				RbFrontA.MouseLeave += (sender, e) => tt.SetToolTip(RbFrontA, null);


				RbBackA.Name = "RbBackA";
				RbBackA.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBackA.Appearance = Appearance.Button;
				RbBackA.Size = new Size(36, 25);
				RbBackA.Location = new Point(RbFrontA.Right + 4, 0);
				RbBackA.CheckedChanged += RbFrontBackA_CheckedChanged;
				RbBackA.MouseEnter += (sender, e) => tt.SetToolTip(RbBackA, AppStrings.SynchroPanelBackTtText);
				RbBackA.MouseLeave += (sender, e) => tt.SetToolTip(RbBackA, null);


				RbFrontB.Name = "RbFrontB";
				RbFrontB.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFrontB.Appearance = Appearance.Button;
				RbFrontB.Checked = true;
				RbFrontB.Size = new Size(36, 25);
				RbFrontB.Location = new Point(0, 0);
				RbFrontB.CheckedChanged += RbFrontBackB_CheckedChanged;
				RbFrontB.MouseEnter += (sender, e) => tt.SetToolTip(RbFrontB, AppStrings.SynchroPanelFrontTtText);
				RbFrontB.MouseLeave += (sender, e) => tt.SetToolTip(RbFrontB, null);


				RbBackB.Name = "RbBackB";
				RbBackB.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBackB.Appearance = Appearance.Button;
				RbBackB.Size = new Size(36, 25);
				RbBackB.Location = new Point(RbFrontB.Right + 4, 0);
				RbBackB.CheckedChanged += RbFrontBackB_CheckedChanged;
				RbBackB.MouseEnter += (sender, e) => tt.SetToolTip(RbBackB, AppStrings.SynchroPanelBackTtText);
				RbBackB.MouseLeave += (sender, e) => tt.SetToolTip(RbBackB, null);


				lHoldoff.Text = AppStrings.SynchroPanelHoldoffText;
				lHoldoff.Size = new Size(110, lHoldoff.Font.Height + 3);
				lHoldoff.Location = new Point(16, CbSyncChannel.Bottom + 18);


				TrbHoldoff.Value = 0;
				TrbHoldoff.Size = new Size(125, 29);
				TrbHoldoff.Location = new Point(160, CbSyncChannel.Bottom + 12);
				TrbHoldoff.TickCount = 5;
				TrbHoldoff.StickValue = 0;
				TrbHoldoff.ValueChanged += TrbHoldoff_ValueChanged;


				lWait.Text = AppStrings.SynchroPanelWaitText;
				lWait.AutoSize = true;
				lWait.Location = new Point(16, lHoldoff.Bottom + 16);


				TrbWait.Value = 0;
				TrbWait.Size = new Size(125, 29);
				TrbWait.Location = new Point(160, lHoldoff.Bottom + 10);
				TrbWait.TickCount = 5;
				TrbWait.StickValue = 0;
				TrbWait.ValueChanged += TrbWait_ValueChanged;


				Size = new Size(302, g.Bottom);


				Controls.Add(g);
			}


			public event SynchroChangedEventHandler SynchroChanged;


			/// <summary>
			/// The fields are reset first so that any events raised by the control changes below
			/// already carry the reset values. The list and radio-button assignments raise their
			/// handlers only when the selection actually changes.
			/// </summary>
			public void Reset()
			{
				Mode = SynchroMode.Auto;
				Channel = SynchroChannel.A;
				IsFrontA = true;
				IsFrontB = true;
				Holdoff = 0;
				Wait = 0;


				CbSyncMode.SelectedIndex = 0;
				CbSyncChannel.SelectedIndex = 0;
				RbFrontA.Checked = true;
				RbFrontB.Checked = true;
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
			/// Maps list entries 0, 1 and 2 to Auto, Free and Single; anything else falls back to
			/// Auto.
			/// </summary>
			private void CbSyncMode_SelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox c = sender as ComboBox;


				if (c != null)
				{
					switch (c.SelectedIndex)
					{
						case 0 :
							Mode = SynchroMode.Auto;
							break;


						case 1 :
							Mode = SynchroMode.Free;
							break;


						case 2 :
							Mode = SynchroMode.Single;
							break;


						default :
							Mode = SynchroMode.Auto;
							break;
					}


					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, Holdoff, Wait));
				}
			}


			private void CbSyncChannel_SelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox c = sender as ComboBox;


				if (c != null)
				{
					switch (c.SelectedIndex)
					{
						case 0 :
							Channel = SynchroChannel.A;
							break;


						case 1 :
							Channel = SynchroChannel.B;
							break;


						case 2 :
							Channel = SynchroChannel.C;
							break;


						case 3 :
							Channel = SynchroChannel.D;
							break;


						default :
							Channel = SynchroChannel.A;
							break;
					}


					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, Holdoff, Wait));
				}
			}


			/// <summary>
			/// CheckedChanged fires for both the button being cleared and the one being set. Acting
			/// only on the checked one gives a single event per switch.
			/// </summary>
			private void RbFrontBackA_CheckedChanged(object sender, EventArgs e)
			{
				RadioButton r = sender as RadioButton;


				if ((r != null) && r.Checked)
				{
					switch (r.Name)
					{
						case "RbFrontA" :
							IsFrontA = true;
							break;


						case "RbBackA" :
							IsFrontA = false;
							break;


						default :
							IsFrontA = true;
							break;
					}


					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, Holdoff, Wait));
				}
			}


			private void RbFrontBackB_CheckedChanged(object sender, EventArgs e)
			{
				RadioButton r = sender as RadioButton;


				if ((r != null) && r.Checked)
				{
					switch (r.Name)
					{
						case "RbFrontB" :
							IsFrontB = true;
							break;


						case "RbBackB" :
							IsFrontB = false;
							break;


						default :
							IsFrontB = true;
							break;
					}


					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, Holdoff, Wait));
				}
			}


			/// <summary>
			/// Holdoff takes the slider value as it stands, with no scaling here.
			/// </summary>
			private void TrbHoldoff_ValueChanged(object sender, EventArgs e)
			{
				TransparentTrackBar s = sender as TransparentTrackBar;


				if (s != null)
				{
					Holdoff = s.Value;
					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, Holdoff, Wait));
				}
			}


			/// <summary>
			/// Works like the holdoff handler, for the wait slider.
			/// </summary>
			private void TrbWait_ValueChanged(object sender, EventArgs e)
			{
				TransparentTrackBar s = sender as TransparentTrackBar;


				if (s != null)
				{
					Wait = s.Value;
					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, Holdoff, Wait));
				}
			}
		}
	}
}
