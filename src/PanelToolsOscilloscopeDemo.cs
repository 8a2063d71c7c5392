/*
 * Builds a toolbar that pairs a start/stop button and an undo/redo history panel with phase,
 * save-screen and help buttons. It re-raises their clicks as public events for the hosting form.
 * EventManager notifications drive the other direction: measurement start resets the history, data
 * advances it, and stop or failure puts the start/stop button back to its Start look. Device
 * changes enable or disable that button. While the panel has no parent, a flag silences shortcuts
 * and every notification except data.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IXVOTIX
{
	/// <summary>
	/// Panel that only reports intent: the start/stop button holds "Start" or "Stop" in Tag, and
	/// StartStopClick tells subscribers whether a start or a stop was asked for.
	/// </summary>
	public class PanelToolsOscilloscopeDemo: Panel
	{	// Locals

		#region Private data members

		/// <summary>
		/// True only between gaining and losing a parent, as set by the parent-changed handler;
		/// shortcut and notification handlers check it first.
		/// </summary>
		private bool	IsEventHandlersEnabled;

		#endregion
		// Components
		Button		ButtonStartStop;		// Кнопка запуск/стоп
		UndoRedoPanel	UndoRedoPanel;		// Панель вроде "недавние графики в OCA"
		Button		ButtonPhase;			// Кнопка выбора интервала фазы (720° и т.д.)
		Button		ButtonSaveScreen;		// Кнопка сохранение скриншота
		Button		ButtonHelp;			// Кнопка помощи

		// Bitmaps
		Bitmap	BmpStart, BmpStop;
		#region Constructors

		// Конструктор класса -----------------------------------------------------------------------
		public PanelToolsOscilloscopeDemo()
		{
			// Создаем дочерние компоненты панели инструментов
			ButtonStartStop	= new Button();
			UndoRedoPanel = new UndoRedoPanel();
			ButtonPhase		= new Button();
			ButtonSaveScreen	= new Button();
			ButtonHelp		= new Button();

			// Инициализируем их
            ToolTip toolTip = new ToolTip();
			// Bitmap(Type, string) loads an embedded resource named relative to this type's
			// namespace; the start and stop images stay in fields so handlers can swap them on one
			// button.
			BmpStart = new Bitmap(typeof(PanelToolsOscilloscopeDemo),"Pictures.Start.png");
			BmpStop = new Bitmap(typeof(PanelToolsOscilloscopeDemo),"Pictures.Stop.png");

			ButtonStartStop.Text				= AppStrings.PanelToolsButtonStartText;
			// Only "Start" and "Stop" belong in this Tag, because the click handler switches on it
			// and the stop and fail handlers reset it.
			ButtonStartStop.Tag				= "Start";
			ButtonStartStop.Image				= BmpStart;
			ButtonStartStop.ImageAlign			= ContentAlignment.MiddleLeft;
			// Disabled until the parent-changed or device-changed handler learns a device is
			// connected.
			ButtonStartStop.Enabled				= false;
			ButtonStartStop.Size			    = new Size(120, 36);
			
            ButtonStartStop.Location			= new Point(16,6);
			ButtonStartStop.Font				= new Font("Tahoma",12,FontStyle.Bold);
			ButtonStartStop.Click				+= new System.EventHandler(this.ButtonStartStop_Click);
			// All buttons share this single ToolTip, each setting its text on MouseEnter and
			// clearing it with null on MouseLeave.
			ButtonStartStop.MouseEnter			+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText);
            });

			ButtonStartStop.MouseLeave			+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonStartStop, null);
            });
			
            // Positions are derived from the previous control's left edge and width, so set sizes
            // first: start/stop occupies x 16 to 136 and the history panel begins at 144.
            UndoRedoPanel.Location				= new Point(ButtonStartStop.Left+ButtonStartStop.Width+8,6);

			UndoRedoPanel.UndoRedoClick			+= new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);

			ButtonPhase.ForeColor			= AppMainForm.ColorMain;
			ButtonPhase.Text					= "720°";
			ButtonPhase.TextAlign				= ContentAlignment.MiddleCenter;
			ButtonPhase.Font					= new Font("MS Sans Serif",8,FontStyle.Bold);
			ButtonPhase.Size					= new Size(36,36);
			// Depends on the history panel's current width, which this constructor never changes,
			// plus an 8 pixel gap.
			ButtonPhase.Location				= new Point(UndoRedoPanel.Location.X+UndoRedoPanel.Width+8,6);
			ButtonPhase.Click					+= new System.EventHandler(this.ButtonPhase_Click);
			ButtonPhase.MouseEnter				+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonPhase, AppStrings.PanelToolsButtonPhaseTtText);
            });

			ButtonPhase.MouseLeave			+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonPhase, null);
            });

			ButtonSaveScreen.Image				= new Bitmap(typeof(PanelToolsOscilloscopeDemo),"Pictures.SaveScreen.png");
			ButtonSaveScreen.Size				= new Size(36,36);
			// Right is Location.X plus Width, so save and help follow with 2 pixel gaps, 38 pixels
			// apart.
			ButtonSaveScreen.Location			= new Point(ButtonPhase.Right+2,6);
			ButtonSaveScreen.Click				+= new System.EventHandler(this.ButtonSaveScreen_Click);
			ButtonSaveScreen.MouseEnter			+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText);
            });

            ButtonSaveScreen.MouseLeave			+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonSaveScreen, null);
            });

			ButtonHelp.Image					= new Bitmap(typeof(PanelToolsOscilloscopeDemo),"Pictures.Help.png");
			ButtonHelp.Size					= new Size(36,36);
			ButtonHelp.Location				= new Point(ButtonSaveScreen.Location.X+ButtonSaveScreen.Width+2,6);
			ButtonHelp.Click					+= new System.EventHandler(this.ButtonHelp_Click);
			ButtonHelp.MouseEnter				+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText);
            });

			ButtonHelp.MouseLeave				+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonHelp, null);
            });

			// Инициализируем свои свойства
			Dock				= DockStyle.Fill;
			BorderStyle			= BorderStyle.FixedSingle;
			DoubleBuffered		= true;
			Left				= 4;
			
			// Добавляем "подписку" на события
			ParentChanged					+= new EventHandler(PanelToolsOscilloscope_ParentChanged);
			// Nothing in this class unsubscribes these handlers, which is why each checks
			// IsEventHandlersEnabled before acting on a detached panel.
			EventManager.MainFormKeyCommand		+= new KeyEventHandler(EventManager_MainFormKeyCommand);
			EventManager.SignalManagerMeasurementStart	+= new EventHandler(EventManager_SignalManagerMeasurementStart);
			EventManager.SignalManagerMeasurementStop	+= new EventHandler(EventManager_SignalManagerMeasurementStop);
			EventManager.SignalManagerMeasurementFail	+= new EventHandler(EventManager_SignalManagerMeasurementFail);
			EventManager.SignalManagerMeasurementData		+= new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
			EventManager.SignalManagerDeviceChanged	+= new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
			
            // Добавляем дочернее поведение
			Controls.Add(ButtonStartStop);
			Controls.Add(UndoRedoPanel);
			Controls.Add(ButtonPhase);
			Controls.Add(ButtonSaveScreen);
			Controls.Add(ButtonHelp);
		}

		#endregion
		#region Public Events
		public event StartStopClickEventHandler	StartStopClick;
		public event UndoRedoClickEventHandler	UndoRedoClick;
		public event EventHandler				PhaseClick;
		public event EventHandler				SaveScreenClick;
		public event EventHandler				HelpClick;
		#endregion

		#region Event Raisers

		// Metod OnStartStopClick ------------------------------------------------------------------
		private void OnStartStopClick(StartStopClickEventArgs e)
		{
			// Raised only when a subscriber exists; true means start requested, false means stop
			// requested.
			if (StartStopClick != null)
				StartStopClick.Invoke(this,e);
		}

		// Metode OnUndoRedoClick ------------------------------------------------------------------
		private void OnUndoRedoClick(UndoRedoClickEventArgs e)
		{
			if (UndoRedoClick != null)
				UndoRedoClick.Invoke(this,e);
		}

		// Metode OnPhaseClick ------------------------------------------------------------------
		private void OnPhaseClick()
		{
			// Phase and save-screen events use their button as sender, while start/stop, undo/redo
			// and help use this panel.
			if (PhaseClick != null)
				PhaseClick.Invoke(ButtonPhase,new System.EventArgs());
		}

		// Metode OnSaveScreenClick ------------------------------------------------------------------
		private void OnSaveScreenClick()
		{
			if (SaveScreenClick != null)
				SaveScreenClick.Invoke(ButtonSaveScreen,new System.EventArgs());
		}

		// Metode OnHelpClick ------------------------------------------------------------------
		private void OnHelpClick()
		{
			if (HelpClick != null)
				HelpClick.Invoke(this,new System.EventArgs());
		}

		#endregion
		#region Private Methods

		// Metode ButtonStartStop_Click ------------------------------------------------------------------
		private void ButtonStartStop_Click(object sender,EventArgs e)
		{
			// PerformClick from the Space shortcut also lands here, with the button as sender.
			if (sender is Button)
			{
				Button b = sender as Button;
				bool start;
				// Any tag other than "Stop", null included, asks for a start and immediately swaps
				// to the Stop text, tag and image. "Stop" asks for a stop without changing the
				// button, which reverts only on a stop or fail notification. For example, with Tag
				// "Start" a click raises true and sets "Stop"; a second click raises false and
				// leaves "Stop".
				switch ((string)b.Tag)
				{
					case "Start":
						start = true;
						ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
						ButtonStartStop.Tag = "Stop";
						ButtonStartStop.Image = BmpStop;
						break;
					case "Stop":
						start = false;
						break;
					default:
						start = true;
						ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
						ButtonStartStop.Tag = "Stop";
						ButtonStartStop.Image = BmpStop;
						break;
				}
				OnStartStopClick(new StartStopClickEventArgs(start));
			}
		}

		// Metode UndoRedoPanel_UndoRedoClick ------------------------------------------------------------------
		private void UndoRedoPanel_UndoRedoClick(object sender,UndoRedoPanel.UndoRedoClickEventArgs e)
		{
			// Converts the history panel's nested args into this panel's UndoRedoClickEventArgs
			// with the same Index.
			OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
		}

		// Metode ButtonPhase_Click ------------------------------------------------------------------
		private void ButtonPhase_Click(object sender,EventArgs e)
		{
			OnPhaseClick();
		}

		// Metode ButtonSaveScreen_Click ------------------------------------------------------------------
		private void ButtonSaveScreen_Click(object sender,EventArgs e)
		{
			OnSaveScreenClick();
		}

		// Metode ButtonHelp_Click ------------------------------------------------------------------
		private void ButtonHelp_Click(object sender,EventArgs e)
		{
			OnHelpClick();
		}

		// Metode PanelToolsOscilloscope_ParentChanged ------------------------------------------------------------------
		private void PanelToolsOscilloscope_ParentChanged(object sender,EventArgs e)
		{			
			// Если мы добавляемся
			if (Parent != null)
			{							
				// Разрешаем реакцию на события
				IsEventHandlersEnabled		= true;

				// Сбрасываем механизм Redo-Undo
				UndoRedoPanel.Reset();

				// Разрешаем кнопки запуска-остановки
				ButtonStartStop.Enabled	= AppMainForm.IsDeviceConnected;
			}
			// Иначе
			else
			{
				// Запрещаем реакцию на события
				IsEventHandlersEnabled = false;
			}
		}

		// Метод EventManager_MainFormKeyCommand --------------------------------------------------------------------
		private void EventManager_MainFormKeyCommand(object sender,KeyEventArgs e)
		{
			// KeyData carries modifiers, so only unmodified keys match; Space and F2 reuse the
			// buttons' click paths through PerformClick.
			if (!IsEventHandlersEnabled) return;
			if (e.KeyData == Keys.Space)
				ButtonStartStop.PerformClick();

			if (e.KeyData == Keys.F2)
				ButtonPhase.PerformClick();

			// PageDown and PageUp trigger the history panel's undo and redo buttons, while Home
			// and End move to its first and last entries.
			if (e.KeyData == Keys.PageDown)
				UndoRedoPanel.ButtonUndoPerformClick();

			if (e.KeyData == Keys.PageUp)
				UndoRedoPanel.ButtonRedoPerformClick();

			if (e.KeyData == Keys.Home)
				UndoRedoPanel.GoToFirst();

			if (e.KeyData == Keys.End)
				UndoRedoPanel.GoToLast();
		}

		// Метод EventManager_SignalManagerMeasurementStart --------------------------------------------------------------------
		void EventManager_SignalManagerMeasurementStart(object sender,EventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			// Clears the history panel at measurement start, before data notifications begin
			// advancing it.
			UndoRedoPanel.Reset();
		}

		// Метод EventManager_SignalManagerMeasurementStop --------------------------------------------------------------------
		void EventManager_SignalManagerMeasurementStop(object sender,EventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			// Puts the button back to Start and marks the history panel stopped; the fail handler
			// does not call SetStop.
			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
			UndoRedoPanel.SetStop();
		}

		// Метод EventManager_SignalManagerMeasurementFail --------------------------------------------------------------------
		void EventManager_SignalManagerMeasurementFail(object sender,EventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			// A failure restores only the button, leaving the history panel unchanged.
			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
		}

		// Метод EventManager_SignalManagerMeasurementData --------------------------------------------------------------------
		void EventManager_SignalManagerMeasurementData(object sender,MeasurementDataEventArgs e)
		{
			// No IsEventHandlersEnabled check here, so each data notification advances the history
			// index even when the panel is detached.
			UndoRedoPanel.IncreaseIndex();
		}
		// Метод EventManager_SignalManagerDeviceChanged --------------------------------------------------------------------
		private void EventManager_SignalManagerDeviceChanged(object sender,DeviceChangedEventArgs e)
		{
			if (!IsEventHandlersEnabled) return;
			// Only an IsConnected of exactly true enables the button; Tag and image stay as they
			// are.
			ButtonStartStop.Enabled = (e.IsConnected==true);
		}
	#endregion
}
}
