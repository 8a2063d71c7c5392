/*
 * Builds a demo control panel, docked to fill its parent, that stacks a title, a channel-A invert
 * panel, a range stepper, a time stepper and a front/back edge selector. Each child panel raises
 * its own small event from a button or radio click. The outer handlers cache the new value (range
 * index, time index or edge) and re-raise it as one of four public events, repeating that value in
 * each position of the wider argument form. When the panel gains a parent it replays all four
 * current values. Arrow-key commands from EventManager drive the steppers only while the panel has
 * a parent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace IXVOTIX
{
	public class PanelControlDistributorDemo : Panel
	{
		// Флаг разрешения обработки обработчиков событий
		bool IsEventHandlersEnabled;
		/// <summary>
		/// Cached edge choice, true for front, kept so ParentChanged can replay it.
		/// </summary>
		bool IsFront;
		/// <summary>
		/// Last range index reported by RangePan, starting at RangePanel's default of 2; used for
		/// the replay on parent attach.
		/// </summary>
		int RangeIndex;
		/// <summary>
		/// Last time index reported by TimePan, starting at TimePanel's default of 3; used for the
		/// replay on parent attach.
		/// </summary>
		int TimeIndex;
		// Элементы управления
		readonly Label TitleLabel;
		readonly ChannelPanel ChannelPanelA;
		Bitmap BmpNoninv;
		Bitmap BmpInv;
		readonly RangePanel RangePan;
		readonly TimePanel TimePan;
		readonly SynchroPanel SynchroPan;

		// Делегаты событий
		public event InvertChangedEventHandler InvertChanged;
		public event SignalChangedEventHandler SignalChanged;
		public event TimeChangedEventHandler TimeChanged;
		public event SynchroChangedEventHandler SynchroChanged;

		public PanelControlDistributorDemo()
		{
			// Key commands stay ignored until ParentChanged sees a non-null Parent and sets this
			// flag.
			IsEventHandlersEnabled = false;
			IsFront = true;
			RangeIndex = RangePanel.IndexDefault;
			TimeIndex = TimePanel.IndexDefault;
			TitleLabel = new Label();
			ChannelPanelA = new ChannelPanel(0);
			RangePan = new RangePanel();
			TimePan = new TimePanel();
			SynchroPan = new SynchroPanel();
			ToolTip tt = new ToolTip();

			// Each image is loaded from an embedded resource found through the type and scaled to
			// 22x10 pixels.
			BmpNoninv = new Bitmap(new Bitmap(GetType(), "Pictures.Noninv.png"), new Size(22, 10));
			BmpInv = new Bitmap(new Bitmap(GetType(), "Pictures.Inv.png"), new Size(22, 10));

			TitleLabel.Text = AppStrings.PanelControlDistributorTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);

			// Each panel is placed below the Bottom of the one before it, so these assignments
			// must stay in this order. The title's Bottom of 24 puts ChannelPanelA at y 30; its
			// height of 64 puts RangePan at 102; RangePan's height of 60 puts TimePan at 172 and
			// SynchroPan at 242.
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelA.InvertChanged += ChannelPanel_InvertChanged;
			RangePan.Location = new Point(4, ChannelPanelA.Bottom + 8);
			RangePan.RangeChanged += RangePan_RangeChanged;
			TimePan.Location = new Point(4, RangePan.Bottom + 10);
			TimePan.TimeChanged += TimePan_TimeChanged;
			SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
			SynchroPan.EdgeChanged += SynchroPan_EdgeChanged;

			// Установка свойств управляющей панели
			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;
			// Ассоциация обработчиков событий
			ParentChanged += PanelControlDistributor_ParentChanged;
			// These are static events, subscribed at construction, so they can fire before the
			// panel is shown; the key handler checks IsEventHandlersEnabled for that reason.
			EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
			EventManager.MainFormPreferencesChanged += EventManager_MainFormPreferencesChanged;
			// Сборка иерархии компонентов
			Controls.Add(TitleLabel);
			Controls.Add(ChannelPanelA);
			Controls.Add(RangePan);
			Controls.Add(TimePan);
			Controls.Add(SynchroPan);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;
			// The horizontal gradient runs from the dark system colour at x 4 to the plain control
			// colour at the right edge.
			LinearGradientBrush brush = new LinearGradientBrush(new Point(4, 0), new Point(ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
			// Draws a 3-pixel bar at y 24, just under the title label (2 + 22), inset 4 pixels
			// from the left.
			g.FillRectangle(brush, 4, 24, ClientSize.Width - 9, 3);
		}

		/// <summary>
		/// Each On* helper raises its public event with this panel as sender and does nothing when
		/// there are no subscribers.
		/// </summary>
		void OnInvertChanged(InvertChangedEventArgs e)
		{
			if (InvertChanged != null)
				InvertChanged(this, e);
		}

		void OnSignalChanged(SignalChangedEventArgs e)
		{
			if (SignalChanged != null)
				SignalChanged(this, e);
		}
		void OnTimeChanged(TimeChangedEventArgs e)
		{
			if (TimeChanged != null)
				TimeChanged(this, e);
		}
		void OnSynchroChanged(SynchroChangedEventArgs e)
		{
			if (SynchroChanged != null)
				SynchroChanged(this, e);
		}

		void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
		{
			// Ignores e and reads ChannelPanelA.IsInverted, which the click handler has already
			// toggled, then copies that one flag into all four positions.
			OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted));
		}
		void RangePan_RangeChanged(object sender, RangePanel.RangeChangedEventArgs e)
		{
			RangeIndex = e.RangeIndex;
			// Caches the index for later replay and reports it in all four positions, each with
			// the fixed mode SignalMode.Voltage10000.
			OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex, e.RangeIndex, e.RangeIndex, e.RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
		}
		void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			TimeIndex = e.TimeIndex;
			// Caches the index so a later ParentChanged replays the current time step.
			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}
		void SynchroPan_EdgeChanged(object sender, SynchroPanel.EdgeChangedEventArgs e)
		{
			// Caches the edge for replay. Mode Auto and channel A match the only entries the
			// SynchroPanel combo boxes offer, and the two trailing zeros are constant.
			IsFront = e.IsFront;
			// Генерация события SynchroChanged
			OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, e.IsFront, e.IsFront, e.IsFront, e.IsFront, 0, 0));
		}

		// ----------- Слушатели событий -------------

		// Обработчик ParentChanged события
		void PanelControlDistributor_ParentChanged(object sender, EventArgs e)
		{
			// On attach, all four events are raised in a fixed order (invert, signal, time,
			// synchro) from the cached values. Subscribers therefore get the initial state only if
			// they attach before the panel is added to a parent.
			if (Parent != null)
			{
				IsEventHandlersEnabled = true;
				// Симулирование события InvertChanged
				OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted));
				// Симулирование события SignalChanged
				OnSignalChanged(new SignalChangedEventArgs(RangeIndex, RangeIndex, RangeIndex, RangeIndex, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
				// Симулирование события TimeChanged
				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
				// Симулирование события SynchroChanged
				OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, IsFront, IsFront, IsFront, IsFront, 0, 0));
			}
			else
				IsEventHandlersEnabled = false;
		}

		// Обработчик события EventManager.MainFormKeyCommand
		void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			// Arrow keys are ignored while the panel has no parent.
			if (!IsEventHandlersEnabled)
				return;

			// Up and Down go through RangePan's real buttons, so the same clamping and enabling
			// apply as for mouse clicks. Up lowers the index toward ±100 kV and Down raises it
			// toward ±5 kV. KeyData must match exactly, so an arrow pressed with a modifier does
			// nothing.
			if (e.KeyData == Keys.Up)
				RangePan.ButtonUpPerformClick();
			if (e.KeyData == Keys.Down)
				RangePan.ButtonDownPerformClick();
			// Left lowers the time index toward 1 ms and Right raises it toward 50 ms.
			if (e.KeyData == Keys.Left)
				TimePan.ButtonLeftPerformClick();
			if (e.KeyData == Keys.Right)
				TimePan.ButtonRightPerformClick();
		}

		void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			// Forces a repaint, so ChannelPanel.OnPaint reads the AppMainForm colours again.
			ChannelPanelA.Refresh();
		}

		// -------- Класс ChannelPanel: панель управления каналом –----------
		class ChannelPanel : Panel
		{
			bool isInverted;
			/// <summary>
			/// The setter only stores the flag; the button image is updated separately by the click
			/// handler and by Reset.
			/// </summary>
			public bool IsInverted { get { return isInverted; } set { isInverted = value; } }
			// Индекс (номер) канала
			readonly int ChannelIndex;
			// Граница канала
			readonly GraphicsPath BoundPath;
			/// <summary>
			/// BoundPath refers to this same path object, so the outline drawn is the full rounded
			/// frame.
			/// </summary>
			readonly GraphicsPath BoundActivePath;
			/// <summary>
			/// Holds only the top edge line.
			/// </summary>
			readonly GraphicsPath BoundInactivePath;
			// Название канала
			readonly string Title;
			/// <summary>
			/// Where the channel letter is drawn; the origin sits in the gap the outline leaves at
			/// its top-left.
			/// </summary>
			PointF TitleLocation;
			// Элементы управления
			readonly Label SignalLabel;
			readonly Button ButtonInvert;
			Bitmap BmpNoninv;
			Bitmap BmpInv;

			// Делегат события
			public event InvertChangedEventHandler InvertChanged;

			public ChannelPanel(int index)
			{
				// Инициализация полей
				IsInverted = false;
				// Инициализация элементов управления
				BoundActivePath = new GraphicsPath();
				BoundInactivePath = new GraphicsPath();
				ButtonInvert = new Button();
				SignalLabel = new Label();
				ToolTip toolTip = new ToolTip();
				BmpNoninv = new Bitmap(new Bitmap(GetType(), "Pictures.Noninv.png"));
				BmpInv = new Bitmap(new Bitmap(GetType(), "Pictures.Inv.png"));

				// Инициализация полей
				ChannelIndex = index;
				// Maps indexes 0 to 3 to letters A to D; any other index falls back to "A".
				switch (ChannelIndex)
				{
					case 0: Title = "A"; break;
					case 1: Title = "B"; break;
					case 2: Title = "C"; break;
					case 3: Title = "D"; break;
					default: Title = "A"; break;
				}

				// The outline runs down the left side from y 32 and rounds the bottom-left corner.
				// It then crosses the bottom at y 60, rounds the bottom-right corner, rises along
				// x 298 and rounds the top-right corner. It ends at x 30 on the top edge, leaving
				// the top-left open for the letter.
				BoundActivePath.AddLine(10, 32, 10, 55); // |
				BoundActivePath.AddArc(new Rectangle(10, 50, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 60, 293, 60); // ---
				BoundActivePath.AddArc(new Rectangle(288, 50, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 55, 298, 21); // |
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16); // ---
				BoundPath = BoundActivePath;
				BoundInactivePath.AddLine(30, 16, 298, 16); // ---

				SignalLabel.Text = AppStrings.PanelControlIgnitionSignalLabelText;
				SignalLabel.TextAlign = ContentAlignment.MiddleRight;
				SignalLabel.AutoSize = false;
				SignalLabel.Size = new Size(212, 21);
				SignalLabel.Location = new Point(34, 30);

				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 28);
				ButtonInvert.Click += ButtonInvert_Click;
				// The tooltip text is set on mouse enter and cleared on leave, so it shows only
				// while the pointer is over the button.
				ButtonInvert.MouseEnter += (object sender, EventArgs e) => { toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText); };
				ButtonInvert.MouseLeave += (object sender, EventArgs e) => { toolTip.SetToolTip(ButtonInvert, null); };

				// 302x64 covers the outline's extent to x 298 and y 60, plus room for the 3-pixel
				// pen.
				Size = new Size(302, 64);
				TitleLocation = new PointF(0, 0);
				DoubleBuffered = true;
				// Добавление элементов управления
				Controls.Add(SignalLabel);
				Controls.Add(ButtonInvert);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;
				Color color;
				// The colour is chosen on every paint, so a change in AppMainForm colours shows
				// after Refresh.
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

			void OnInvertChanged(InvertChangedEventArgs e)
			{
				if (InvertChanged != null)
					InvertChanged(this, e);
			}

			/// <summary>
			/// Restores the non-inverted state and image and moves the title back to the origin
			/// without raising InvertChanged.
			/// </summary>
			public void Reset()
			{
				IsInverted = false;
				ButtonInvert.Image = BmpNoninv;
				TitleLocation = new Point(0, 0);
			}

			// -------- Класс, описывающий данные события -----

			// Данные события InvertChanged
			public class InvertChangedEventArgs : EventArgs
			{
				public readonly bool IsInverted;
				public InvertChangedEventArgs(bool isInverted)
				{
					IsInverted = isInverted;
				}
			}
			// Обработчик события InvertChanged
			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

			// ----------- Слушатели событий -------------

			// Обработчик Click события ButtonInvert
			void ButtonInvert_Click(object sender, EventArgs e)
			{
				// Only acts when the sender is a Button; any other sender is ignored.
				Button button = sender as Button;
				if (button != null)
				{
					// The flag is toggled before the image and the event, so listeners reading
					// IsInverted see the new value.
					IsInverted = !IsInverted;
					button.Image = IsInverted ? BmpInv : BmpNoninv;
					// Генерация события InvertChanged
					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}
			}
		}

		// --------- Класс RangePanel: панель установи коэффициента масштабирования усиления –---------
		class RangePanel : Panel
		{
			/// <summary>
			/// Index 2 maps to "±20 kV".
			/// </summary>
			public const int IndexDefault = 2; // По умолчанию
			int Index; //Индекс текущего значения параметра
			// Элементы управления
			readonly Button ButtonDown;
			readonly Button ButtonUp;
			readonly Label LabelValue;
			readonly string[] LabelValueStrings;

			// Делегат события
			public event RangeChangedEventHandler RangeChanged;

			public RangePanel()
			{
				GroupBox groupBox = new GroupBox();
				// Инициализация полей
				Index = IndexDefault;
				// Ordered from widest to narrowest, so index 0 is ±100 kV and index 4 is ±5 kV.
				LabelValueStrings = new string[] { "±100 kV", "±50 kV", "±20 kV", "±10 kV", "±5 kV" };
				// Инициализация элементов управления
				ButtonDown = new Button();
				ButtonUp = new Button();
				LabelValue = new Label();

				groupBox.Text = AppStrings.RangePanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10, 0);
				groupBox.Controls.Add(ButtonDown);
				groupBox.Controls.Add(ButtonUp);
				groupBox.Controls.Add(LabelValue);

				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(GetType(), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(80, 25);
				ButtonDown.Location = new Point(12, 26);
				ButtonDown.Click += ButtonUpDown_Click;

				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(GetType(), "Pictures.UpArrow.png"));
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

				// The height follows the group box's Bottom, which is 0 + 60.
				Size = new Size(302, groupBox.Bottom);
				Controls.Add(groupBox);
			}

			// Delegate event
			void OnRangeChanged(RangeChangedEventArgs e)
			{
				if (RangeChanged != null)
					RangeChanged(this, e);
			}

			/// <summary>
			/// Restores the default index and label and enables both buttons without raising
			/// RangeChanged.
			/// </summary>
			public void Reset()
			{
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = true;
				Index = IndexDefault;
				LabelValue.Text = LabelValueStrings[Index];
			}

			/// <summary>
			/// PerformClick sends keyboard commands through ButtonUpDown_Click, keeping one code
			/// path for index changes.
			/// </summary>
			public void ButtonDownPerformClick()
			{
				ButtonDown.PerformClick();
			}
			public void ButtonUpPerformClick()
			{
				ButtonUp.PerformClick();
			}

			// -------- Класс, описывающий данные события -----

			// Данные события RangeChanged
			public class RangeChangedEventArgs : EventArgs
			{
				public readonly int RangeIndex;
				public RangeChangedEventArgs(int rangeIndex)
				{
					RangeIndex = rangeIndex;
				}
			}
			// Обработчик события RangeChanged
			public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);

			// ----------- Слушатели событий -------------

			// Обработчик Click события ButtonUp, ButtonDown
			void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					// Down raises the index (narrower range) and Up lowers it. For example, from
					// the default 2, Down gives 3 ("±10 kV") and Up gives 1 ("±50 kV").
					// RangeChanged fires on every click, even when clamping leaves Index
					// unchanged.
					switch (button.Name)
					{
						case "ButtonDown": Index++; break;
						case "ButtonUp": Index--; break;
					}
					// Проверка установленных границ
					if (Index < 0)
						Index = 0;
					// Clamps Index to the range 0 to 4, the bounds of LabelValueStrings.
					if (Index > LabelValueStrings.Length - 1)
						Index = LabelValueStrings.Length - 1;
					// Индикация текущего значения параметра
					LabelValue.Text = LabelValueStrings[Index];
					// Disables the button that would step past an end: Down at index 4 and Up at
					// index 0.
					ButtonDown.Enabled = (Index == (LabelValueStrings.Length - 1) ? false : true);
					ButtonUp.Enabled = (Index == 0 ? false : true);
					// Генерация события RangeChanged
					OnRangeChanged(new RangeChangedEventArgs(Index));
				}
			}
		}

		// --------- Класс TimePanel: панель установи скорости вывода на экран –---------
		class TimePanel : Panel
		{
			/// <summary>
			/// Index 3 maps to "10 ms".
			/// </summary>
			public const int IndexDefault = 3; // По умолчанию
			int Index; //Индекс текущего значения параметра
			// Элементы управления
			readonly Button ButtonLeft;
			readonly Button ButtonRight;
			readonly Label LabelValue;
			readonly string[] LabelValueStrings;

			// Делегат события
			public event TimeChangedEventHandler TimeChanged;

			public TimePanel()
			{
				GroupBox groupBox = new GroupBox();
				// Инициализация полей
				Index = IndexDefault;
				// Ascending time steps, so Left moves toward index 0 (1 ms) and Right toward index
				// 5 (50 ms).
				LabelValueStrings = new string[] { "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms" };
				// Инициализация элементов управления
				ButtonLeft = new Button();
				ButtonRight = new Button();
				LabelValue = new Label();

				groupBox.Text = AppStrings.TimePanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10, 0);
				groupBox.Controls.Add(ButtonLeft);
				groupBox.Controls.Add(ButtonRight);
				groupBox.Controls.Add(LabelValue);

				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(GetType(), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += ButtonLeftRight_Click;

				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(GetType(), "Pictures.RightArrow.png"));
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

				Size = new Size(302, groupBox.Bottom);
				Controls.Add(groupBox);
			}

			// Delegate event
			void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (TimeChanged != null)
					TimeChanged(this, e);
			}

			/// <summary>
			/// Restores the default index and label and enables both buttons without raising
			/// TimeChanged.
			/// </summary>
			public void Reset()
			{
				ButtonLeft.Enabled = true;
				ButtonRight.Enabled = true;
				Index = IndexDefault;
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

			// -------- Класс, описывающий данные события -----

			// Данные события TimeChanged
			public class TimeChangedEventArgs : EventArgs
			{
				public readonly int TimeIndex;
				public TimeChangedEventArgs(int timeIndex)
				{
					TimeIndex = timeIndex;
				}
			}
			// Обработчик события TimeChanged
			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

			// ----------- Слушатели событий -------------

			// Обработчик Click события ButtonLeft, ButtonRight
			void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					// Left lowers and Right raises the index. For example, from the default 3,
					// Right gives 4 ("20 ms"). TimeChanged fires on every click, even when
					// clamping leaves Index unchanged.
					switch (button.Name)
					{
						case "ButtonLeft": Index--; break;
						case "ButtonRight": Index++; break;
					}
					// Проверка установленных границ
					if (Index < 0)
						Index = 0;
					// Clamps Index to the range 0 to 5.
					if (Index > LabelValueStrings.Length - 1)
						Index = LabelValueStrings.Length - 1;
					// Индикация текущего значения параметра
					LabelValue.Text = LabelValueStrings[Index];
					// At index 0 Left is disabled; at index 5 Right is disabled.
					ButtonLeft.Enabled = (Index == 0 ? false : true);
					ButtonRight.Enabled = (Index == (LabelValueStrings.Length - 1) ? false : true);
					// Генерация события TimeChanged
					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}
		}

		// --------- Класс SynchroPanel: панель установи синхронизации –---------
		class SynchroPanel : Panel
		{
			/// <summary>
			/// Mirrors which radio button is checked and is sent out through EdgeChanged.
			/// </summary>
			bool IsFront; // По умолчанию срез переднего фронта
			// Элементы управления
			readonly RadioButton RbFront;
			readonly RadioButton RbBack;

			// Делегат события
			public event EdgeChangedEventHandler EdgeChanged;

			public SynchroPanel()
			{
				// The two combo boxes each hold a single fixed item with index 0 selected, and no
				// handlers are attached to them.
				GroupBox g = new GroupBox();
				ComboBox cb1 = new ComboBox();
				ComboBox cb2 = new ComboBox();
				// Инициализация полей
				IsFront = true;
				// Инициализация элементов управления
				RbFront = new RadioButton();
				RbBack = new RadioButton();
				ToolTip tt = new ToolTip();

				g.Text = AppStrings.SynchroPanelTitleText;
				g.Size = new Size(288, 60);
				g.Location = new Point(10, 0);
				g.Controls.Add(cb1);
				g.Controls.Add(cb2);
				// Both radio buttons share this group box, so WinForms auto-check keeps only one
				// of them checked at a time.
				g.Controls.Add(RbFront);
				g.Controls.Add(RbBack);

				cb1.Items.AddRange(new string[] { AppStrings.SynchroPanelCbSyncModeText[0] });
				cb1.DropDownStyle = ComboBoxStyle.DropDownList;
				cb1.SelectedIndex = 0;
				cb1.Size = new Size(114, 24);
				cb1.Location = new Point(12, 26);

				cb2.Items.AddRange(new string[] { "A" });
				cb2.DropDownStyle = ComboBoxStyle.DropDownList;
				cb2.SelectedIndex = 0;
				cb2.Size = new Size(60, 24);
				cb2.Location = new Point(cb1.Right + 5, 26);

				RbFront.Name = "RbFront";
				RbFront.Image = new Bitmap(GetType(), "Pictures.Front.png");
				RbFront.Appearance = Appearance.Button;
				// Checked is set before the CheckedChanged handler is attached below, so
				// construction raises no EdgeChanged.
				RbFront.Checked = true;
				RbFront.Size = new Size(36, 25);
				RbFront.Location = new Point(204, 26);
				RbFront.CheckedChanged += RbFrontBack_CheckedChanged;
				RbFront.MouseEnter += (object sender, EventArgs e) => { tt.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText); };
				RbFront.MouseLeave += (object sender, EventArgs e) => { tt.SetToolTip(RbFront, null); };

				RbBack.Name = "RbBack";
				RbBack.Image = new Bitmap(GetType(), "Pictures.Back.png");
				RbBack.Appearance = Appearance.Button;
				RbBack.Size = new Size(36, 25);
				RbBack.Location = new Point(RbFront.Right + 4, 26);
				RbBack.CheckedChanged += RbFrontBack_CheckedChanged;
				RbBack.MouseEnter += (object sender, EventArgs e) => { tt.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText); };
				RbBack.MouseLeave += (object sender, EventArgs e) => { tt.SetToolTip(RbBack, null); };

				Size = new Size(302, g.Bottom);
				Controls.Add(g);
			}

			// Delegate event
			void OnEdgeChanged(EdgeChangedEventArgs e)
			{
				if (EdgeChanged != null)
					EdgeChanged(this, e);
			}

			/// <summary>
			/// If RbBack was checked, checking RbFront here unchecks it through auto-check, and the
			/// handler then raises EdgeChanged with true.
			/// </summary>
			public void Reset()
			{
				IsFront = true;
				RbFront.Checked = true;
			}

			// -------- Класс, описывающий данные события -----

			// Данные события EdgeChanged
			public class EdgeChangedEventArgs : EventArgs
			{
				public readonly bool IsFront;
				public EdgeChangedEventArgs(bool isFront)
				{
					IsFront = isFront;
				}
			}
			// Обработчик события EdgeChanged
			public delegate void EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);

			// ----------- Слушатели событий -------------

			// Обработчик CheckedChanged события RbFront, RbBack
			void RbFrontBack_CheckedChanged(object sender, EventArgs e)
			{
				// Если состояние нажато, генерация события
				RadioButton radioButton = sender as RadioButton;
				// Switching buttons raises CheckedChanged on both of them; this filter lets only
				// the newly checked one raise EdgeChanged, so each switch raises one event.
				if (radioButton != null)
					if (radioButton.Checked)
					{
						switch (radioButton.Name)
						{
							case "RbFront": IsFront = true; break;
							case "RbBack": IsFront = false; break;
							// An unknown button name is treated as front.
							default: IsFront = true; break;
						}
						// Генерация события EdgeChanged
						OnEdgeChanged(new EdgeChangedEventArgs(IsFront));
					}
			}
		}
	}
}
