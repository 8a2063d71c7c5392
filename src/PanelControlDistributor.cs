using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace IXVOTIX
{
	/// <summary>
	/// Класс (панель), для отображения элементов управления прибором в распределенном режиме.
	/// </summary>
	public class PanelControlDistributor : Panel
	{
		/// <summary>
		/// Stays false until the panel gets a parent, so key commands from the main form are
		/// ignored while the panel is detached. ParentChanged turns it on and off.
		/// </summary>
		bool IsEventHandlersEnabled = false;												// Признак того, что обработчики событий (на момент событий панели) разрешены
		bool IsFront = true;																// Признак синхронизации по переднему фронту, если false, то по заднему фронту
		/// <summary>
		/// Must equal the starting index of RangePan (Range20000 = 2). ParentChanged announces this
		/// value before the user has made any change, so the two must agree.
		/// </summary>
		int RangeIndex = 2;																	// Текущий индекс верхних предельных значений амплитуд
		/// <summary>
		/// Must equal the starting index of TimePan (3, shown as "10 ms"). It is announced on
		/// attach before any user change.
		/// </summary>
		int TimeIndex = 3;																	// Текущий индекс длительности
		Label TitleLabel;																	// Метка для вывода заголовка
		ChannelPanel ChannelPanelA;															// Панель для вывода надписей связанных с каналом A
		Bitmap BmpNoninv, BmpInv;															// Для вывода на панели инверсии линии
		RangePanel RangePan;																// Панель для вывода надписей связанных с пределами
		TimePanel TimePan;																	// Панель для вывода надписей связанных со временем
		SynchroPanel SynchroPan;															// Панель для вывода надписей связанных с синхронизацией

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public PanelControlDistributor()
		{
			TitleLabel = new Label();
			TitleLabel.Text = AppStrings.PanelControlDistributorTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new System.Drawing.Font("MS Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);

			ChannelPanelA = new ChannelPanel(0);
			// Each child is placed below the Bottom of the one before it, so changing the height
			// of one shifts all the panels below it.
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);

			RangePan = new RangePanel();
			RangePan.Location = new Point(4, ChannelPanelA.Bottom + 8);
			RangePan.RangeChanged += new RangePanel.RangeChangedEventHandler(RangePan_RangeChanged);

			TimePan = new TimePanel();
			TimePan.Location = new Point(4, RangePan.Bottom + 10);
			TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);

			SynchroPan = new SynchroPanel();
			SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
			SynchroPan.EdgeChanged += new SynchroPanel.EdgeChangedEventHandler(SynchroPan_EdgeChanged);

			// The panel fills its parent. OnPaint uses ClientSize, so the strip stretches with the
			// panel.
			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;

			// The inner bitmap is loaded from the embedded resource. The outer one rescales it to
			// 22 by 10 pixels.
			BmpNoninv = new Bitmap(new Bitmap(typeof(PanelControlDistributor), "Pictures.Noninv.png"), new Size(22, 10));
			BmpInv = new Bitmap(new Bitmap(typeof(PanelControlDistributor), "Pictures.Inv.png"), new Size(22, 10));

			ToolTip tt = new ToolTip();

			ParentChanged += new EventHandler(PanelControlDistributor_ParentChanged);
			// These are subscriptions to static EventManager events. The manager keeps a reference
			// to this panel for as long as they stay subscribed, and they are never removed here.
			EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
			EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

			Controls.Add(TitleLabel);
			Controls.Add(ChannelPanelA);
			Controls.Add(RangePan);
			Controls.Add(TimePan);
			Controls.Add(SynchroPan);
		}

		/// <summary>
		/// Событие, возникающее при изменении состояния инверсии линии.
		/// </summary>
		public event InvertChangedEventHandler InvertChanged;

		/// <summary>
		/// Событие, возникающее при изменении режима сигнала.
		/// </summary>
		public event SignalChangedEventHandler SignalChanged;

		/// <summary>
		/// Событие, возникающее при изменении времени развертки.
		/// </summary>
		public event TimeChangedEventHandler TimeChanged;

		/// <summary>
		/// Событие, возникающее при изменении режима синхронизации.
		/// </summary>
		public event SynchroChangedEventHandler SynchroChanged;

		//*****************************************************************************************
		// Рисование панели
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;

			// The gradient runs horizontally from x=4 to the right edge minus 4, going from dark
			// on the left to the control colour on the right.
			LinearGradientBrush bGrad = new LinearGradientBrush(new Point(4, 0), new Point(ClientSize.Width - 4, 0),
				SystemColors.ControlDarkDark, SystemColors.Control);

			// This draws a 3-pixel strip at y=24, directly under TitleLabel (top 2 + height 22).
			// The width ClientSize.Width - 9 keeps it inside the border.
			g.FillRectangle(bGrad, 4, 24, ClientSize.Width - 9, 3);
		}

		// Запускает событие, что инверсия отображения канала(ов) была изменена
		void OnInvertChanged(InvertChangedEventArgs e)
		{
			// The null check skips raising the event when no handler is subscribed.
			if (InvertChanged != null)
				InvertChanged(this, e);
		}

		// Запускает событие, что сигнал для отображения канала(ов) был изменен
		void OnSignalChanged(SignalChangedEventArgs e)
		{
			if (SignalChanged != null)
				SignalChanged(this, e);
		}

		// Запускает событие, что время развертки было изменено
		void OnTimeChanged(TimeChangedEventArgs e)
		{
			if (TimeChanged != null)
				TimeChanged(this, e);
		}

		// Запускает событие, что режим синхронизации был изменен
		void OnSynchroChanged(SynchroChangedEventArgs e)
		{
			if (SynchroChanged != null)
				SynchroChanged(this, e);
		}

		//*****************************************************************************************
		// При изменении инверсии отображения канала

		void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
		{
			// Запуск события инверсии и передача информации о состояниях инверсии сигналов
			OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted));
		}

		//*****************************************************************************************
		// При изменении диапазона сигналов

		void RangePan_RangeChanged(object sender, RangePanel.RangeChangedEventArgs e)
		{
			// The index is stored so that a later ParentChanged can announce the user's latest
			// choice.
			RangeIndex = e.RangeIndex;

			// Запуск события изменения режима сигнала и передача информации о режимах сигналов
			OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex, e.RangeIndex, e.RangeIndex, e.RangeIndex,
				SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
		}

		//*****************************************************************************************
		// При изменении развертки по времени

		void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			// The index is stored for the announcement made on attach.
			TimeIndex = e.TimeIndex;

			// Запуск события изменения времени и передача информации о времени
			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}

		//*****************************************************************************************
		// При изменении вида фронта синхронизации

		void SynchroPan_EdgeChanged(object sender, SynchroPanel.EdgeChangedEventArgs e)
		{
			// The edge is stored for the announcement made on attach.
			IsFront = e.IsFront;

			// Запуск события изменения режима синхронизации и передача информации о режиме синхронизации
			OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, e.IsFront, e.IsFront,
				e.IsFront, e.IsFront, 0, 0));
		}

		//*****************************************************************************************
		// При отображении панели

		void PanelControlDistributor_ParentChanged(object sender, EventArgs e)
		{
			// Если панель отображается
			if (Parent != null)
			{
				// Разрешить обработчики событий (на момент событий панели), запуск событий
				// изменения режимов и передача информации о текущих режимах
				IsEventHandlersEnabled = true;

				// Announces every current setting each time the panel is attached, so listeners
				// get the full state without waiting for user input. Each listener gets invert
				// first, then signal, time and synchro.
				OnInvertChanged(new InvertChangedEventArgs(ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted, ChannelPanelA.IsInverted));
				// RangeIndex is the last value stored from RangePan, not a fresh default. After a
				// detach and reattach, listeners get the latest user choice.
				OnSignalChanged(new SignalChangedEventArgs(RangeIndex, RangeIndex, RangeIndex, RangeIndex,
					SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
				// Mode Auto, channel A and the trailing zeros are fixed, because the synchro panel
				// only lets the user choose the edge.
				OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, IsFront, IsFront, IsFront, IsFront, 0, 0));
			}
			// Если панель не отображается
			else
			{
				// Запретить обработчики событий (на момент событий панели)
				IsEventHandlersEnabled = false;
			}
		}

		//*****************************************************************************************
		// При нажатии пользователем клавиш на главной форме

		void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			// При запрете обработчиков событий, на выход
			if (!IsEventHandlersEnabled)
				return;

			// KeyData holds the key together with its modifiers. Because the match is exact,
			// Shift+Up and similar combinations do nothing here.
			if (e.KeyData == Keys.Up)
				RangePan.ButtonUpPerformClick();

			if (e.KeyData == Keys.Down)
				RangePan.ButtonDownPerformClick();

			if (e.KeyData == Keys.Left)
				TimePan.ButtonLeftPerformClick();

			if (e.KeyData == Keys.Right)
				TimePan.ButtonRightPerformClick();
		}

		//*****************************************************************************************
		// При изменении параметров комплекта объекта главной формы

		void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			// Обновить графические элементы этой панели
			ChannelPanelA.Refresh();
		}

		//*****************************************************************************************
		// Класс (панель), для отображения элементов, для управления каналом
		class ChannelPanel : Panel
		{
			// Вложенный класс данных для события, возникающего при изменении состояния инверсии линии.
			public class InvertChangedEventArgs : EventArgs
			{
				public readonly bool IsInverted;												// Признак инверсии линии, если true, то инверсия вкл.

				public InvertChangedEventArgs(bool isInverted)
				{
					IsInverted = isInverted;
				}
			}

			// Определяет тип метода, вызванного событием, возникающем при изменении состояния инверсии линии.
			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);


			bool isInverted = false;														// Поле параметра
			public bool IsInverted															// Свойство
			{
				get { return isInverted; }
				set { isInverted = value; }
			}

			int ChannelIndex;																// Индекс канала
			GraphicsPath BoundPath;															// Ссылка на путь - рамку
			GraphicsPath BoundActivePath = new GraphicsPath();								// Рамка активная
			GraphicsPath BoundInactivePath = new GraphicsPath();							// Рамка пассивная
			string Title;																	// Заголовок
			PointF TitleLocation;															// Положение заголовка
			Label SignalLabel;																// Поясняющая метка для кнопки инверсии канала
			Button ButtonInvert;															// Кнопка инверсии канала
			Bitmap BmpNoninv, BmpInv;														// Для вывода на кнопке инверсии линии

			/// <summary>
			/// Конструктор класса.
			/// </summary>
			/// <param name="index">Индекс канала.</param>
			public ChannelPanel(int index)
			{
				ToolTip toolTip = new ToolTip();

				ChannelIndex = index;

				// Any index outside 0..3 falls back to the title "A", matching the colour fallback
				// in OnPaint.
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

				// This builds an open frame. It starts at (10,32), runs down the left side, along
				// the bottom, up the right side and back along the top to x=30. That leaves the
				// top-left corner open for the channel letter drawn at TitleLocation.
				BoundActivePath.AddLine(10, 32, 10, 55);
				// The arcs have radius 5. A sweep of -90 degrees draws each corner
				// counter-clockwise, so the path joins straight lines end to end.
				BoundActivePath.AddArc(new Rectangle(10, 50, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 60, 293, 60);
				BoundActivePath.AddArc(new Rectangle(288, 50, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 55, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);

				// По умолчанию
				BoundPath = BoundActivePath;

				// The inactive frame is only the top edge from x=30 to x=298.
				BoundInactivePath.AddLine(30, 16, 298, 16);

				// 302 by 64 leaves room for the frame, which reaches x=298 and y=60 with a 3-pixel
				// pen.
				Size = new Size(302, 64);
				TitleLocation = new PointF(0, 0);
				DoubleBuffered = true;

				SignalLabel = new Label();
				SignalLabel.Text = AppStrings.PanelControlIgnitionSignalLabelText;
				SignalLabel.TextAlign = ContentAlignment.MiddleRight;
				SignalLabel.AutoSize = false;
				SignalLabel.Size = new Size(212, 21);
				SignalLabel.Location = new Point(34, 30);

				ButtonInvert = new Button();
				ButtonInvert.Image = BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 28);
				ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
				// The tooltip text is attached on mouse enter and cleared on leave.
				ButtonInvert.MouseEnter += (sender, e) => { toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText); };
				ButtonInvert.MouseLeave += (sender, e) => { toolTip.SetToolTip(ButtonInvert, null); };

				BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));

				Controls.Add(SignalLabel);
				Controls.Add(ButtonInvert);
			}

			/// <summary>
			/// Событие, возникающее при изменении состояния инверсии линии.
			/// </summary>
			public event InvertChangedEventHandler InvertChanged;

			/// <summary>
			/// Возвращает установки по умолчанию.
			/// </summary>
			public void Reset()
			{
				// Сбросить инверсию в исходное состояние
				IsInverted = false;
				// Resetting the image keeps the button consistent with IsInverted being false.
				ButtonInvert.Image = BmpNoninv;

				// Изменить положение заголовка
				TitleLocation = new PointF(0, 0);
			}

			//*********************************************************************************
			// Рисование панели

			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;

				Color colorChannel;

				// Определить цвет в зависимости от индекса канала
				switch (ChannelIndex)
				{
					case 0:
						colorChannel = AppMainForm.ColorA;
						break;
					case 1:
						colorChannel = AppMainForm.ColorB;
						break;
					case 2:
						colorChannel = AppMainForm.ColorC;
						break;
					case 3:
						colorChannel = AppMainForm.ColorD;
						break;
					default:
						colorChannel = AppMainForm.ColorA;
						break;
				}

				g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(colorChannel), TitleLocation);

				// Нарисовать рамку активную или пассивную
				g.DrawPath(new Pen(colorChannel, 3), BoundPath);
			}

			// Запускает событие изменения состояния инверсии
			void OnInvertChanged(InvertChangedEventArgs e)
			{
				if (InvertChanged != null)
					InvertChanged(this, e);
			}

			// При нажатии кнопки инверсии
			void ButtonInvert_Click(object sender, EventArgs e)
			{
				// The image is set on the button that raised the click.
				Button button = sender as Button;

				if (button != null)
				{
					IsInverted = !IsInverted;
					// The image follows the state, so the button always shows the current
					// inversion.
					button.Image = IsInverted ? BmpInv : BmpNoninv;

					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}
			}
		}

		//*****************************************************************************************
		// Класс (панель), для отображения элементов, для управления пределами (диапазоном) сигналов
		class RangePanel : Panel
		{
			// Вложенный класс данных для события, изменения диапазона сигналов
			public class RangeChangedEventArgs : EventArgs
			{
				public readonly int RangeIndex;

				public RangeChangedEventArgs(int rangeIndex)
				{
					RangeIndex = rangeIndex;
				}
			}

			// Определяет тип метода, вызванный событием, изменения диапазона сигналов
			public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);

			//**********************************************************************************
			// Перечисление Index
			const int Range100000 = 0;														// 100000 В
			const int Range50000 = 1;														// 50000 В
			const int Range20000 = 2;														// 20000 В
			const int Range10000 = 3;														// 10000 В
			const int Range5000 = 4;														// 5000 В

			/// <summary>
			/// The default is ±20 kV. Reset and the parent's RangeIndex rely on the same index 2.
			/// </summary>
			int Index = Range20000;															// Текущий индекс верхних предельных значений амплитуд
			Button ButtonDown, ButtonUp;													// Нулевой, и последний кнопки
			Label LabelValue;																// Для отображения текущего значения
			string[] LabelValueStrings = {"±100 kV", "±50 kV", "±20 kV", "±10 kV", "±5 kV"}; // Массив значений индексов

			/// <summary>
			/// Конструктор класса.
			/// </summary>
			public RangePanel()
			{
				GroupBox GrBoxRange = new GroupBox();
				GrBoxRange.Text = AppStrings.RangePanelTitleText;
				GrBoxRange.Size = new Size(288, 60);
				GrBoxRange.Location = new Point(10, 0);

				ButtonDown = new Button();
				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(80, 25);
				ButtonDown.Location = new Point(12, 26);
				ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

				ButtonUp = new Button();
				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.UpArrow.png"));
				ButtonUp.Size = new Size(80, 25);
				ButtonUp.Location = new Point(200, 26);
				ButtonUp.Click += new EventHandler(ButtonUpDown_Click);

				LabelValue = new Label();
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(92, 23);
				LabelValue.Location = new Point(100, 27);

				// The panel height equals the group box bottom (0 + 60), so the next panel in the
				// parent stacks directly below it.
				Size = new Size(302, GrBoxRange.Bottom);

				GrBoxRange.Controls.Add(ButtonDown);
				GrBoxRange.Controls.Add(ButtonUp);
				GrBoxRange.Controls.Add(LabelValue);

				Controls.Add(GrBoxRange);
			}

			/// <summary>
			/// Событие, возникающее при изменении диапазона сигналов.
			/// </summary>
			public event RangeChangedEventHandler RangeChanged;

			/// <summary>
			/// Возвращает установки по умолчанию.
			/// </summary>
			public void Reset()
			{
				// Разрешение доступа и сброс в исходное состояние
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = true;
				// Restoring index 2 must agree with the parent's RangeIndex default.
				Index = Range20000;

				// Изменение значения
				LabelValue.Text = LabelValueStrings[Index];
			}

			/// <summary>
			/// Кнопка вниз на клавиатуре.
			/// </summary>
			public void ButtonDownPerformClick()
			{
				ButtonDown.PerformClick();
			}

			/// <summary>
			/// Кнопка вверх на клавиатуре.
			/// </summary>
			public void ButtonUpPerformClick()
			{
				ButtonUp.PerformClick();
			}

			// Запускает событие, что диапазона сигналов изменен
			void OnRangeChanged(RangeChangedEventArgs e)
			{
				if (RangeChanged != null)
					RangeChanged(this, e);
			}

			// При нажатии кнопок Up Down
			void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;

				// Если кнопка нажата
				if (button != null)
				{
					switch (button.Name)
					{
						case "ButtonDown":
							// Down moves to a higher index, which is a smaller voltage (for
							// example ±20 kV to ±10 kV). Up moves toward ±100 kV at index 0.
							Index++;
							break;
						case "ButtonUp":
							Index--;
							break;
					}

					// Если индекс меньше нижней границы
					if (Index < 0)
						Index = Range100000;

					// Если индекс больше верхней границы
					if (Index > LabelValueStrings.Length - 1)
						Index = Range5000;

					// Вывод информации
					LabelValue.Text = LabelValueStrings[Index];

					// Изменить возможность доступа, для кнопки вниз в случае если посл. элемент, и для кнопки вверх в случае если первый элемент
					ButtonDown.Enabled = Index == LabelValueStrings.Length - 1 ? false : true;
					// The end buttons are disabled at the limits. The event below still fires on
					// every accepted click, even when the clamp left the index unchanged.
					ButtonUp.Enabled = Index == 0 ? false : true;

					// The raised index is already clamped, so listeners only ever receive 0..4.
					OnRangeChanged(new RangeChangedEventArgs(Index));
				}
			}
		}

		//**************************************************************************
		// Класс (панель), для отображения элементов, для управления временем
		class TimePanel : Panel
		{
			// Вложенный класс данных для события, изменения времени развертки
			public class TimeChangedEventArgs : EventArgs
			{
				public readonly int TimeIndex;

				public TimeChangedEventArgs(int timeIndex)
				{
					TimeIndex = timeIndex;
				}
			}

			// Определяет тип метода, вызванный событием, изменения времени разверки
			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

			int Index = 3;																	// Текущий индекс длительности 10 милисекунд
			Button ButtonLeft, ButtonRight;													// Нулевой, и последний кнопки
			Label LabelValue;																// Для отображения текущего значения
			string[] LabelValueStrings = { "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms" }; // Массив значений индексов

			/// <summary>
			/// Конструктор класса.
			/// </summary>
			public TimePanel()
			{
				GroupBox GrBoxTime = new GroupBox();
				GrBoxTime.Text = AppStrings.TimePanelTitleText;
				GrBoxTime.Size = new Size(288, 60);
				GrBoxTime.Location = new Point(10, 0);

				ButtonLeft = new Button();
				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);

				ButtonRight = new Button();
				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200, 26);
				ButtonRight.Click += new EventHandler(ButtonLeftRight_Click);

				LabelValue = new Label();
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(92, 23);
				LabelValue.Location = new Point(100, 27);

				Size = new Size(302, GrBoxTime.Bottom);

				GrBoxTime.Controls.Add(ButtonLeft);
				GrBoxTime.Controls.Add(ButtonRight);
				GrBoxTime.Controls.Add(LabelValue);

				Controls.Add(GrBoxTime);
			}

			/// <summary>
			/// Событие, возникающее при изменении времени развертки.
			/// </summary>
			public event TimeChangedEventHandler TimeChanged;

			/// <summary>
			/// Возвращает установки по умолчанию.
			/// </summary>
			public void Reset()
			{
				// Разрешение доступа и сброс в исходное состояние
				ButtonLeft.Enabled = true;
				ButtonRight.Enabled = true;
				// Restoring index 3 ("10 ms") must agree with the parent's TimeIndex default.
				Index = 3;

				// Изменение значения
				LabelValue.Text = LabelValueStrings[Index];
			}

			/// <summary>
			/// Кнопка влево на клавиатуре.
			/// </summary>
			public void ButtonLeftPerformClick()
			{
				ButtonLeft.PerformClick();
			}

			/// <summary>
			/// Кнопка вправо на клавиатуре.
			/// </summary>
			public void ButtonRightPerformClick()
			{
				ButtonRight.PerformClick();
			}

			// Запускает событие, что время развертки изменено
			void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (TimeChanged != null)
					TimeChanged(this, e);
			}

			// При нажатии кнопок Left Right
			void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;

				// Если кнопка нажата
				if (button != null)
				{
					switch (button.Name)
					{
						case "ButtonLeft":
							// Left moves to a shorter time base and Right to a longer one. The
							// index is clamped to 0..5 to match the six entries in
							// LabelValueStrings.
							Index--;
							break;
						case "ButtonRight":
							Index++;
							break;
					}

					// Если индекс меньше нижней границы
					if (Index < 0)
						Index = 0;

					// Если индекс больше верхней границы
					if (Index > LabelValueStrings.Length - 1)
						Index = LabelValueStrings.Length - 1;

					// Вывод информации
					LabelValue.Text = LabelValueStrings[Index];

					// Изменить возможность доступа, для кнопки влево в случае если первый элемент, и для кнопки вправо в случае если посл. элемент
					ButtonLeft.Enabled = Index == 0 ? false : true;
					ButtonRight.Enabled = Index == LabelValueStrings.Length - 1 ? false : true;

					// This fires on every accepted click, with an index already clamped to 0..5.
					OnTimeChanged(new TimeChangedEventArgs(Index));
				}
			}
		}

		//*****************************************************************************************
		// Класс (панель), для отображения элементов, для управления синхронизацией
		class SynchroPanel : Panel
		{
			// Вложенный класс данных для события, изменения фронта синхронизации
			public class EdgeChangedEventArgs : EventArgs
			{
				public readonly bool IsFront;

				public EdgeChangedEventArgs(bool isFront)
				{
					IsFront = isFront;
				}
			}

			// Определяет тип метода, вызванный событием, изменения фронта синхронизации
			public delegate void EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);

			bool IsFront = true;															// Признак фронта синхронизации, по умолчанию по переднему фронту, если false, то по заднему фронту
			ComboBox CbSynchroMode, CbSynchroChannel;										// Для выбора режима и канала с источником синхронизации
			RadioButton RbFront, RbBack;													// Для выбора фронта

			/// <summary>
			/// Конструктор класса.
			/// </summary>
			public SynchroPanel()
			{
				GroupBox GrBoxSyncType = new GroupBox();
				GrBoxSyncType.Text = AppStrings.SynchroPanelTitleText;
				GrBoxSyncType.Size = new Size(288, 60);
				GrBoxSyncType.Location = new Point(10, 0);

				CbSynchroMode = new ComboBox();
				CbSynchroMode.Items.AddRange(new string[] { AppStrings.SynchroPanelCbSyncModeText[0] });
				CbSynchroMode.DropDownStyle = ComboBoxStyle.DropDownList;
				// The list holds a single item, so index 0 is the only valid selection.
				CbSynchroMode.SelectedIndex = 0;
				CbSynchroMode.Size = new Size(114, 24);
				CbSynchroMode.Location = new Point(12, 26);

				CbSynchroChannel = new ComboBox();
				CbSynchroChannel.Items.AddRange(new string[] { "A" });
				CbSynchroChannel.DropDownStyle = ComboBoxStyle.DropDownList;
				// Channel A is the only source on offer, which matches the SynchroChannel.A sent
				// with every edge change.
				CbSynchroChannel.SelectedIndex = 0;
				CbSynchroChannel.Size = new Size(60, 24);
				CbSynchroChannel.Location = new Point(CbSynchroMode.Right + 5, 26);

				ToolTip tt = new ToolTip();

				RbFront = new RadioButton();
				RbFront.Name = "RbFront";
				RbFront.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFront.Appearance = Appearance.Button;
				// Checked is set before CheckedChanged is subscribed, so building the panel raises
				// no edge event.
				RbFront.Checked = true;
				RbFront.Size = new Size(36, 25);
				RbFront.Location = new Point(204, 26);
				// Both radio buttons sit in the same group box, so checking one unchecks the other
				// automatically.
				RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
				RbFront.MouseEnter += (sender, e) => { tt.SetToolTip(RbFront, AppStrings.SynchroPanelFrontTtText); };
				RbFront.MouseLeave += (sender, e) => { tt.SetToolTip(RbFront, null); };

				RbBack = new RadioButton();
				RbBack.Name = "RbBack";
				RbBack.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBack.Appearance = Appearance.Button;
				RbBack.Size = new Size(36, 25);
				RbBack.Location = new Point(RbFront.Right + 4, 26);
				RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
				RbBack.MouseEnter += (sender, e) => { tt.SetToolTip(RbBack, AppStrings.SynchroPanelBackTtText); };
				RbBack.MouseLeave += (sender, e) => { tt.SetToolTip(RbBack, null); };

				Size = new Size(302, GrBoxSyncType.Bottom);

				GrBoxSyncType.Controls.Add(CbSynchroMode);
				GrBoxSyncType.Controls.Add(CbSynchroChannel);
				GrBoxSyncType.Controls.Add(RbFront);
				GrBoxSyncType.Controls.Add(RbBack);

				Controls.Add(GrBoxSyncType);
			}

			/// <summary>
			/// Событие, возникающее при изменении фронта синхронизации.
			/// </summary>
			public event EdgeChangedEventHandler EdgeChanged;

			/// <summary>
			/// Возвращает установки по умолчанию.
			/// </summary>
			public void Reset()
			{
				// Сброс в исходное состояние
				IsFront = true;
				// Setting Checked raises CheckedChanged, so a reset can announce the front edge if
				// it was not already selected.
				RbFront.Checked = true;
			}

			// Запускает событие, что фронт синхронизации изменен
			void OnEdgeChanged(EdgeChangedEventArgs e)
			{
				if (EdgeChanged != null)
					EdgeChanged(this, e);
			}

			// При изменении фронта синхронизации
			void RbFrontBack_CheckedChanged(object sender, EventArgs e)
			{
				RadioButton radioButton = sender as RadioButton;

				// CheckedChanged fires on both radio buttons when the selection moves: once on the
				// one being unchecked and once on the one being checked. Filtering on Checked
				// makes each switch raise exactly one EdgeChanged.
				if (radioButton != null && radioButton.Checked)
				{
					switch (radioButton.Name)
					{
						case "RbFront":
							IsFront = true;
							break;
						case "RbBack":
							IsFront = false;
							break;
						default:
							IsFront = true;
							break;
					}

					// The event carries the edge chosen by name. Any unknown name counts as the
					// front edge.
					OnEdgeChanged(new EdgeChangedEventArgs(IsFront));
				}
			}
		}
	}
}
