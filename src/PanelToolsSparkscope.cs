/*
 * Builds a toolbar strip for a measurement view with start/stop, an undo/redo panel, phase,
 * save-screen and help buttons, and re-raises their clicks as the panel's own public events. It
 * also follows notifications from the static EventManager: measurement start, stop, failure,
 * incoming data, device connection changes and main-form key commands. All of these except the
 * data notification are handled only while IsEventHandlersEnabled is true, and ParentChanged turns
 * that flag on and off. The start/stop button's Tag holds the action its next click requests. A
 * click sets the Tag to "Stop", but only a stop or failure notification sets it back to "Start".
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace IXVOTIX
{
    public class PanelToolsSparkscope : Panel
    {
        #region Fields (8) 

        /// <summary>
        /// Starts false, so notifications that arrive before the panel has a parent are ignored.
        /// The EventManager subscriptions are made in the constructor and are never removed, so
        /// this flag is what decides whether the panel reacts.
        /// </summary>
        private bool IsEventHandlersEnabled = false;

        private Button ButtonStartStop;

        private UndoRedoPanel UndoRedoPanel;
        private Button ButtonPhase;
        private Button ButtonSaveScreen;

        private Button ButtonHelp;

        /// <summary>
        /// Loaded once from embedded resources and reassigned to ButtonStartStop.Image each time
        /// the button switches between its start and stop look.
        /// </summary>
        private Bitmap BmpStart;

        private Bitmap BmpStop;

        #endregion Fields 

        #region Constructors (1) 

        public PanelToolsSparkscope()
        {
            ButtonStartStop = new Button();

            UndoRedoPanel = new UndoRedoPanel();
            ButtonPhase = new Button();
            ButtonSaveScreen = new Button();
            ButtonHelp = new Button();

            // One ToolTip is shared by all four buttons; each button sets its own text on
            // MouseEnter and clears it with null on MouseLeave.
            ToolTip toolTip = new ToolTip();

            BmpStart = new Bitmap(typeof(PanelToolsSparkscope), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsSparkscope), "Pictures.Stop.png");

            //
            // ButtonStartStop
            //
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // ButtonStartStop_Click reads this Tag as the state key; "Start" means the next click
            // requests a start.
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            // Stays disabled until ParentChanged or a device-changed notification sets its enabled
            // state from the connection status.
            ButtonStartStop.Enabled = false;
            ButtonStartStop.Size = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12, FontStyle.Bold);
            ButtonStartStop.Click += new EventHandler(ButtonStartStop_Click);
            ButtonStartStop.MouseEnter += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText); 
            };
            ButtonStartStop.MouseLeave += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonStartStop, null);
            };
            //
            // UndoRedoPanel
            //
            UndoRedoPanel.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
            // UndoRedoPanel_UndoRedoClick re-raises this event as the panel's own UndoRedoClick.
            UndoRedoPanel.UndoRedoClick += new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);
            //
            // ButtonPhase
            //
            ButtonPhase.ForeColor = AppMainForm.ColorMain;
            ButtonPhase.Text = "720°";
            ButtonPhase.TextAlign = ContentAlignment.MiddleCenter;
            ButtonPhase.Font = new Font("MS Sans Serif", 8, FontStyle.Bold);
            ButtonPhase.Size = new Size(36, 36);
            // Each control is placed from the position of the one before it, so these statements
            // must run in this order. ButtonStartStop sits at x 16 with width 120, so the
            // undo/redo panel lands at 144, and ButtonPhase goes 8 pixels past the undo/redo
            // panel's right edge.
            ButtonPhase.Location = new Point(UndoRedoPanel.Location.X + UndoRedoPanel.Width + 8, 6);
            ButtonPhase.Click += new EventHandler(ButtonPhase_Click);
            ButtonPhase.MouseEnter += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonPhase, AppStrings.PanelToolsButtonPhaseTtText);
            };
            ButtonPhase.MouseLeave += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonPhase, null);
            };
            //
            // ButtonSaveScreen
            //
            ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsSparkscope), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            // Right equals Left plus Width, so this line and the ButtonHelp placement both leave a
            // 2-pixel gap after a 36-pixel button.
            ButtonSaveScreen.Location = new Point(ButtonPhase.Right + 2, 6);
            ButtonSaveScreen.Click += new EventHandler(ButtonSaveScreen_Click);
            ButtonSaveScreen.MouseEnter += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText);
            };
            ButtonSaveScreen.MouseLeave += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonSaveScreen, null);
            };
            //
            // ButtonHelp
            //
            ButtonHelp.Image = new Bitmap(typeof(PanelToolsSparkscope), "Pictures.Help.png");
            ButtonHelp.Size = new Size(36, 36);
            ButtonHelp.Location = new Point(ButtonSaveScreen.Location.X + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            ButtonHelp.MouseEnter += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText);
            };
            ButtonHelp.MouseLeave += delegate(object sender, EventArgs e)
            {
                toolTip.SetToolTip(ButtonHelp, null);
            };
            //
            // PanelToolsSparkscope
            //
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            Left = 4;
            ParentChanged += new EventHandler(PanelToolsSparkscope_ParentChanged);
            // These handlers sit on the static EventManager and stay attached to this instance.
            // Every one except the measurement-data handler first checks IsEventHandlersEnabled.
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);
            EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
            EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
            Controls.Add(ButtonStartStop);
            Controls.Add(UndoRedoPanel);
            Controls.Add(ButtonPhase);
            Controls.Add(ButtonSaveScreen);
            Controls.Add(ButtonHelp);
        }

        #endregion Constructors 

        #region Events (5) 

        /// <summary>
        /// The event arguments carry true when the user asked to start and false when the user
        /// asked to stop.
        /// </summary>
        public event StartStopClickEventHandler StartStopClick;

        public event UndoRedoClickEventHandler UndoRedoClick;

        public event EventHandler PhaseClick;

        public event EventHandler SaveScreenClick;

        public event EventHandler HelpClick;

        #endregion Events 

        #region Methods (17) 

        // Private Methods (5) 

        private void OnStartStopClick(StartStopClickEventArgs e)
        {
            if (StartStopClick != null)
            {
                StartStopClick(this, e);
            }
        }

        private void OnUndoRedoClick(UndoRedoClickEventArgs e)
        {
            if (UndoRedoClick != null)
            {
                UndoRedoClick(this, e);
            }
        }

        private void OnPhaseClick()
        {
            if (PhaseClick != null)
            {
                // ButtonPhase is passed as the sender here, and ButtonSaveScreen for
                // SaveScreenClick, while the other three events pass the panel itself.
                PhaseClick(ButtonPhase, new EventArgs());
            }
        }

        private void OnSaveScreenClick()
        {
            if (SaveScreenClick != null)
            {
                SaveScreenClick(ButtonSaveScreen, new EventArgs());
            }
        }

        private void OnHelpClick()
        {
            if (HelpClick != null)
            {
                HelpClick(this, new EventArgs());
            }
        }


        // Private Methods (12) 

        private void ButtonStartStop_Click(object sender, EventArgs e)
        {
            // Only a Button sender is handled, and that sender's Tag decides the requested state.
            if (sender as Button != null)
            {
                Button button = sender as Button;

                bool newStartStopState;
                // For example, with Tag "Start" a click sets Tag to "Stop", swaps in the stop text
                // and image, and raises StartStopClick with true. A second click then finds "Stop"
                // and raises false without changing the look.
                switch ((string)button.Tag)
                {
                    case "Start":
                        newStartStopState = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    case "Stop":
                        // The button keeps its stop look here and returns to "Start" only through
                        // the MeasurementStop or MeasurementFail handlers.
                        newStartStopState = false;
                        break;
                    // A null or unknown Tag is handled like "Start".
                    default:
                        newStartStopState = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                }
                OnStartStopClick(new StartStopClickEventArgs(newStartStopState));
            }
        }

        /// <summary>
        /// Copies only the Index from the undo/redo panel's own argument type into this class's
        /// UndoRedoClickEventArgs.
        /// </summary>
        void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
        {
            OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
        }

        void ButtonPhase_Click(object sender, EventArgs e)
        {
            OnPhaseClick();
        }

        void ButtonSaveScreen_Click(object sender, EventArgs e)
        {
            OnSaveScreenClick();
        }

        void ButtonHelp_Click(object sender, EventArgs e)
        {
            OnHelpClick();
        }

        void PanelToolsSparkscope_ParentChanged(object sender, EventArgs e)
        {
            // On attach, the panel enables its handlers and resets the undo/redo panel. It then
            // reads the connection state directly, because any device changes that arrived while
            // it was detached were ignored.
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;
                UndoRedoPanel.Reset();
                ButtonStartStop.Enabled = AppMainForm.IsDeviceConnected;
            }
            else
            {
                IsEventHandlersEnabled = false;
            }
        }


        void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Each key is compared with the full KeyData, so a key pressed with a modifier does
            // not match. Space and F2 call PerformClick, so they take the same paths as mouse
            // clicks. PageDown and PageUp trigger undo and redo, and Home and End jump to the
            // first and last entries.
            if (e.KeyData == Keys.Space) ButtonStartStop.PerformClick();
            if (e.KeyData == Keys.F2) ButtonPhase.PerformClick();
            if (e.KeyData == Keys.PageDown) UndoRedoPanel.ButtonUndoPerformClick();
            if (e.KeyData == Keys.PageUp) UndoRedoPanel.ButtonRedoPerformClick();
            if (e.KeyData == Keys.Home) UndoRedoPanel.GoToFirst();
            if (e.KeyData == Keys.End) UndoRedoPanel.GoToLast();
        }

        void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;
            // Each new measurement begins with a reset undo/redo panel.
            UndoRedoPanel.Reset();
        }

        void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Restores the start text, image and Tag so the next click or Space requests a start
            // again. SetStop then tells the undo/redo panel that the measurement has ended.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            UndoRedoPanel.SetStop();
        }

        void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Restores the start look after a failure, but unlike a normal stop it makes no
            // SetStop call on the undo/redo panel.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }


        void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            // This handler skips the IsEventHandlersEnabled check, so each data notification
            // advances the undo/redo index even while the panel has no parent.
            UndoRedoPanel.IncreaseIndex();
        }

        void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;
            // Keeps ButtonStartStop usable only while a device is reported as connected.
            ButtonStartStop.Enabled = e.IsConnected;
        }


        #endregion Methods 



    }
}
