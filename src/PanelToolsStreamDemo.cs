/*
 * Builds a toolbar panel for a streaming display: a start/stop button, a pair of radio buttons
 * choosing between a screens mode and a flow mode, an undo/redo history panel, and save-screen and
 * help buttons. Child-control clicks are turned into the panel's own public events. The panel also
 * listens to application-wide EventManager events for key commands, measurement start, stop,
 * failure and data, and device changes, and uses them to keep the button and history panel in
 * step. Most of those handlers act only while the panel has a parent, a state tracked by
 * IsEventHandlersEnabled.
 */
#pragma warning disable 1587

namespace IXVOTIX {
    #region Using Directives

    using System;
    using System.Windows.Forms;
    using System.Drawing;

    #endregion

    #region PanelToolsStreamDemo 

    public class PanelToolsStreamDemo : Panel {
        /// <summary>
        /// Set true when the panel gets a parent and false when it loses one. The EventManager
        /// handlers check it before acting, except the measurement-data handler.
        /// </summary>
        private bool IsEventHandlersEnabled = false;

        /// <summary>
        /// Running count of DataA elements received since the last history step. It is reset when a
        /// measurement starts.
        /// </summary>
        private int Counter = 0;


        private Button ButtonStartStop = new Button();
        private RadioButton RbScreens = new RadioButton();
        private RadioButton RbFlow = new RadioButton();
        private UndoRedoPanel UndoRedoPanel = new UndoRedoPanel();
        private Button ButtonSaveScreen = new Button();
        private Button ButtonHelp = new Button();

        /// <summary>
        /// Both images are kept so the start/stop button can swap between them without reloading
        /// resources.
        /// </summary>
        private Bitmap BmpStart;
        private Bitmap BmpStop;


        #region Events

        public event StartStopClickEventHandler StartStopClick;

        public event FlowChangedEventHandler FlowChanged;

        public event UndoRedoClickEventHandler UndoRedoClick;

        public event EventHandler SaveScreenClick;

        public event EventHandler HelpClick;

        #endregion

        #region Event handling
        private void OnStartStopClick(StartStopClickEventArgs e) {
            if (StartStopClick != null) {
                StartStopClick(this, e);
            }
        }

        private void OnFlowChanged(FlowChangedEventArgs e) {
            if (FlowChanged != null) {
                FlowChanged(this, e);
            }
        }

        private void OnUndoRedoClick(UndoRedoClickEventArgs e) {
            if (UndoRedoClick != null) {
                UndoRedoClick(this, e);
            }
        }

        /// <summary>
        /// The sender passed to subscribers is the save button itself, while the other events pass
        /// this panel.
        /// </summary>
        private void OnSaveScreenClick() {
            if (SaveScreenClick != null) {
                SaveScreenClick(ButtonSaveScreen, new EventArgs());
            }
        }

        private void OnHelpClick() {
            if (HelpClick != null) {
                HelpClick(this, new EventArgs());
            }
        }

        #endregion

