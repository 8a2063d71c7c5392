/*
 * Provides a toolbar panel with start/stop, undo/redo, phase, save-screen and help controls, and
 * turns their clicks into public events for the form that hosts it. It listens to the static
 * EventManager for main-form key commands and for measurement start, stop, failure, data and
 * device changes. Every one of those handlers except the data handler runs only while
 * IsEventHandlersEnabled is true, and that flag tracks whether the panel currently has a parent.
 * The start/stop button's Tag string records the next requested action. A click moves the Tag to
 * "Stop", and only a stop or failure notification returns it to "Start".
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace IXVOTIX
{
    public class PanelToolsSparkscopeDemo : Panel
    {
        #region Fields (8) 

        /// <summary>
        /// False until ParentChanged sees a parent. Because the EventManager subscriptions made in
        /// the constructor stay in place, this flag is what keeps a detached panel from reacting.
        /// </summary>
        private bool IsEventHandlersEnabled = false;

        private Button ButtonStartStop;

        private UndoRedoPanel UndoRedoPanel;
        private Button ButtonPhase;
        private Button ButtonSaveScreen;

        private Button ButtonHelp;

        /// <summary>
        /// Created once from embedded resources and swapped onto ButtonStartStop whenever it
        /// changes between its start and stop appearance.
        /// </summary>
        private Bitmap BmpStart;

        private Bitmap BmpStop;

        #endregion Fields 

        #region Constructors (1) 

        public PanelToolsSparkscopeDemo()
        {
            ButtonStartStop = new Button();


            UndoRedoPanel = new UndoRedoPanel();
            ButtonPhase = new Button();
            ButtonSaveScreen = new Button();
            ButtonHelp = new Button();

            // A single ToolTip serves every button: MouseEnter assigns that button's text and
            // MouseLeave clears it by passing null.
            ToolTip toolTip = new ToolTip();

            BmpStart = new Bitmap(typeof(PanelToolsSparkscopeDemo), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsSparkscopeDemo), "Pictures.Stop.png");

            //
            // ButtonStartStop
            //
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // The Tag acts as a state key for ButtonStartStop_Click, where "Start" means a click
            // will request a start.
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            // Remains disabled until the panel gets a parent or a device-changed notification
            // arrives; either one copies the connection status into it.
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
            // The undo/redo panel's clicks are forwarded outward as this panel's UndoRedoClick.
            UndoRedoPanel.UndoRedoClick += new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);
            //
            // ButtonPhase
            //
            ButtonPhase.ForeColor = AppMainForm.ColorMain;
            ButtonPhase.Text = "720°";
            ButtonPhase.TextAlign = ContentAlignment.MiddleCenter;
            ButtonPhase.Font = new Font("MS Sans Serif", 8, FontStyle.Bold);
            ButtonPhase.Size = new Size(36, 36);
            // Positions are chained, each computed from the previous control, so the order of
            // these statements matters. ButtonStartStop at x 16 plus width 120 plus an 8-pixel gap
            // puts the undo/redo panel at x 144, and ButtonPhase follows 8 pixels after it.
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
            ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsSparkscopeDemo), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            // Right is Left plus Width, so this and the ButtonHelp line each leave 2 pixels after
            // a 36-pixel-wide button.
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
            ButtonHelp.Image = new Bitmap(typeof(PanelToolsSparkscopeDemo), "Pictures.Help.png");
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
            // PanelToolsSparkscopeDemo
            //
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            Left = 4;
            ParentChanged += new EventHandler(PanelToolsSparkscope_ParentChanged);
            // The subscriptions go to the static EventManager and are tied to this instance. Every
            // handler here except the measurement-data one returns early while
            // IsEventHandlersEnabled is false.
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
        /// Its argument is true for a start request and false for a stop request.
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
                // The phase and save-screen events report their button as sender, while the
                // start/stop, undo/redo and help events report the panel.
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
            // Non-Button senders are ignored; the sender's Tag chooses the requested state.
            if (sender as Button != null)
            {
                Button button = sender as Button;

                bool newStartStopState;
                // For example, Tag "Start" leads to Tag "Stop", the stop text and image, and a
                // StartStopClick with true. A following click reads "Stop" and raises false but
                // leaves the stop look in place.
                switch ((string)button.Tag)
                {
                    case "Start":
                        newStartStopState = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    case "Stop":
                        // No visual change happens on this branch; the start look comes back only
                        // from the MeasurementStop or MeasurementFail handlers.
                        newStartStopState = false;
                        break;
                    // A null or unrecognised Tag falls here and behaves like "Start".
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
        /// Only the Index is carried over, wrapped in this class's own UndoRedoClickEventArgs type.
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
            // On attach, the panel turns its handlers on and resets the undo/redo panel. It then
            // reads AppMainForm.IsDeviceConnected directly, because device changes that came in
            // while it was detached were skipped.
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

            // Matching uses the full KeyData, so a modified key such as Shift+Space is not caught.
            // Space and F2 go through PerformClick and so follow the mouse-click paths. PageDown
            // and PageUp perform undo and redo, and Home and End go to the first and last entries.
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

            // Starting a measurement resets the undo/redo panel.
            UndoRedoPanel.Reset();
        }

        void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Puts back the start text, image and Tag so the next click or Space asks for a start.
            // SetStop then marks the end of the measurement for the undo/redo panel.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            UndoRedoPanel.SetStop();
        }

        void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // After a failure only the start look is restored; unlike a normal stop, SetStop is
            // not called on the undo/redo panel.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }


        void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            // With no IsEventHandlersEnabled check here, each data notification increments the
            // undo/redo index even while the panel has no parent.
            UndoRedoPanel.IncreaseIndex();
        }

        void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;
            // ButtonStartStop follows the reported connection state, enabled only while a device
            // is connected.
            ButtonStartStop.Enabled = e.IsConnected;
        }


        #endregion Methods 



    }
}
