/*
 * Builds the toolbar for a two-channel coil-on-plug view and turns its controls into higher-level
 * events: start/stop, view mode, undo/redo index, save screen and help. The constructor lays the
 * controls out left to right, placing each from the previous one's right edge, and subscribes to
 * static EventManager signals. Those signals only take effect while the panel has a parent, which
 * a flag tracks through ParentChanged. The start/stop button's Tag holds its state: a click flips
 * it to Stop, but only the measurement stop or fail signals turn it back to Start. Measurement
 * data drives the RPM indicator and advances the undo/redo panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelToolsCoilOnPlug2Ch : Panel
    {
        /// <summary>
        /// Raised with true when the button was in its Start state and false when it was in its
        /// Stop state; see ButtonStartStop_Click.
        /// </summary>
        public event StartStopClickEventHandler StartStopClick;
        public event ViewChangedEventHandler ViewChanged;
        public event UndoRedoClickEventHandler UndoRedoClick;
        public event EventHandler SaveScreenClick;
        public event EventHandler HelpClick;

        /// <summary>
        /// Kept as fields, unlike the other images, because the start/stop button swaps between
        /// these two on every state change.
        /// </summary>
        private readonly Bitmap BmpStart;
        private readonly Bitmap BmpStop;

        private readonly Button ButtonStartStop;
        private readonly RadioButton RbParade;
        private readonly RadioButton RbRaster;
        private readonly RadioButton RbOverlay;
        private readonly RadioButton RbSingle1;
        private readonly RadioButton RbSingle2;
        private readonly UndoRedoPanel UndoRedoPanel;
        private readonly Button ButtonSaveScreen;
        private readonly Button ButtonHelp;

        private readonly IndicatorRPM IndicatorRpm;

        /// <summary>
        /// Gates every EventManager handler below. The static subscriptions made in the constructor
        /// are never removed, so without this flag a detached panel would still react to keys and
        /// measurement signals. Only ParentChanged sets it.
        /// </summary>
        bool IsEventHandlersEnabled = false;

        public PanelToolsCoilOnPlug2Ch()
        {
            ButtonStartStop = new Button();
            RbParade = new RadioButton();
            RbRaster = new RadioButton();
            RbOverlay = new RadioButton();
            RbSingle1 = new RadioButton();
            RbSingle2 = new RadioButton();
            UndoRedoPanel = new UndoRedoPanel();
            ButtonSaveScreen = new Button();
            ButtonHelp = new Button();

            IndicatorRpm = new IndicatorRPM();

            // One ToolTip is shared by all controls through the lambdas below; each MouseEnter
            // sets that control's text and each MouseLeave clears it with null.
            ToolTip toolTip = new ToolTip();
            // Bitmap(Type, string) loads an embedded manifest resource whose name is prefixed with
            // the type's namespace, so these names are relative to IXVOTIX.
            BmpStart = new Bitmap(typeof(PanelToolsCoilOnPlug2Ch), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsCoilOnPlug2Ch), "Pictures.Stop.png");

            // 
            // Common part
            // 

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // The Tag string is the button's state: "Start" means the next click starts a
            // measurement, "Stop" means it stops one.
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            ButtonStartStop.Size = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12, FontStyle.Bold);
            ButtonStartStop.Click += new EventHandler(ButtonStartStop_Click);
            ButtonStartStop.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText); });
            ButtonStartStop.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonStartStop, null); });

            RbParade.Name = "RbParade";
            RbParade.Image = new Bitmap(typeof(PanelToolsCoilOnPlug2Ch), "Pictures.Parade.png");
            RbParade.Appearance = Appearance.Button;
            // Set before CheckedChanged is hooked up a few lines below, so the initial Parade
            // selection raises no ViewChanged.
            RbParade.Checked = true;
            RbParade.Size = new Size(36, 36);
            // Controls are chained from the start button: 16 + 120 + 8 puts Parade at x = 144,
            // then 2-pixel gaps put Raster at 182 and Overlay at 220.
            RbParade.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
            RbParade.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbParade.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(RbParade, AppStrings.PanelToolsIgnitionRbParadeTtText); });
            RbParade.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(RbParade, null); });

            RbRaster.Name = "RbRaster";
            RbRaster.Image = new Bitmap(typeof(PanelToolsCoilOnPlug2Ch), "Pictures.Raster.png");
            RbRaster.Appearance = Appearance.Button;
            RbRaster.Checked = false;
            RbRaster.Size = new Size(36, 36);
            RbRaster.Location = new Point(RbParade.Left + RbParade.Width + 2, 6);
            RbRaster.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbRaster.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(RbRaster, AppStrings.PanelToolsIgnitionRbRasterTtText); });
            RbRaster.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(RbRaster, null); });

            RbOverlay.Name = "RbOverlay";
            RbOverlay.Image = new Bitmap(typeof(PanelToolsCoilOnPlug2Ch), "Pictures.Overlay.png");
            RbOverlay.Appearance = Appearance.Button;
            RbOverlay.Checked = false;
            RbOverlay.Size = new Size(36, 36);
            RbOverlay.Location = new Point(RbRaster.Left + RbRaster.Width + 2, 6);
            RbOverlay.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbOverlay.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(RbOverlay, AppStrings.PanelToolsIgnitionRbOverlayTtText); });
            RbOverlay.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(RbOverlay, null); });

            RbSingle1.Name = "RbSingle1";
            RbSingle1.Text = "A";
            RbSingle1.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle1.Font = new Font("Tahoma", 9, FontStyle.Bold);
            RbSingle1.ForeColor = AppMainForm.ColorMain;
            RbSingle1.Appearance = Appearance.Button;
            RbSingle1.Checked = false;
            RbSingle1.Size = new Size(18, 36);
            RbSingle1.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, 6);
            RbSingle1.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle1.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(RbSingle1, AppStrings.PanelToolsIgnitionButtonSingleTtText); });
            RbSingle1.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(RbSingle1, null); });

            RbSingle2.Name = "RbSingle2";
            RbSingle2.Text = "B";
            RbSingle2.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle2.Font = new Font("Tahoma", 9, FontStyle.Bold);
            RbSingle2.ForeColor = AppMainForm.ColorMain;
            RbSingle2.Appearance = Appearance.Button;
            RbSingle2.Checked = false;
            RbSingle2.Size = new Size(18, 36);
            // The A and B buttons are half width and sit flush: Single1 at x = 258, Single2 at
            // 276, then an 8-pixel gap puts the undo/redo panel at 302.
            RbSingle2.Location = new Point(RbSingle1.Left + RbSingle1.Width, 6);
            RbSingle2.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle2.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(RbSingle2, AppStrings.PanelToolsIgnitionButtonSingleTtText); });
            RbSingle2.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(RbSingle2, null); });

            // The save button below is placed from the undo/redo panel's Width as it stands at
            // this point in construction.
            UndoRedoPanel.Location = new Point(RbSingle2.Left + RbSingle2.Width + 8, 6);
            UndoRedoPanel.UndoRedoClick += new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);

            ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsCoilOnPlug2Ch), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
            ButtonSaveScreen.Click += new EventHandler(ButtonSaveScreen_Click);
            ButtonSaveScreen.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText); });
            ButtonSaveScreen.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonSaveScreen, null); });

            ButtonHelp.Image = new Bitmap(typeof(PanelToolsCoilOnPlug2Ch), "Pictures.Help.png");
            ButtonHelp.Size = new Size(36, 36);
            ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            ButtonHelp.MouseEnter += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText); });
            ButtonHelp.MouseLeave += new EventHandler((sender, e) => { toolTip.SetToolTip(ButtonHelp, null); });

            // Starts at zero; afterwards only measurement data packets change it.
            IndicatorRpm.Value = 0;

            // 
            // Panel
            // 
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            Left = 4;

            // 
            // AppMainForm common part
            // 
            ParentChanged += new EventHandler(PanelToolsCoilOnPlug_ParentChanged);

            // Subscribed once per instance and never removed; each handler first checks
            // IsEventHandlersEnabled.
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);

            EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);

            EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
            EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);

            // 
            // Add controls
            // 
            Controls.Add(ButtonStartStop);
            Controls.Add(RbParade);
            Controls.Add(RbRaster);
            Controls.Add(RbOverlay);
            Controls.Add(RbSingle1);
            Controls.Add(RbSingle2);
            Controls.Add(UndoRedoPanel);
            Controls.Add(ButtonSaveScreen);
            Controls.Add(ButtonHelp);
            Controls.Add(IndicatorRpm);
        }

        /// <summary>
        /// Keeps the RPM indicator 30 pixels from the right edge on every resize: with Width 800
        /// and an indicator 100 wide it lands at x = 670.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            IndicatorRpm.Location = new Point(Width - IndicatorRpm.Width - 30, 6);
        }

        private void OnStartStopClick(StartStopClickEventArgs e)
        {
            if (StartStopClick != null)
                StartStopClick(this, e);
        }

        private void OnViewChanged(ViewChangedEventArgs e)
        {
            if (ViewChanged != null)
                ViewChanged(this, e);
        }

        private void OnUndoRedoClick(UndoRedoClickEventArgs e)
        {
            if (UndoRedoClick != null)
                UndoRedoClick(this, e);
        }

        /// <summary>
        /// Unlike the other raisers, this passes the save button rather than the panel as sender.
        /// </summary>
        private void OnSaveScreenClick()
        {
            if (SaveScreenClick != null)
                SaveScreenClick(ButtonSaveScreen, new EventArgs());
        }

        private void OnHelpClick()
        {
            if (HelpClick != null)
                HelpClick(this, new EventArgs());
        }

        /// <summary>
        /// Any Tag other than "Stop", including null, falls into the Start branch. Only that branch
        /// changes the button's look; a Stop click leaves it showing Stop until the measurement
        /// stop or fail signal restores Start.
        /// </summary>
        private void ButtonStartStop_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                bool IsStart;

                switch ((string)button.Tag)
                {
                    case "Start":
                    default:
                        IsStart = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;

                    case "Stop":
                        IsStart = false;
                        break;
                }

                OnStartStopClick(new StartStopClickEventArgs(IsStart));
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the button losing the check and for the one gaining it;
        /// filtering on Checked raises ViewChanged once per switch, for the newly selected button.
        /// The mode is found from the Name set in the constructor, and an unknown name falls back
        /// to Parade.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null && radioButton.Checked)
            {
                CylViewMode mode = CylViewMode.Parade;

                switch (radioButton.Name)
                {
                    case "RbParade":
                        mode = CylViewMode.Parade;
                        break;

                    case "RbRaster":
                        mode = CylViewMode.Raster;
                        break;

                    case "RbOverlay":
                        mode = CylViewMode.Overlay;
                        break;

                    case "RbSingle1":
                        mode = CylViewMode.Single1;
                        break;

                    case "RbSingle2":
                        mode = CylViewMode.Single2;
                        break;

                    default:
                        break;
                }

                OnViewChanged(new ViewChangedEventArgs(mode));
            }
        }

        /// <summary>
        /// Re-wraps the nested UndoRedoPanel argument type into this namespace's
        /// UndoRedoClickEventArgs, carrying the same Index.
        /// </summary>
        void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
        {
            OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
        }

        private void ButtonSaveScreen_Click(object sender, EventArgs e)
        {
            OnSaveScreenClick();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            OnHelpClick();
        }

        /// <summary>
        /// Attaching resets the undo/redo panel and syncs the start button with the current
        /// connection state, because device-changed signals that arrived while detached were
        /// ignored.
        /// </summary>
        private void PanelToolsCoilOnPlug_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;
                UndoRedoPanel.Reset();

                ButtonStartStop.Enabled = AppMainForm.IsDeviceConnected;
            }
            else
                IsEventHandlersEnabled = false;
        }

        /// <summary>
        /// KeyData includes modifiers, so only unmodified keys match; Shift+A, for example, does
        /// nothing. Actions go through PerformClick so they follow the same path as a mouse click
        /// and raise the same events.
        /// </summary>
        void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            if (e.KeyData == Keys.Space)
                ButtonStartStop.PerformClick();

            if (e.KeyData == Keys.A)
                RbSingle1.PerformClick();

            if (e.KeyData == Keys.B)
                RbSingle2.PerformClick();

            // H cycles the view: Parade, Raster, Overlay, A, B, then back to Parade. The else-if
            // chain means at most one button is clicked per key press.
            if (e.KeyData == Keys.H)
            {
                if (RbParade.Checked)
                    RbRaster.PerformClick();
                else if (RbRaster.Checked)
                    RbOverlay.PerformClick();
                else if (RbOverlay.Checked)
                    RbSingle1.PerformClick();
                else if (RbSingle1.Checked)
                    RbSingle2.PerformClick();
                else if (RbSingle2.Checked)
                    RbParade.PerformClick();
            }

            // PageDown and PageUp step through the undo/redo history; Home and End jump to its
            // first and last entries.
            if (e.KeyData == Keys.PageDown)
                UndoRedoPanel.ButtonUndoPerformClick();

            if (e.KeyData == Keys.PageUp)
                UndoRedoPanel.ButtonRedoPerformClick();

            if (e.KeyData == Keys.Home)
                UndoRedoPanel.GoToFirst();

            if (e.KeyData == Keys.End)
                UndoRedoPanel.GoToLast();
        }

        /// <summary>
        /// A new measurement clears the undo/redo history before data packets start advancing it.
        /// </summary>
        void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            UndoRedoPanel.Reset();
        }

        /// <summary>
        /// Returns the start button to its Start state, undoing what ButtonStartStop_Click set, and
        /// tells the undo/redo panel that the measurement has stopped.
        /// </summary>
        void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;

            UndoRedoPanel.SetStop();
        }

        /// <summary>
        /// Restores the Start state like a normal stop, but does not call UndoRedoPanel.SetStop.
        /// </summary>
        void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        /// <summary>
        /// Each packet updates the RPM readout and calls IncreaseIndex once, so the undo/redo panel
        /// advances one step per packet.
        /// </summary>
        void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            IndicatorRpm.Value = e.Packet.RPM;

            UndoRedoPanel.IncreaseIndex();
        }

        /// <summary>
        /// Start is enabled only while a device is connected; ParentChanged applies the same rule
        /// when the panel is attached.
        /// </summary>
        void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;

            ButtonStartStop.Enabled = e.IsConnected;
        }
    }
}
