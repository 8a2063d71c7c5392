/*
 * Builds a toolbar holding a start/stop button, an undo/redo history panel, and phase, save-screen
 * and help buttons. It turns their clicks into its own public events for a container to handle.
 * Notifications from EventManager flow the other way: measurement start, stop, fail and data
 * reset, stop or advance the history panel and restore the start/stop button's look. Device
 * changes enable or disable that button. A flag that is true only while the panel has a parent
 * gates the keyboard shortcuts and every notification except the data one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IXVOTIX
{
	/// <summary>
	/// Toolbar panel that never starts a measurement itself: its start/stop button keeps its state
	/// in Tag as "Start" or "Stop", and StartStopClick reports which action was requested.
	/// </summary>
	public class PanelToolsOscilloscope: Panel
	{	// Locals

		#region Private data members

		/// <summary>
		/// Set true when the panel gains a parent and false when it loses one; the shortcut and
		/// notification handlers return early while it is false.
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
		public PanelToolsOscilloscope()
		{
			// Создаем дочерние компоненты панели инструментов
			ButtonStartStop	= new Button();
			UndoRedoPanel = new UndoRedoPanel();
			ButtonPhase		= new Button();
			ButtonSaveScreen	= new Button();
			ButtonHelp		= new Button();

			// Инициализируем их
            ToolTip toolTip = new ToolTip();
			// Bitmap(Type, string) reads an embedded resource whose name is prefixed with the
			// type's namespace, so these resolve under IXVOTIX; both images are kept in fields
			// because the click and measurement handlers swap them on the same button.
			BmpStart = new Bitmap(typeof(PanelToolsOscilloscope),"Pictures.Start.png");
			BmpStop = new Bitmap(typeof(PanelToolsOscilloscope),"Pictures.Stop.png");

			ButtonStartStop.Text				= AppStrings.PanelToolsButtonStartText;
			// The Tag string is the button's state, read by ButtonStartStop_Click and rewritten by
			// the stop and fail handlers, so only "Start" and "Stop" should be stored here.
			ButtonStartStop.Tag				= "Start";
			ButtonStartStop.Image				= BmpStart;
			ButtonStartStop.ImageAlign			= ContentAlignment.MiddleLeft;
			// Starts disabled; the parent-changed handler and the device-changed handler enable it
			// once a device is reported connected.
			ButtonStartStop.Enabled				= false;
			ButtonStartStop.Size			    = new Size(120, 36);
			
            ButtonStartStop.Location			= new Point(16,6);
			ButtonStartStop.Font				= new Font("Tahoma",12,FontStyle.Bold);
			ButtonStartStop.Click				+= new System.EventHandler(this.ButtonStartStop_Click);
			// One ToolTip instance serves every button; each sets its text on MouseEnter and
			// clears it with null on MouseLeave.
			ButtonStartStop.MouseEnter			+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText);
            });

			ButtonStartStop.MouseLeave			+= new System.EventHandler((sender, e) =>
            {
                toolTip.SetToolTip(ButtonStartStop, null);
            });
			
            // Controls are laid out left to right from the previous one's position, so each Size
            // must be set before the next Location is computed: the start/stop button spans x 16
            // to 136, putting the history panel at x 144.
            UndoRedoPanel.Location				= new Point(ButtonStartStop.Left+ButtonStartStop.Width+8,6);

			UndoRedoPanel.UndoRedoClick			+= new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);

			ButtonPhase.ForeColor			= AppMainForm.ColorMain;
			ButtonPhase.Text					= "720°";
			ButtonPhase.TextAlign				= ContentAlignment.MiddleCenter;
			ButtonPhase.Font					= new Font("MS Sans Serif",8,FontStyle.Bold);
			ButtonPhase.Size					= new Size(36,36);
			// Uses whatever width the history panel has at this point, since nothing here sizes
			// it, then leaves an 8 pixel gap.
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

			ButtonSaveScreen.Image				= new Bitmap(typeof(PanelToolsOscilloscope),"Pictures.SaveScreen.png");
			ButtonSaveScreen.Size				= new Size(36,36);
			// Right is Location.X plus Width, so the save and help buttons each sit 2 pixels after
			// their neighbour, in steps of 38 pixels.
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

			ButtonHelp.Image					= new Bitmap(typeof(PanelToolsOscilloscope),"Pictures.Help.png");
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
			// These subscriptions are never removed in this class, so after the panel is detached
			// the handlers still run and rely on IsEventHandlersEnabled to do nothing.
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
			// Skips raising when nobody has subscribed; the args carry true for a requested start
			// and false for a requested stop.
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
			// PhaseClick and SaveScreenClick pass the clicked button as sender, whereas
			// StartStopClick, UndoRedoClick and HelpClick pass this panel, so subscribers should
			// not assume one sender type.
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
			// Keyboard Space also arrives here through PerformClick, with the button itself as
			// sender.
			if (sender is Button)
			{
				Button b = sender as Button;
				bool start;
				// A "Start" tag, or any other value including null, requests a start and at once
				// shows the Stop text, tag and image. A "Stop" tag requests a stop but leaves the
				// button untouched; it returns to Start only when the stop or fail notification
				// arrives. For example, the first click raises StartStopClick(true) and sets Tag
				// to "Stop"; the next raises StartStopClick(false) and Tag stays "Stop".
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
			// Rewraps the history panel's nested event args into this panel's
			// UndoRedoClickEventArgs, keeping the same Index.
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
			// Keys are compared with KeyData, which includes modifier flags, so Shift+Space or
			// Ctrl+F2 match nothing; Space and F2 use PerformClick so they take the same path as a
			// mouse click.
			if (!IsEventHandlersEnabled) return;
			if (e.KeyData == Keys.Space)
				ButtonStartStop.PerformClick();

			if (e.KeyData == Keys.F2)
				ButtonPhase.PerformClick();

			// PageDown drives the history panel's undo button and PageUp its redo button, while
			// Home and End jump to its ends.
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

			// A new measurement resets the history panel before any data notification advances it.
			UndoRedoPanel.Reset();
		}

		// Метод EventManager_SignalManagerMeasurementStop --------------------------------------------------------------------
		void EventManager_SignalManagerMeasurementStop(object sender,EventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			// Returns the button to its Start state so the next click requests a start, then marks
			// the history panel stopped, a step the fail handler leaves out.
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

			// On failure only the button is restored to Start; the history panel keeps its state.
			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
		}

		// Метод EventManager_SignalManagerMeasurementData --------------------------------------------------------------------
		void EventManager_SignalManagerMeasurementData(object sender,MeasurementDataEventArgs e)
		{
			// Runs for every data notification without checking IsEventHandlersEnabled, so the
			// history index advances even while the panel has no parent.
			UndoRedoPanel.IncreaseIndex();
		}

		// Метод EventManager_SignalManagerDeviceChanged --------------------------------------------------------------------
		private void EventManager_SignalManagerDeviceChanged(object sender,DeviceChangedEventArgs e)
		{
			if (!IsEventHandlersEnabled) return;
			// The button is enabled only when IsConnected is exactly true; its Tag and image are
			// not changed here.
			ButtonStartStop.Enabled = (e.IsConnected==true);
		}
		#endregion
	}
}