        #region Constructor
        public PanelToolsStreamDemo() {
            // A single ToolTip is shared by all buttons. Each MouseEnter sets the control's text
            // and each MouseLeave clears it.
            ToolTip toolTip = new ToolTip();
            ButtonStartStop.Text     = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag      = "Start";
            // The images are read from embedded resources found relative to the given type's
            // namespace.
            BmpStart = new Bitmap(typeof(PanelToolsStreamDemo), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsStreamDemo), "Pictures.Stop.png");
            ButtonStartStop.Image   = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            ButtonStartStop.Size   = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12, FontStyle.Bold);
            ButtonStartStop.Click += new EventHandler(ButtonStartStop_Click);
            ButtonStartStop.MouseEnter += (sender, e) => {
                toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText);
            };
            ButtonStartStop.MouseLeave += (sender, e) => {
                toolTip.SetToolTip(ButtonStartStop, null);
            };

            // RbScreens and RbFlow are both added to this panel, so checking one clears the other.
            RbScreens.Name       = "RbScreens";
            RbScreens.Image      = new System.Drawing.Bitmap(typeof(PanelToolsStreamDemo), "Pictures.Screens.png");
            RbScreens.Appearance = Appearance.Button;
            // Initial Checked values are set before CheckedChanged is subscribed, so construction
            // raises no FlowChanged event.
            RbScreens.Checked    = false;
            RbScreens.Size       = new Size(36, 36);
            // Controls are laid out left to right from the previous control's right edge. For
            // example, the start button at x=16 with width 120 puts RbScreens at 16+120+8=144,
            // RbFlow at 144+36+2=182 and the undo/redo panel at 182+36+8=226.
            RbScreens.Location   = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
            RbScreens.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbScreens.MouseEnter += (sender, e) => {
                toolTip.SetToolTip(RbScreens, AppStrings.PanelToolsStreamRbScreensTtText);
            };
            RbScreens.MouseLeave += (sender, e) => {
                toolTip.SetToolTip(RbScreens, null);
            };

            RbFlow.Name       = "RbFlow";
            RbFlow.Image      = new System.Drawing.Bitmap(typeof(PanelToolsStreamDemo), "Pictures.Flow.png");
            RbFlow.Appearance = System.Windows.Forms.Appearance.Button;
            RbFlow.Checked    = true;
            RbFlow.Size       = new Size(36, 36);
            RbFlow.Location   = new Point(RbScreens.Left + RbScreens.Width + 2, 6);
            RbFlow.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbFlow.MouseEnter += (sender, e) => {
                toolTip.SetToolTip(RbFlow, AppStrings.PanelToolsStreamRbFlowTtText);
            };
            RbFlow.MouseLeave += (sender, e) => {
                toolTip.SetToolTip(RbFlow, null);
            };

            UndoRedoPanel.Location = new Point(RbFlow.Left + RbFlow.Width + 8, 6);
            UndoRedoPanel.UndoRedoClick += new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);

            ButtonSaveScreen.Image    = new System.Drawing.Bitmap(typeof(PanelToolsOscilloscopeDemo), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size     = new Size(36, 36);
            ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
            ButtonSaveScreen.Click   += new EventHandler(ButtonSaveScreen_Click);
            ButtonSaveScreen.MouseEnter += (sender, e) => {
                toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText);
            };
            ButtonSaveScreen.MouseLeave += (sender, e) => {
                toolTip.SetToolTip(ButtonSaveScreen, null);
            };

            ButtonHelp.Image    = new System.Drawing.Bitmap(typeof(PanelToolsOscilloscopeDemo), "Pictures.Help.png");
            ButtonHelp.Size     = new Size(36, 36);
            ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            ButtonHelp.MouseEnter += (sender, e) => {
                toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText);
            };
            ButtonHelp.MouseLeave += (sender, e) => {
                toolTip.SetToolTip(ButtonHelp, null);
            };

            this.Dock = DockStyle.Fill;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DoubleBuffered = true;
            this.Left = 4;
            // Attaching and detaching the panel switches its event handling on and off.
            this.ParentChanged += new EventHandler(PanelToolsStream_ParentChanged);

            // These subscriptions are to static events, so they outlive a detached panel. That is
            // why the handlers check IsEventHandlersEnabled.
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);

            EventManager.SignalManagerMeasurementStart  += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop   += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail   += new EventHandler(EventManager_SignalManagerMeasurementFail);
            EventManager.SignalManagerMeasurementData   += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);

            EventManager.SignalManagerDeviceChanged     += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
            this.Controls.Add(ButtonStartStop);
            this.Controls.Add(RbScreens);
            this.Controls.Add(RbFlow);
            this.Controls.Add(UndoRedoPanel);
            this.Controls.Add(ButtonSaveScreen);
            this.Controls.Add(ButtonHelp);
        }

        #endregion

        #region Event handlering
        private void ButtonStartStop_Click(object sender, EventArgs e) {
            Button button = sender as Button;
            if (button != null) {
                bool flag;
                // The Tag string holds the button's current state. "Start" and any other value
                // (such as null) request a start and switch the button to its stop look. "Stop"
                // requests a stop but leaves the look unchanged; the start look comes back only
                // from the measurement stop or fail handlers.
                switch ((string)button.Tag) {
                    case "Start":
                        flag = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag  = "Stop";
                        ButtonStartStop.Image = BmpStop;
                break;
                    case "Stop":
                        flag = false;
                    break;
                    default:
                        flag = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag  = "Stop";
                        ButtonStartStop.Image = BmpStop;
                break;
                }
                // Subscribers receive true to start and false to stop.
                OnStartStopClick(new StartStopClickEventArgs(flag));
            }
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e) {
            RadioButton rb = sender as RadioButton;
            if (rb != null) {
                // CheckedChanged fires on both the button being unchecked and the one being
                // checked. Reacting only to the checked one raises one FlowChanged per switch,
                // with true for RbFlow and false for RbScreens.
                if (rb.Checked) {
                    bool flag = false;
                    switch (rb.Name) {
                        case "RbScreens":
                            flag = false;
                        break;
                        case "RbFlow":
                            flag = true;
                        break;
                    }
                    OnFlowChanged(new FlowChangedEventArgs(flag));
                }
            }
        }

        private void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e) {
            // The inner panel's index is passed on in this panel's own event arguments type.
            OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
        }

        private void ButtonSaveScreen_Click(object sender, EventArgs e) {
            OnSaveScreenClick();
        }

        private void ButtonHelp_Click(object sender, EventArgs e) {
            OnHelpClick();
        }

        private void PanelToolsStream_ParentChanged(object sender, EventArgs e) {
            if (this.Parent != null) {
                IsEventHandlersEnabled = true;
                // Each attach starts a clean history and re-enables the start/stop button.
                UndoRedoPanel.Reset();
                ButtonStartStop.Enabled = true;
            } 
            else {
                IsEventHandlersEnabled = false;
            }
        }

        #region EventManager

        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            // Пробел - запуск и остановка приема данных.
            if (e.KeyData == Keys.Space) {
                ButtonStartStop.PerformClick();
            }

            // H - смена режима вывода.
            if (e.KeyData == Keys.H) {
                // PerformClick checks the other radio button, so the mode toggles and FlowChanged
                // fires through RadioButton_CheckedChanged.
                if (RbScreens.Checked) {
                    RbFlow.PerformClick();
                } 
                else if (RbFlow.Checked) {
                    RbScreens.PerformClick();
                }
            }

            // PageDown - перемещение по истории экранов на предыдущий экран
            if (e.KeyData == Keys.Next) {
                UndoRedoPanel.ButtonUndoPerformClick();
            }

            // PageUp - перемещение по истории экранов на следующий экран
            if (e.KeyData == Keys.Prior) {
                UndoRedoPanel.ButtonRedoPerformClick();
            }

            // Home - перемещение по истории экранов к первому экрану
            if (e.KeyData == Keys.Home) {
                // Home and End jump straight to the ends of the history rather than stepping one
                // screen at a time.
                UndoRedoPanel.GoToFirst();
            }

            // End - перемещение по истории экранов к последнему экрану
            if (e.KeyData == Keys.End) {
                UndoRedoPanel.GoToLast();
            }
        }

        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            // A new measurement clears the history and the data count, so screen steps count from
            // the start of the run.
            UndoRedoPanel.Reset();

            Counter = 0;
        }

        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            // The start look is restored here because a stop click only raises StartStopClick and
            // waits for this confirmation.
            ButtonStartStop.Text  = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag   = "Start";
            ButtonStartStop.Image = BmpStart;

            // The index is advanced once more, presumably to cover the last partial screen of
            // data, before the history panel is put into its stopped state.
            UndoRedoPanel.IncreaseIndex();
            UndoRedoPanel.SetStop();


        }

        private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            // On failure only the start look is restored. The history panel is left as it is.
            ButtonStartStop.Text  = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag   = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e) {
            // This handler runs whether or not the panel has a parent. Each 1000 elements of data
            // move the history forward by one screen, and any remainder carries over. With packets
            // of 300, the counter goes 300, 600, 900, then 1200, which triggers one step and
            // leaves 200. Only one step is taken per packet, so a 2500-element packet leaves 1500
            // for the next packet.
            Counter += e.Packet.DataA.Length;

            if (Counter >= 1000) {
                Counter -= 1000;
                UndoRedoPanel.IncreaseIndex();
            }
        }

        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            // Starting is possible only while a device is connected.
            ButtonStartStop.Enabled = e.IsConnected;
        }
        #endregion

        #endregion
    }
    #endregion
}
