/*
 * A four-channel multimeter control panel for WinForms. It stacks one ChannelPanel per channel (A
 * to D) above a TimePanel. Each ChannelPanel lets the user switch its channel on or off, pick a
 * signal type and step through the ranges for that type. The TimePanel steps through three time
 * settings. Child events and main-form key commands are turned into the outer ActiveChanged,
 * SignalChanged and TimeChanged events, and each carries the current state of all four channels or
 * the time index. The full state is broadcast when the panel is attached to a parent, and key
 * commands are ignored while it has none.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
	public class PanelControlMultimeter4Ch : Panel
	{
		/// <summary>
		/// One channel's block. When active it is 94 px tall and shows the range buttons, range
		/// label and signal combo box inside a rounded frame. When inactive it collapses to 35 px,
		/// showing only the title letter and a top rule. Clicking the title letter toggles between
		/// the two.
		/// </summary>
		private class ChannelPanel : Panel
		{
			public class ActiveChangedEventArgs : EventArgs
			{
				public readonly bool IsActive;

				public ActiveChangedEventArgs(bool isActive)
				{
					IsActive = isActive;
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

			public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

			private bool isActive;

			private bool isKeyFocused;

			/// <summary>
			/// Chooses both the title letter and the drawing color; values other than 0 to 3 fall
			/// back to channel A's.
			/// </summary>
			private int ChannelIndex;

			/// <summary>
			/// Position within the current signal's row of LabelValueStrings; 0 is the first
			/// (largest) range in the row.
			/// </summary>
			private int rangeIndex;

			private SignalMode signalMode;

			/// <summary>
			/// The path OnPaint draws; it points at either BoundActivePath or BoundInactivePath, as
			/// chosen by IsActive.
			/// </summary>
			private GraphicsPath BoundPath;

			private GraphicsPath BoundActivePath;

			private GraphicsPath BoundInactivePath;

			private string Title;

			private PointF TitleLocation;

			private Button ButtonDown;

			private Button ButtonUp;

			private Label LabelValue;

			private ComboBox CbSignal;

			/// <summary>
			/// One row of range labels per signal type. Rows are indexed by combo box position and
			/// by the numeric value of SignalMode, so those two must agree.
			/// </summary>
			private string[][] LabelValueStrings;

			private ActiveChangedEventHandler activeChangedHandler;

			private SignalChangedEventHandler signalChangedHandler;

			public bool IsActive
			{
				get
				{
					return isActive;
				}
				set
				{
					// Applies the whole collapsed or expanded layout at once. The owner must
					// re-run its layout afterwards, because the height changes.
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
					// The constructor sets IsActive before the child controls exist, so these null
					// checks keep that first call from failing. For the same reason BoundPath is
					// null until the constructor assigns it later.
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
					if (CbSignal != null)
					{
						CbSignal.Visible = value;
					}
					Refresh();
				}
			}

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

			public int RangeIndex
			{
				get
				{
					return rangeIndex;
				}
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
				set
				{
					signalMode = value;
				}
			}

			/// <summary>
			/// The accessors are synchronized, so adding and removing handlers lock on this
			/// instance.
			/// </summary>
			public event SignalChangedEventHandler SignalChanged
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
				{
					signalChangedHandler += value;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
				{
					signalChangedHandler -= value;
				}
			}

			public event ActiveChangedEventHandler ActiveChanged
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
				{
					activeChangedHandler += value;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
				{
					activeChangedHandler -= value;
				}
			}

			public ChannelPanel(int index)
			{
				ToolTip toolTip = new ToolTip();
				// Runs before the paths and child controls are created, so it only sets the flag
				// and the height. The paths and visibility are filled in by the steps below.
				IsActive = true;
				IsKeyFocused = false;
				RangeIndex = 0;
				SignalMode = SignalMode.Voltage1;
				BoundActivePath = new GraphicsPath();
				BoundInactivePath = new GraphicsPath();
				ButtonDown = new Button();
				ButtonUp = new Button();
				LabelValue = new Label();
				CbSignal = new ComboBox();
				// Row lengths differ (8, 8, 8, 5, 4, 4), so range clamping always uses the length
				// of the current row.
				LabelValueStrings = new string[6][]
				{
					new string[8] { "±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±500 mV", "±200 mV", "±100 mV" },
					new string[8] { "±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V" },
					new string[8] { "±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V" },
					new string[5] { "±20 A", "±10 A", "±5 A", "±2 A", "±1 A" },
					new string[4] { "±100 A", "±50 A", "±20 A", "±10 A" },
					new string[4] { "±1 kA", "±500 A", "±200 A", "±100 A" }
				};
				ChannelIndex = index;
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
				default:
					Title = "A";
					break;
				}
				// Traces an open frame. It runs down the left side, across the bottom, up the
				// right side and back along the top only as far as x=30, leaving a gap for the
				// title letter in the top-left corner.
				BoundActivePath.AddLine(10, 32, 10, 85);
				BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180f, -90f);
				BoundActivePath.AddLine(15, 90, 293, 90);
				BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90f, -90f);
				BoundActivePath.AddLine(298, 85, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0f, -90f);
				BoundActivePath.AddLine(293, 16, 30, 16);
				BoundPath = BoundActivePath;
				// When collapsed, only the top rule from x=30 to the right edge is drawn.
				BoundInactivePath.AddLine(30, 16, 298, 16);
				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeter4Ch.ChannelPanel), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(56, 25);
				ButtonDown.Location = new Point(91, 28);
				ButtonDown.Click += ButtonUpDown_Click;
				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeter4Ch.ChannelPanel), "Pictures.UpArrow.png"));
				// The initial range index is 0, the top of the row, so there is no higher range to
				// step up to.
				ButtonUp.Enabled = false;
				ButtonUp.Size = new Size(56, 25);
				ButtonUp.Location = new Point(234, 28);
				ButtonUp.Click += ButtonUpDown_Click;
				LabelValue.Text = LabelValueStrings[0][0];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(75, 23);
				LabelValue.Location = new Point(153, 29);
				CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
				CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
				// Set before the handler is attached below, so this initial selection raises no
				// SignalChanged.
				CbSignal.SelectedIndex = 0;
				CbSignal.Size = new Size(240, 23);
				CbSignal.Location = new Point(49, 58);
				CbSignal.SelectedIndexChanged += CbSignal_SelectedIndexChanged;
				Size = new Size(302, 94);
				TitleLocation = new PointF(0f, 0f);
				// Double buffering avoids flicker when the title area is repainted on every mouse
				// move.
				base.DoubleBuffered = true;
				Controls.Add(ButtonDown);
				Controls.Add(LabelValue);
				Controls.Add(ButtonUp);
				Controls.Add(CbSignal);
			}

			/// <summary>
			/// Restores the state set by the constructor. Setting CbSignal.SelectedIndex to 0
			/// raises SelectedIndexChanged only if the index was not already 0; in that case the
			/// handler also raises SignalChanged.
			/// </summary>
			public void Reset()
			{
				IsActive = true;
				IsKeyFocused = false;
				RangeIndex = 0;
				SignalMode = SignalMode.Voltage1;
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = false;
				LabelValue.Text = LabelValueStrings[0][0];
				CbSignal.SelectedIndex = 0;
				TitleLocation = new PointF(0f, 0f);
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
			/// Picks the channel color at each paint from AppMainForm, so a repaint is enough to
			/// show a changed color.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics graphics = e.Graphics;
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				Color color;
				switch (ChannelIndex)
				{
				case 0:
					color = AppMainForm.ColorA;
					break;
				case 1:
					color = AppMainForm.ColorB;
					break;
				case 2:
					color = AppMainForm.ColorC;
					break;
				case 3:
					color = AppMainForm.ColorD;
					break;
				default:
					color = AppMainForm.ColorA;
					break;
				}
				// TitleLocation moves between (0,0) and (1,1) when the mouse hovers over the
				// letter, which shifts it by a pixel.
				graphics.DrawString(Title, new Font("Arial Black", 18f, FontStyle.Bold), new SolidBrush(color), TitleLocation);
				graphics.DrawPath(new Pen(color, 3f), BoundPath);
			}

			/// <summary>
			/// The box x 2..26, y 6..30 is the hit area of the title letter; the same box is tested
			/// in OnMouseClick. Only that area is invalidated, so other moves cost little to
			/// repaint.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (((e.X >= 2) & (e.X <= 26) & (e.Y >= 6)) && (e.Y <= 30))
				{
					TitleLocation = new PointF(1f, 1f);
				}
				else
				{
					TitleLocation = new PointF(0f, 0f);
				}
				Rectangle invalidateRect = new Rectangle(2, 6, 26, 26);
				Invalidate(invalidateRect);
			}

			/// <summary>
			/// A click on the title letter flips IsActive, which resizes and repaints this panel,
			/// then notifies the owner so it can re-run its layout.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e)
			{
				if (((e.X >= 2) & (e.X <= 26) & (e.Y >= 6)) && (e.Y <= 30))
				{
					IsActive = !IsActive;
					OnActiveChanged(new ActiveChangedEventArgs(IsActive));
				}
			}

			private void OnActiveChanged(ActiveChangedEventArgs e)
			{
				if (activeChangedHandler != null)
				{
					activeChangedHandler(this, e);
				}
			}

			private void OnSignalChanged(SignalChangedEventArgs e)
			{
				if (signalChangedHandler != null)
				{
					signalChangedHandler(this, e);
				}
			}

			/// <summary>
			/// Down raises RangeIndex toward the smaller ranges and Up lowers it. The result is
			/// clamped to the current row, the buttons are enabled for whichever directions remain,
			/// and SignalChanged is raised even when clamping left the index unchanged. Example: in
			/// row 3 (5 entries) at index 3, Down gives 4 ("±1 A") and disables ButtonDown; a
			/// further Down clamps back to 4.
			/// </summary>
			private void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					string name = button.Name;
					if (name != null)
					{
						switch (name)
						{
						case "ButtonDown":
							RangeIndex++;
							break;
						case "ButtonUp":
							RangeIndex--;
							break;
						}
					}
					// The row is chosen by the numeric value of SignalMode, so the combo box
					// mapping below must keep those values in line with the row order.
					if (RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1)
					{
						RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
					}
					if (RangeIndex < 0)
					{
						RangeIndex = 0;
					}
					ButtonDown.Enabled = RangeIndex != LabelValueStrings[(int)SignalMode].Length - 1;
					ButtonUp.Enabled = RangeIndex != 0;
					LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
				}
			}

			/// <summary>
			/// Any change of signal type restarts at the first range of the new row, because the
			/// old index may not exist there. For example, index 7 is valid for voltage rows but
			/// not for the 4-entry current rows.
			/// </summary>
			private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox comboBox = sender as ComboBox;
				if (comboBox != null)
				{
					RangeIndex = 0;
					// Indexes the row directly by SelectedIndex, which relies on the combo box
					// items being in the same order as the LabelValueStrings rows.
					LabelValue.Text = LabelValueStrings[comboBox.SelectedIndex][RangeIndex];
					ButtonDown.Enabled = true;
					ButtonUp.Enabled = false;
					// Indexes beyond 5 fall back to Voltage1.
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
					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));
				}
			}
		}

		/// <summary>
		/// Lets the user step through three time settings with left and right buttons inside a
		/// group box, and raises TimeChanged with the new index.
		/// </summary>
		private class TimePanel : Panel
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

			private int Index;

			private Button ButtonLeft;

			private Button ButtonRight;

			private Label LabelValue;

			private string[] LabelValueStrings;

			private TimeChangedEventHandler timeChangedHandler;

			public event TimeChangedEventHandler TimeChanged
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
				{
					timeChangedHandler += value;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
				{
					timeChangedHandler -= value;
				}
			}

			public TimePanel()
			{
				GroupBox groupBox = new GroupBox();
				ButtonLeft = new Button();
				ButtonRight = new Button();
				LabelValue = new Label();
				// Starts in the middle of the three settings ("10 s"), so both buttons begin
				// enabled.
				Index = 1;
				LabelValueStrings = new string[3] { "5 s", "10 s", "20 s" };
				groupBox.Text = AppStrings.TimePanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10, 0);
				groupBox.Controls.Add(ButtonLeft);
				groupBox.Controls.Add(ButtonRight);
				groupBox.Controls.Add(LabelValue);
				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeter4Ch.TimePanel), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += ButtonLeftRight_Click;
				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(typeof(PanelControlMultimeter4Ch.TimePanel), "Pictures.RightArrow.png"));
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
				// The panel's height follows the group box's bottom edge, so the outer layout can
				// stack the next item right after it.
				Size = new Size(302, groupBox.Bottom);
				Controls.Add(groupBox);
			}

			/// <summary>
			/// Both buttons are enabled because index 1 is neither end of the three-entry list.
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
				if (timeChangedHandler != null)
				{
					timeChangedHandler(this, e);
				}
			}

			/// <summary>
			/// Left lowers Index and Right raises it, clamped to 0..2; the button at the reached
			/// end is disabled. Example: from 1, Right gives 2 ("20 s") and disables ButtonRight.
			/// TimeChanged is raised even when clamping left the index unchanged.
			/// </summary>
			private void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					string name = button.Name;
					if (name != null)
					{
						switch (name)
						{
						case "ButtonLeft":
							Index--;
							break;
						case "ButtonRight":
							Index++;
							break;
						}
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
					ButtonLeft.Enabled = Index != 0;
					ButtonRight.Enabled = Index != LabelValueStrings.Length - 1;
					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}
		}

		/// <summary>
		/// True only while the control has a parent; main-form key commands are ignored while it is
		/// false.
		/// </summary>
		private bool IsEventHandlersEnabled;

		/// <summary>
		/// Last time index reported by the TimePanel, kept so it can be re-broadcast when the
		/// control is attached to a parent. It starts at 1 to match the TimePanel's own start.
		/// </summary>
		private int TimeIndex;

		private Label TitleLabel;

		private ChannelPanel ChannelPanelA;

		private ChannelPanel ChannelPanelB;

		private ChannelPanel ChannelPanelC;

		private ChannelPanel ChannelPanelD;

		private TimePanel TimePan;

		private ActiveChangedEventHandler activeChangedHandler;

		private SignalChangedEventHandler signalChangedHandler;

		private TimeChangedEventHandler timeChangedHandler;

		/// <summary>
		/// The outer events carry the state of all four channels, not just the channel that
		/// changed.
		/// </summary>
		public event ActiveChangedEventHandler ActiveChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				activeChangedHandler = (ActiveChangedEventHandler)Delegate.Combine(activeChangedHandler, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				activeChangedHandler = (ActiveChangedEventHandler)Delegate.Remove(activeChangedHandler, value);
			}
		}

		public event SignalChangedEventHandler SignalChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				signalChangedHandler = (SignalChangedEventHandler)Delegate.Combine(signalChangedHandler, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				signalChangedHandler = (SignalChangedEventHandler)Delegate.Remove(signalChangedHandler, value);
			}
		}

		public event TimeChangedEventHandler TimeChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				timeChangedHandler = (TimeChangedEventHandler)Delegate.Combine(timeChangedHandler, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				timeChangedHandler = (TimeChangedEventHandler)Delegate.Remove(timeChangedHandler, value);
			}
		}

		public PanelControlMultimeter4Ch()
		{
			IsEventHandlersEnabled = false;
			TimeIndex = 1;
			TitleLabel = new Label();
			ChannelPanelA = new ChannelPanel(0);
			ChannelPanelB = new ChannelPanel(1);
			ChannelPanelC = new ChannelPanel(2);
			ChannelPanelD = new ChannelPanel(3);
			TimePan = new TimePanel();
			TitleLabel.Text = AppStrings.PanelControlMultimeterTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9f, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);
			// Channels A and B start expanded and C and D collapsed; A holds the keyboard focus
			// for the range keys.
			ChannelPanelA.IsActive = true;
			ChannelPanelB.IsActive = true;
			ChannelPanelC.IsActive = false;
			ChannelPanelD.IsActive = false;
			ChannelPanelA.IsKeyFocused = true;
			ChannelPanelA.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelB.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelC.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelD.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelA.SignalChanged += ChannelPanel_SignalChanged;
			ChannelPanelB.SignalChanged += ChannelPanel_SignalChanged;
			ChannelPanelC.SignalChanged += ChannelPanel_SignalChanged;
			ChannelPanelD.SignalChanged += ChannelPanel_SignalChanged;
			TimePan.TimeChanged += TimePan_TimeChanged;
			// Fills the parent; the children are positioned in OnResize whenever the size changes.
			base.Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			base.DoubleBuffered = true;
			// Attaching to a parent turns on key handling and broadcasts the initial state.
			ParentChanged += PanelControlMultimeter_ParentChanged;
			// Subscribes to application-wide static events, so this instance keeps receiving them
			// for as long as the subscription stands.
			EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
			EventManager.MainFormPreferencesChanged += EventManager_MainFormPreferencesChanged;
			Controls.Add(TitleLabel);
			Controls.Add(ChannelPanelA);
			Controls.Add(ChannelPanelB);
			Controls.Add(ChannelPanelC);
			Controls.Add(ChannelPanelD);
			Controls.Add(TimePan);
		}

		/// <summary>
		/// Draws a 3 px rule under the title that fades from a dark system color at the left to the
		/// control color at the right.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			LinearGradientBrush brush = new LinearGradientBrush(new Point(4, 0), new Point(base.ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
			graphics.FillRectangle(brush, 4, 24, base.ClientSize.Width - 9, 3);
		}

		/// <summary>
		/// Stacks the channel panels top to bottom, so a collapsed panel pulls the ones below it
		/// up. Example: TitleLabel ends at y=24, so A sits at y=30; with A active (94 px) B starts
		/// at 124, or at 65 if A is collapsed (35 px). The TimePanel follows D with an 8 px gap.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
			ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
			ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
			TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
		}

		private void OnActiveChanged(ActiveChangedEventArgs e)
		{
			if (activeChangedHandler != null)
			{
				activeChangedHandler(this, e);
			}
		}

		private void OnSignalChanged(SignalChangedEventArgs e)
		{
			if (signalChangedHandler != null)
			{
				signalChangedHandler(this, e);
			}
		}

		private void OnTimeChanged(TimeChangedEventArgs e)
		{
			if (timeChangedHandler != null)
			{
				timeChangedHandler(this, e);
			}
		}

		/// <summary>
		/// Reports all four active flags, then re-runs the layout because the sender's height has
		/// changed.
		/// </summary>
		private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
		{
			OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
			OnResize(new EventArgs());
		}

		/// <summary>
		/// Forwards the range index and signal mode of every channel, whichever channel raised the
		/// event.
		/// </summary>
		private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
		{
			OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
		}

		/// <summary>
		/// Stores the index so that a later re-attach broadcasts the current time setting rather
		/// than the initial one.
		/// </summary>
		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			TimeIndex = e.TimeIndex;
			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}

		/// <summary>
		/// On attach, listeners receive the complete current state at once, before any user change
		/// happens.
		/// </summary>
		private void PanelControlMultimeter_ParentChanged(object sender, EventArgs e)
		{
			if (base.Parent != null)
			{
				IsEventHandlersEnabled = true;
				OnActiveChanged(new ActiveChangedEventArgs(ChannelPanelA.IsActive, ChannelPanelB.IsActive, ChannelPanelC.IsActive, ChannelPanelD.IsActive));
				OnSignalChanged(new SignalChangedEventArgs(ChannelPanelA.RangeIndex, ChannelPanelB.RangeIndex, ChannelPanelC.RangeIndex, ChannelPanelD.RangeIndex, ChannelPanelA.SignalMode, ChannelPanelB.SignalMode, ChannelPanelC.SignalMode, ChannelPanelD.SignalMode));
				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
			}
			else
			{
				IsEventHandlersEnabled = false;
			}
		}

		/// <summary>
		/// A plain letter key A to D toggles that channel. Ctrl plus the letter moves range-key
		/// focus to that channel, but only if it is active. Up and Down click that channel's range
		/// buttons, and Left and Right click the time buttons.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			if (IsEventHandlersEnabled)
			{
				// Mirrors the title click: the flag flips, listeners are notified, then the layout
				// is re-run for the new height.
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
				// Exactly one channel ends up focused, so the Up and Down keys address only that
				// one.
				if ((e.KeyData == (Keys.A | Keys.Control)) && ChannelPanelA.IsActive)
				{
					ChannelPanelA.IsKeyFocused = true;
					ChannelPanelB.IsKeyFocused = false;
					ChannelPanelC.IsKeyFocused = false;
					ChannelPanelD.IsKeyFocused = false;
				}
				if ((e.KeyData == (Keys.B | Keys.Control)) && ChannelPanelB.IsActive)
				{
					ChannelPanelA.IsKeyFocused = false;
					ChannelPanelB.IsKeyFocused = true;
					ChannelPanelC.IsKeyFocused = false;
					ChannelPanelD.IsKeyFocused = false;
				}
				if ((e.KeyData == (Keys.C | Keys.Control)) && ChannelPanelC.IsActive)
				{
					ChannelPanelA.IsKeyFocused = false;
					ChannelPanelB.IsKeyFocused = false;
					ChannelPanelC.IsKeyFocused = true;
					ChannelPanelD.IsKeyFocused = false;
				}
				if ((e.KeyData == (Keys.D | Keys.Control)) && ChannelPanelD.IsActive)
				{
					ChannelPanelA.IsKeyFocused = false;
					ChannelPanelB.IsKeyFocused = false;
					ChannelPanelC.IsKeyFocused = false;
					ChannelPanelD.IsKeyFocused = true;
				}
				// Up means ButtonUp, which moves toward the larger ranges, for example from "±10
				// V" back to "±20 V". Only the first focused channel, in order A to D, receives
				// it.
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
				// The keys go through PerformClick, so they follow the same clamping and event
				// path as mouse clicks.
				if (e.KeyData == Keys.Left)
				{
					TimePan.ButtonLeftPerformClick();
				}
				if (e.KeyData == Keys.Right)
				{
					TimePan.ButtonRightPerformClick();
				}
			}
		}

		/// <summary>
		/// Repaints the channel panels so each OnPaint reads the current AppMainForm colors again.
		/// </summary>
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			ChannelPanelA.Refresh();
			ChannelPanelB.Refresh();
			ChannelPanelC.Refresh();
			ChannelPanelD.Refresh();
		}
	}
}
