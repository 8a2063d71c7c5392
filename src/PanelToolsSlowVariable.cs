/*
 * Builds a tool strip with a Start/Stop button, a save-screen button and a help button, and
 * re-raises their clicks as its own StartStopClick, SaveScreenClick and HelpClick events. The
 * Start/Stop button keeps its state in its Tag string. A press in the Start state switches it to
 * Stop and reports true. A press in the Stop state reports false and leaves the button as it is
 * until a measurement stop or fail event puts it back to Start. The space key, stop, fail and
 * device events are acted on only while the panel has a parent.
 */
#pragma warning disable 1587

namespace IXVOTIX {
    #region Using Directives

    using System;
    using System.Windows.Forms;
    using System.Drawing;

    #endregion

    #region PanelToolsSlowVariable 

    public class PanelToolsSlowVariable : Panel {
        /// <summary>
        /// Set by ParentChanged. Every EventManager handler returns early while it is false, so a
        /// detached panel ignores keys, measurement events and device events.
        /// </summary>
        private bool IsEventHandlersEnabled = false;

        private Button ButtonStartStop = new Button();
        private Button ButtonSaveScreen = new Button();
        private Button ButtonHelp = new Button();

        /// <summary>
        /// Both images are loaded once and swapped on the button as its state changes.
        /// </summary>
        private Bitmap BmpStart;
        private Bitmap BmpStop;

        #region Events

        /// <summary>
        /// Carries true for a start request and false for a stop request.
        /// </summary>
        public event StartStopClickEventHandler StartStopClick;

        public event EventHandler SaveScreenClick;

        public event EventHandler HelpClick;

        #endregion

        #region Event handling
        private void OnStartStopClick(StartStopClickEventArgs e) {
            if (StartStopClick != null) {
                StartStopClick(this, e);
            }
        }

        private void OnSaveScreenClick() {
            if (SaveScreenClick != null) {
                // Subscribers receive the save-screen button as sender, while StartStopClick and
                // HelpClick send the panel.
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
        public PanelToolsSlowVariable() {
            // One tooltip is shared by all three buttons. Each button sets its text on mouse enter
            // and clears it on mouse leave.
            ToolTip toolTip = new ToolTip();
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // Tag is the state read by ButtonStartStop_Click, and any value other than "Stop" is
            // handled as Start.
            ButtonStartStop.Tag = "Start";
            // The images are embedded resources, looked up through the assembly and namespace of
            // PanelToolsOscilloscope.
            BmpStart = new Bitmap(typeof(PanelToolsOscilloscope), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsOscilloscope), "Pictures.Stop.png");
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            // The button stays disabled until ParentChanged or a device event reports a connected
            // device.
            ButtonStartStop.Enabled = false;
            ButtonStartStop.Size = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12, FontStyle.Bold);
            ButtonStartStop.Click += new EventHandler(ButtonStartStop_Click);
            ButtonStartStop.MouseEnter += (sender, e) => {
                toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText);
            };
            ButtonStartStop.MouseLeave += (sender, e) => {
                toolTip.SetToolTip(ButtonStartStop, null);
            };

            ButtonSaveScreen.Image = new System.Drawing.Bitmap(typeof(PanelToolsOscilloscope), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            // The buttons sit in a row at y 6, with save-screen 8 pixels after Start/Stop and help
            // 2 pixels after save-screen.
            ButtonSaveScreen.Location = new Point(ButtonStartStop.Location.X + ButtonStartStop.Width + 8, 6);
            ButtonSaveScreen.Click += new EventHandler(ButtonSaveScreen_Click);
            ButtonSaveScreen.MouseEnter += (sender, e) => {
                toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText);
            };
            ButtonSaveScreen.MouseLeave += (sender, e) => {
                toolTip.SetToolTip(ButtonSaveScreen, null);
            };

            ButtonHelp.Image    = new System.Drawing.Bitmap(typeof(PanelToolsOscilloscope), "Pictures.Help.png");
            ButtonHelp.Size     = new Size(36, 36);
            ButtonHelp.Location = new Point(ButtonSaveScreen.Location.X + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click   += new System.EventHandler(ButtonHelp_Click);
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
            this.ParentChanged += new EventHandler(PanelToolsSlowVariable_ParentChanged);

            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);

            // Stop and fail both restore the Start state, because a click on Stop does not change
            // the button itself.
            EventManager.SignalManagerMeasurementStop   += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail   += new EventHandler(EventManager_SignalManagerMeasurementFail);

            EventManager.SignalManagerDeviceChanged     += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);

            this.Controls.Add(ButtonStartStop);
            this.Controls.Add(ButtonSaveScreen);
            this.Controls.Add(ButtonHelp);
        }

        #endregion

        #region Event handlering
        private void ButtonStartStop_Click(object sender, EventArgs e) {
            Button button = sender as Button;
            if (button != null) {
                bool flag;
                switch ((string)button.Tag) {
                    case "Start":
                        // The button switches to Stop before the event is raised, so handlers
                        // already see the Stop state.
                        flag = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    case "Stop":
                        // A stop click only reports false. The button returns to Start when the
                        // measurement stop or fail event arrives.
                        flag = false;
                        break;
                    default:
                        // A null or unknown Tag is handled exactly as Start.
                        flag = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                }
                OnStartStopClick(new StartStopClickEventArgs(flag));
            }
        }

        private void ButtonSaveScreen_Click(object sender, EventArgs e) {
            OnSaveScreenClick();
        }

        private void ButtonHelp_Click(object sender, EventArgs e) {
            OnHelpClick();
        }

        private void PanelToolsSlowVariable_ParentChanged(object sender, EventArgs e) {
            if (this.Parent != null) {
                IsEventHandlersEnabled = true;

                // The enabled state is read from AppMainForm on attach, because device events are
                // ignored while the panel is detached.
                ButtonStartStop.Enabled = AppMainForm.IsDeviceConnected;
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
                // Goes through the same click handler as a mouse click, so the space key toggles
                // between start and stop.
                ButtonStartStop.PerformClick();
            }
        }

        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }


        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e) {
            if (!IsEventHandlersEnabled) {
                return;
            }

            // Enabled follows the connection state, so a disconnect disables the button whatever
            // its Start/Stop state is.
            ButtonStartStop.Enabled = e.IsConnected;
        }

        #endregion
        #endregion
    }
    #endregion
}
