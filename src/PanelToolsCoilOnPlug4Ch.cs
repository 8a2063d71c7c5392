/*
 * Builds the toolbar for a four-channel primary-current ignition view: a start/stop button, three
 * view-mode buttons, four single-cylinder buttons, an undo/redo panel, screenshot and help
 * buttons, and an RPM indicator kept at the right edge. Mouse clicks and keyboard shortcuts both
 * go through the child controls' click paths and come out as this panel's own events
 * (StartStopClick, ViewChanged, UndoRedoClick, SaveScreenClick, HelpClick). The panel also listens
 * to EventManager for key commands, measurement start/stop/fail/data and device changes. Those
 * handlers act only while IsEventHandlersEnabled is set, which ParentChanged turns on when the
 * panel gets a parent and off when it loses one. The start/stop button keeps its state in its Tag
 * string: a click sets it to "Stop", and a measurement stop or fail sets it back to "Start".
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>Представляет панель инструментов с элементами настройки для отображения ДЗ первичного тока</summary>
    public class PanelToolsCoilOnPlug4Ch : Panel
    {
        /// <summary>
        /// Starts false, so the EventManager handlers do nothing until the panel is first put into
        /// a parent.
        /// </summary>
        private bool IsEventHandlersEnabled;

        /// <summary>
        /// Its Tag ("Start" or "Stop") is the state that ButtonStartStop_Click switches on.
        /// </summary>
        private Button ButtonStartStop;
        /// <summary>
        /// All seven radio buttons are added to this same panel, so WinForms treats them as one
        /// group and checking any of them unchecks the rest.
        /// </summary>
        private RadioButton RbParade;
        private RadioButton RbRaster;
        private RadioButton RbOverlay;
        private RadioButton RbSingle1;
        private RadioButton RbSingle2;
        private RadioButton RbSingle3;
        private RadioButton RbSingle4;
        private UndoRedoPanel UndoRedoPanel;
        private Button ButtonSaveScreen;
        private Button ButtonHelp;

        private IndicatorRPM IndicatorRpm;

        /// <summary>
        /// Both images are loaded once and swapped onto ButtonStartStop as the state changes.
        /// </summary>
        private Bitmap BmpStart;
        private Bitmap BmpStop;

        /// <summary>Происходит, когда нажата кнопка Старт/Стоп</summary>
        public event StartStopClickEventHandler StartStopClick;
        /// <summary>Происходит, когда выбран один из режимов отображения</summary>
        public event ViewChangedEventHandler ViewChanged;
        /// <summary>Происходит, когда нажата кнопка Undo/Redo</summary>
        public event UndoRedoClickEventHandler UndoRedoClick;
        /// <summary>Происходит, когда нажата кнопка Save Screen</summary>
        public event EventHandler SaveScreenClick;
        /// <summary>Происходит, когда нажата кнопка Help</summary>
        public event EventHandler HelpClick;

        /// <summary>Инициализирует новый экземпляр класса</summary>
        public PanelToolsCoilOnPlug4Ch()
        {
            IndicatorRpm = new IndicatorRPM();

            InitializeComponent();

            // The indicator shows zero until the first measurement packet arrives.
            IndicatorRpm.Value = 0;

            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            Left = 4;

            // The EventManager subscriptions below stay in place for the panel's lifetime; the
            // handlers check IsEventHandlersEnabled instead of unsubscribing.
            ParentChanged += new EventHandler(PanelToolsCoilOnPlug_ParentChanged);
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);
            EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
            EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);

            // The controls are created and positioned in InitializeComponent; adding them here
            // puts them all in this panel, which also forms the single radio-button group.
            Controls.Add(ButtonStartStop);
            Controls.Add(RbParade);
            Controls.Add(RbRaster);
            Controls.Add(RbOverlay);
            Controls.Add(RbSingle1);
            Controls.Add(RbSingle2);
            Controls.Add(RbSingle3);
            Controls.Add(RbSingle4);
            Controls.Add(UndoRedoPanel);
            Controls.Add(ButtonSaveScreen);
            Controls.Add(ButtonHelp);
            Controls.Add(IndicatorRpm);
        }

        /// <summary>Создаёт и настраивает элементы управления панели</summary>
        private void InitializeComponent()
        {
            ButtonStartStop = new Button();
            RbParade = new RadioButton();
            RbRaster = new RadioButton();
            RbOverlay = new RadioButton();
            RbSingle1 = new RadioButton();
            RbSingle2 = new RadioButton();
            RbSingle3 = new RadioButton();
            RbSingle4 = new RadioButton();
            UndoRedoPanel = new UndoRedoPanel();
            ButtonSaveScreen = new Button();
            ButtonHelp = new Button();

            ToolTip toolTip = new ToolTip();

            BmpStart = new Bitmap(typeof(PanelToolsCoilOnPlug4Ch), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsCoilOnPlug4Ch), "Pictures.Stop.png");

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            ButtonStartStop.Size = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            ButtonStartStop.Click += new EventHandler(ButtonStartStop_Click);
            AttachToolTip(toolTip, ButtonStartStop, () => AppStrings.PanelToolsButtonStartStopTtText);

            InitViewButton(RbParade, "RbParade", "Pictures.Parade.png", true,
                new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6));
            AttachToolTip(toolTip, RbParade, () => AppStrings.PanelToolsIgnitionRbParadeTtText);

            InitViewButton(RbRaster, "RbRaster", "Pictures.Raster.png", false,
                new Point(RbParade.Left + RbParade.Width + 2, 6));
            AttachToolTip(toolTip, RbRaster, () => AppStrings.PanelToolsIgnitionRbRasterTtText);

            InitViewButton(RbOverlay, "RbOverlay", "Pictures.Overlay.png", false,
                new Point(RbRaster.Left + RbRaster.Width + 2, 6));
            AttachToolTip(toolTip, RbOverlay, () => AppStrings.PanelToolsIgnitionRbOverlayTtText);

            InitSingleButton(RbSingle1, "RbSingle1", "1", new Point(RbOverlay.Left + RbOverlay.Width + 2, 6));
            AttachToolTip(toolTip, RbSingle1, () => AppStrings.PanelToolsIgnitionButtonSingleTtText);

            InitSingleButton(RbSingle2, "RbSingle2", "2", new Point(RbSingle1.Left + RbSingle1.Width, 6));
            AttachToolTip(toolTip, RbSingle2, () => AppStrings.PanelToolsIgnitionButtonSingleTtText);

            InitSingleButton(RbSingle3, "RbSingle3", "3", new Point(RbOverlay.Left + RbOverlay.Width + 2, RbSingle1.Bottom));
            AttachToolTip(toolTip, RbSingle3, () => AppStrings.PanelToolsIgnitionButtonSingleTtText);

            InitSingleButton(RbSingle4, "RbSingle4", "4", new Point(RbSingle3.Left + RbSingle3.Width, RbSingle2.Bottom));
            AttachToolTip(toolTip, RbSingle4, () => AppStrings.PanelToolsIgnitionButtonSingleTtText);

            UndoRedoPanel.Location = new Point(RbSingle2.Left + RbSingle2.Width + 8, 6);
            UndoRedoPanel.UndoRedoClick += new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);

            ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsCoilOnPlug4Ch), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
            ButtonSaveScreen.Click += new EventHandler(ButtonSaveScreen_Click);
            AttachToolTip(toolTip, ButtonSaveScreen, () => AppStrings.PanelToolsButtonSaveScreenTtText);

            ButtonHelp.Image = new Bitmap(typeof(PanelToolsCoilOnPlug4Ch), "Pictures.Help.png");
            ButtonHelp.Size = new Size(36, 36);
            ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            AttachToolTip(toolTip, ButtonHelp, () => AppStrings.PanelToolsButtonHelpTtText);
        }

        /// <summary>Настраивает кнопку выбора режима отображения с картинкой</summary>
        /// <param name="rb">Настраиваемая кнопка</param>
        /// <param name="name">Имя кнопки</param>
        /// <param name="picture">Имя ресурса картинки</param>
        /// <param name="isChecked">Начальное состояние</param>
        /// <param name="location">Положение кнопки</param>
        private void InitViewButton(RadioButton rb, string name, string picture, bool isChecked, Point location)
        {
            rb.Name = name;
            // Bitmap(Type, string) loads an embedded resource in the type's namespace and throws
            // ArgumentException if the name is not found.
            rb.Image = new Bitmap(typeof(PanelToolsCoilOnPlug4Ch), picture);
            // Button appearance makes the radio button a toggle that stays pressed while it is
            // checked.
            rb.Appearance = Appearance.Button;
            // The handler is attached only after Checked is set, so the initial check of RbParade
            // raises no ViewChanged.
            rb.Checked = isChecked;
            rb.Size = new Size(36, 36);
            rb.Location = location;
            // All seven buttons share this one handler, and it tells them apart by Name.
            rb.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
        }

        /// <summary>Настраивает кнопку выбора отдельного цилиндра</summary>
        /// <param name="rb">Настраиваемая кнопка</param>
        /// <param name="name">Имя кнопки</param>
        /// <param name="text">Текст кнопки</param>
        /// <param name="location">Положение кнопки</param>
        private void InitSingleButton(RadioButton rb, string name, string text, Point location)
        {
            // The name must match a case in RadioButton_CheckedChanged, or the button falls back
            // to Parade mode.
            rb.Name = name;
            rb.Text = text;
            rb.TextAlign = ContentAlignment.MiddleCenter;
            rb.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            rb.ForeColor = AppMainForm.ColorMain;
            rb.Appearance = Appearance.Button;
            rb.Checked = false;
            // At 18x18 the four buttons form a 2x2 block beside the 36-pixel view buttons. Traced
            // through the layout: Start is at 16 and 120 wide, so Parade is at 144, Raster at 182,
            // Overlay at 220, Single1 at (258,6), Single2 at (276,6), Single3 at (258,24), Single4
            // at (276,24), and the undo/redo panel at 276+18+8=302.
            rb.Size = new Size(18, 18);
            rb.Location = location;
            rb.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
        }

        /// <summary>Подключает показ всплывающей подсказки при наведении курсора на элемент</summary>
        /// <param name="toolTip">Всплывающая подсказка</param>
        /// <param name="control">Элемент управления</param>
        /// <param name="text">Источник текста подсказки</param>
        private static void AttachToolTip(ToolTip toolTip, Control control, Func<string> text)
        {
            // The text delegate runs on every hover, so the tooltip shows the current AppStrings
            // value rather than one captured at setup.
            control.MouseEnter += (sender, e) => toolTip.SetToolTip(control, text());
            // Setting a null text removes the tooltip from the control when the cursor leaves.
            control.MouseLeave += (sender, e) => toolTip.SetToolTip(control, null);
        }

        /// <summary>Обработчик события PanelToolsCoilOnPlug4Ch.StartStopClick</summary>
        /// <param name="e">Аргументы события</param>
        private void OnStartStopClick(StartStopClickEventArgs e)
        {
            // The null check keeps the click from failing when nothing is subscribed.
            if (StartStopClick != null) StartStopClick(this, e);
        }

        /// <summary>Обработчик события PanelToolsCoilOnPlug4Ch.ViewChanged</summary>
        /// <param name="e">Аргументы события</param>
        private void OnViewChanged(ViewChangedEventArgs e)
        {
            if (ViewChanged != null) ViewChanged(this, e);
        }

        /// <summary>Обработчик события PanelToolsCoilOnPlug4Ch.UndoRedoClick</summary>
        /// <param name="e">Аргументы события</param>
        private void OnUndoRedoClick(UndoRedoClickEventArgs e)
        {
            if (UndoRedoClick != null) UndoRedoClick(this, e);
        }

        /// <summary>Обработчик события PanelToolsCoilOnPlug4Ch.SaveScreenClick</summary>
        private void OnSaveScreenClick()
        {
            // Unlike the other events, this one uses ButtonSaveScreen as the sender, not the
            // panel.
            if (SaveScreenClick != null) SaveScreenClick(ButtonSaveScreen, new EventArgs());
        }

        /// <summary>Обработчик события PanelToolsCoilOnPlug4Ch.HelpClick</summary>
        private void OnHelpClick()
        {
            if (HelpClick != null) HelpClick(this, new EventArgs());
        }

        /// <summary>Обработчик события Control.Resize</summary>
        /// <param name="e">Аргументы события</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Keeps the RPM indicator 30 pixels from the right edge on every resize; for example,
            // with a width of 800 and an indicator width of 100 it sits at x=670.
            IndicatorRpm.Location = new Point(Width - IndicatorRpm.Width - 30, 6);
        }

        /// <summary>Обрабатывает событие Button.Click кнопки ButtonStartStop</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void ButtonStartStop_Click(object sender, EventArgs e)
        {
            // Mouse clicks and the Space shortcut (through PerformClick) both reach this handler
            // with the button as the sender.
            Button button = sender as Button;
            if (button != null)
            {
                bool start;

                // A null or unexpected Tag goes to the default branch, which acts like "Start".
                switch((string)button.Tag)
                {
                    case "Start":
                        start = true;

                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    case "Stop":
                        // A stop request does not relabel the button. The label goes back to
                        // "Start" only when EventManager reports that the measurement stopped or
                        // failed.
                        start = false;
                        break;
                    default:
                        start = true;

                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                }

                // Subscribers get true to ask for a start and false to ask for a stop.
                OnStartStopClick(new StartStopClickEventArgs(start));
            }
        }

        /// <summary>Обрабатывает событие CheckedChanged контролов из группы RadioButton</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // CheckedChanged fires for both the button being unchecked and the one being checked.
            // Only the checked one passes this test, so each switch raises ViewChanged once.
            if (rb != null && rb.Checked)
            {
                // Parade is the fallback for a name that matches no case.
                CylViewMode viewMode = CylViewMode.Parade;

                switch(rb.Name)
                {
                    case "RbParade":
                        viewMode = CylViewMode.Parade;
                        break;
                    case "RbRaster":
                        viewMode = CylViewMode.Raster;
                        break;
                    case "RbOverlay":
                        viewMode = CylViewMode.Overlay;
                        break;
                    case "RbSingle1":
                        viewMode = CylViewMode.Single1;
                        break;
                    case "RbSingle2":
                        viewMode = CylViewMode.Single2;
                        break;
                    case "RbSingle3":
                        viewMode = CylViewMode.Single3;
                        break;
                    case "RbSingle4":
                        viewMode = CylViewMode.Single4;
                        break;
                }

                OnViewChanged(new ViewChangedEventArgs(viewMode));
            }
        }

        /// <summary>Обрабатывает событие UndoRedoPanel.UndoRedoClick</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
        {
            // Re-wraps the nested UndoRedoPanel arguments into this panel's own argument type,
            // passing only Index.
            OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
        }

        /// <summary>Обрабатывает событие Button.Click кнопки ButtonSaveScreen</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void ButtonSaveScreen_Click(object sender, EventArgs e)
        {
            OnSaveScreenClick();
        }

        /// <summary>Обрабатывает событие Button.Click кнопки ButtonHelp</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            OnHelpClick();
        }

        /// <summary>Обрабатывает событие Control.ParentChanged</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void PanelToolsCoilOnPlug_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                // Attaching to a parent turns the global handlers on, clears the undo/redo
                // position, and sets the start button's Enabled state from the current device
                // connection.
                IsEventHandlersEnabled = true;
                UndoRedoPanel.Reset();

                ButtonStartStop.Enabled = AppMainForm.IsDeviceConnected;
            }
            else
            {
                // While detached, the panel ignores every EventManager event.
                IsEventHandlersEnabled = false;
            }
        }

        /// <summary>Обрабатывает событие EventManager.MainFormKeyCommand</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            // Key commands from the main form are ignored while the panel has no parent.
            if (!IsEventHandlersEnabled) return;

            // Space goes through the same click path as the mouse, so the Tag-based start/stop
            // logic applies.
            if (e.KeyData == Keys.Space) { ButtonStartStop.PerformClick(); }

            // KeyData includes modifier keys, so Shift+1 or Ctrl+1 match none of these
            // comparisons.
            if (e.KeyData == Keys.D1 || e.KeyData == Keys.NumPad1) { RbSingle1.PerformClick(); }
            if (e.KeyData == Keys.D2 || e.KeyData == Keys.NumPad2) { RbSingle2.PerformClick(); }
            if (e.KeyData == Keys.D3 || e.KeyData == Keys.NumPad3) { RbSingle3.PerformClick(); }
            if (e.KeyData == Keys.D4 || e.KeyData == Keys.NumPad4) { RbSingle4.PerformClick(); }

            // H steps through the modes in the order Parade, Raster, Overlay, Single1, Single2,
            // Single3, Single4 and back to Parade. Each PerformClick checks the next button, which
            // raises ViewChanged through RadioButton_CheckedChanged.
            if (e.KeyData == Keys.H)
            {
                if (RbParade.Checked)
                    { RbRaster.PerformClick(); }
                else if (RbRaster.Checked)
                    { RbOverlay.PerformClick(); }
                else if (RbOverlay.Checked)
                    { RbSingle1.PerformClick(); }

                else if (RbSingle1.Checked)
                    { RbSingle2.PerformClick(); }
                else if (RbSingle2.Checked)
                    { RbSingle3.PerformClick(); }
                else if (RbSingle3.Checked)
                    { RbSingle4.PerformClick(); }

                else if (RbSingle4.Checked)
                    { RbParade.PerformClick(); }
            }

            // Page Down (Keys.Next) goes to undo and Page Up (Keys.Prior) goes to redo.
            if (e.KeyData == Keys.Next) { UndoRedoPanel.ButtonUndoPerformClick(); }
            if (e.KeyData == Keys.Prior) { UndoRedoPanel.ButtonRedoPerformClick(); }

            // Home and End jump straight to the first and last positions of the undo/redo panel.
            if (e.KeyData == Keys.Home) { UndoRedoPanel.GoToFirst(); }
            if (e.KeyData == Keys.End) { UndoRedoPanel.GoToLast(); }
        }

        /// <summary>Обрабатывает событие EventManager.SignalManagerMeasurementStart</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Each new measurement clears the undo/redo position.
            UndoRedoPanel.Reset();
        }

        /// <summary>Обрабатывает событие EventManager.SignalManagerMeasurementStop</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Restores the Start label, Tag and image, so the next click asks for a start again.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;

            UndoRedoPanel.SetStop();
        }

        /// <summary>Обрабатывает событие EventManager.SignalManagerMeasurementFail</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            // A failure resets the start button the same way a stop does, but it leaves the
            // undo/redo panel as it is.
            if (!IsEventHandlersEnabled) return;

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        /// <summary>Обрабатывает событие EventManager.SignalManagerMeasurementData</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Each data packet updates the RPM display and moves the undo/redo index forward by
            // one.
            IndicatorRpm.Value = e.Packet.RPM;
            UndoRedoPanel.IncreaseIndex();
        }

        /// <summary>Обрабатывает событие EventManager.SignalManagerDeviceChanged</summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // A change in device connection enables or disables the start button, matching the
            // check made when the panel is attached.
            ButtonStartStop.Enabled = e.IsConnected;
        }
    }
}
