/*
 * Builds a toolbar with a start/stop button, seven radio buttons that choose a cylinder view mode,
 * an undo/redo panel, save-screen and help buttons and an RPM indicator, and re-raises their
 * clicks as its own events. The constructor also subscribes to EventManager's key-command and
 * signal-manager events, but every one of those handlers returns early unless
 * IsEventHandlersEnabled is true, which the ParentChanged handler sets only while the panel has a
 * parent. The start/stop state lives in the button's Tag string: a click moves it from "Start" to
 * "Stop", and only the measurement stop and fail handlers move it back. Each measurement data
 * packet updates the RPM indicator and advances the undo/redo index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelToolsDistributorDemo : Panel
    {
        #region Fields

        /// <summary>
        /// Gate for the EventManager handlers; it starts false, so keys and measurement events
        /// received before the panel is placed in a parent have no effect.
        /// </summary>
        private bool IsEventHandlersEnabled = false;

        private Button ButtonStartStop;
        private RadioButton RbParade, RbRaster, RbOverlay, RbSingle1, RbSingle2, RbSingle3, RbSingle4;
        private UndoRedoPanel UndoRedoPanel;
        private Button ButtonSaveScreen, ButtonHelp;
        private IndicatorRPM IndicatorRpm;

        /// <summary>
        /// BmpStart and BmpStop are loaded once and kept so the button image can be swapped back
        /// and forth between the two states without reloading the resources.
        /// </summary>
        private Image BmpStart;
        private Image BmpStop;

        #endregion

        #region Constructor

        public PanelToolsDistributorDemo()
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
            IndicatorRpm = new IndicatorRPM();

            // One ToolTip serves every control: each control sets its own text on MouseEnter and
            // clears it with null on MouseLeave.
            ToolTip toolTip = new ToolTip();

            // Loads embedded bitmaps whose resource names are scoped by the namespace of the given
            // type.
            BmpStart = new Bitmap(typeof(PanelToolsDistributorDemo), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsDistributorDemo), "Pictures.Stop.png");

            // Start / Stop
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // The Tag string is the state that ButtonStartStop_Click switches on, so the text,
            // image and Tag must always be changed together.
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            ButtonStartStop.Size = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            ButtonStartStop.Click += ButtonStartStop_Click;
            ButtonStartStop.MouseEnter += (sender, e) => toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText);
            ButtonStartStop.MouseLeave += (sender, e) => toolTip.SetToolTip(ButtonStartStop, null);

            // Parade
            RbParade.Name = "RbParade";
            RbParade.Image = new Bitmap(typeof(PanelToolsDistributorDemo), "Pictures.Parade.png");
            RbParade.Appearance = Appearance.Button;
            // Parade is checked before CheckedChanged is subscribed, so no ViewChanged is raised
            // during construction, and it matches the Parade fallback in
            // RadioButton_CheckedChanged.
            RbParade.Checked = true;
            RbParade.Size = new Size(36, 36);
            // Controls are laid out left to right from the previous control's Left + Width: 16 +
            // 120 + 8 puts Parade at x = 144, then Raster at 182 and Overlay at 220, each 36
            // pixels wide with a 2 pixel gap.
            RbParade.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
            // All seven radio buttons share this panel as their parent, so WinForms treats them as
            // one exclusive group, and checking one unchecks the one before it.
            RbParade.CheckedChanged += RadioButton_CheckedChanged;
            RbParade.MouseEnter += (sender, e) => toolTip.SetToolTip(RbParade, AppStrings.PanelToolsIgnitionRbParadeTtText);
            RbParade.MouseLeave += (sender, e) => toolTip.SetToolTip(RbParade, null);

            // Raster
            RbRaster.Name = "RbRaster";
            RbRaster.Image = new Bitmap(typeof(PanelToolsDistributorDemo), "Pictures.Raster.png");
            RbRaster.Appearance = Appearance.Button;
            RbRaster.Checked = false;
            RbRaster.Size = new Size(36, 36);
            RbRaster.Location = new Point(RbParade.Left + RbParade.Width + 2, 6);
            RbRaster.CheckedChanged += RadioButton_CheckedChanged;
            RbRaster.MouseEnter += (sender, e) => toolTip.SetToolTip(RbRaster, AppStrings.PanelToolsIgnitionRbRasterTtText);
            RbRaster.MouseLeave += (sender, e) => toolTip.SetToolTip(RbRaster, null);

            // Overlay
            RbOverlay.Name = "RbOverlay";
            RbOverlay.Image = new Bitmap(typeof(PanelToolsDistributorDemo), "Pictures.Overlay.png");
            RbOverlay.Appearance = Appearance.Button;
            RbOverlay.Checked = false;
            RbOverlay.Size = new Size(36, 36);
            RbOverlay.Location = new Point(RbRaster.Left + RbRaster.Width + 2, 6);
            RbOverlay.CheckedChanged += RadioButton_CheckedChanged;
            RbOverlay.MouseEnter += (sender, e) => toolTip.SetToolTip(RbOverlay, AppStrings.PanelToolsIgnitionRbOverlayTtText);
            RbOverlay.MouseLeave += (sender, e) => toolTip.SetToolTip(RbOverlay, null);

            // Single 1
            RbSingle1.Name = "RbSingle1";
            RbSingle1.Text = "1";
            RbSingle1.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle1.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            RbSingle1.ForeColor = AppMainForm.ColorMain;
            RbSingle1.Appearance = Appearance.Button;
            RbSingle1.Checked = false;
            // The four 18x18 single-cylinder buttons form a 2x2 grid in the same 36x36 cell as the
            // large buttons: 1 at (258, 6), 2 at (276, 6), 3 at (258, 24), 4 at (276, 24).
            RbSingle1.Size = new Size(18, 18);
            RbSingle1.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, 6);
            RbSingle1.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle1.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle1, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle1.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle1, null);

            // Single 2
            RbSingle2.Name = "RbSingle2";
            RbSingle2.Text = "2";
            RbSingle2.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle2.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            RbSingle2.ForeColor = AppMainForm.ColorMain;
            RbSingle2.Appearance = Appearance.Button;
            RbSingle2.Checked = false;
            RbSingle2.Size = new Size(18, 18);
            RbSingle2.Location = new Point(RbSingle1.Left + RbSingle1.Width, 6);
            RbSingle2.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle2.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle2, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle2.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle2, null);

            // Single 3
            RbSingle3.Name = "RbSingle3";
            RbSingle3.Text = "3";
            RbSingle3.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle3.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            RbSingle3.ForeColor = AppMainForm.ColorMain;
            RbSingle3.Appearance = Appearance.Button;
            RbSingle3.Checked = false;
            RbSingle3.Size = new Size(18, 18);
            // RbSingle1.Bottom is 6 + 18 = 24, which places the second row directly under the
            // first.
            RbSingle3.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, RbSingle1.Bottom);
            RbSingle3.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle3.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle3, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle3.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle3, null);

            // Single 4
            RbSingle4.Name = "RbSingle4";
            RbSingle4.Text = "4";
            RbSingle4.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle4.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            RbSingle4.ForeColor = AppMainForm.ColorMain;
            RbSingle4.Appearance = Appearance.Button;
            RbSingle4.Checked = false;
            RbSingle4.Size = new Size(18, 18);
            RbSingle4.Location = new Point(RbSingle3.Left + RbSingle3.Width, RbSingle2.Bottom);
            RbSingle4.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle4.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle4, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle4.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle4, null);

            // Undo / Redo
            UndoRedoPanel.Location = new Point(RbSingle2.Left + RbSingle2.Width + 8, 6);
            UndoRedoPanel.UndoRedoClick += UndoRedoPanel_UndoRedoClick;

            // Save screen
            ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsDistributorDemo), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
            ButtonSaveScreen.Click += ButtonSaveScreen_Click;
            ButtonSaveScreen.MouseEnter += (sender, e) => toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText);
            ButtonSaveScreen.MouseLeave += (sender, e) => toolTip.SetToolTip(ButtonSaveScreen, null);

            // Help
            ButtonHelp.Image = new Bitmap(typeof(PanelToolsDistributorDemo), "Pictures.Help.png");
            ButtonHelp.Size = new Size(36, 36);
            ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click += ButtonHelp_Click;
            ButtonHelp.MouseEnter += (sender, e) => toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText);
            ButtonHelp.MouseLeave += (sender, e) => toolTip.SetToolTip(ButtonHelp, null);

            // The indicator gets no location here; OnResize positions it against the right edge.
            IndicatorRpm.Value = 0;

            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            Left = 4;

            // ParentChanged turns the EventManager handlers on or off as the panel is attached or
            // detached.
            ParentChanged += PanelToolsDistributor_ParentChanged;

            // Subscribe
            EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
            EventManager.SignalManagerMeasurementStart += EventManager_SignalManagerMeasurementStart;
            EventManager.SignalManagerMeasurementStop += EventManager_SignalManagerMeasurementStop;
            EventManager.SignalManagerMeasurementFail += EventManager_SignalManagerMeasurementFail;
            EventManager.SignalManagerMeasurementData += EventManager_SignalManagerMeasurementData;
            EventManager.SignalManagerDeviceChanged += EventManager_SignalManagerDeviceChanged;

            // Controls are added only after every size and location is set, including the relative
            // positions computed from earlier controls.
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

        #endregion
        #region Event Handlers

        #region StartStopClick

        public event StartStopClickEventHandler StartStopClick;
        private void OnStartStopClick(StartStopClickEventArgs e)
        {
            // Checking for null avoids invoking an event that has no subscribers, which would
            // throw.
            if (StartStopClick != null) StartStopClick(this, e);
        }

        #endregion
        #region UndoRedoClick

        public event UndoRedoClickEventHandler UndoRedoClick;
        private void OnUndoRedoClick(UndoRedoClickEventArgs e)
        {
            if (UndoRedoClick != null) UndoRedoClick(this, e);
        }

        #endregion
        #region ViewChanged

        public event ViewChangedEventHandler ViewChanged;
        private void OnViewChanged(ViewChangedEventArgs e)
        {
            if (ViewChanged != null) ViewChanged(this, e);
        }

        #endregion
        #region SaveScreenClick

        public event System.EventHandler SaveScreenClick;
        private void OnSaveScreenClick()
        {
            // Unlike the other events, SaveScreenClick passes the save button itself as sender
            // rather than this panel.
            if (SaveScreenClick != null) SaveScreenClick(ButtonSaveScreen, new System.EventArgs());
        }

        #endregion
        #region HelpClick

        public event System.EventHandler HelpClick;
        private void OnHelpClick()
        {
            if (HelpClick != null) HelpClick(this, new System.EventArgs());
        }

        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Keeps the indicator 30 pixels from the right edge on every resize: with Width 800
            // and an indicator 200 wide, it sits at x = 570.
            IndicatorRpm.Location = new Point((Width - IndicatorRpm.Width - 30), 6);
        }

        #endregion
        #region GUI Event Handlers

        /// <summary>
        /// Reads the state from Tag, updates the button where needed and raises StartStopClick with
        /// status true for a start request or false for a stop request.
        /// </summary>
        private void ButtonStartStop_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            if (b != null)
            {
                bool status;
                switch ((string)b.Tag)
                {
                    case "Start":
                        {
                            status = true;
                            ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                            ButtonStartStop.Tag = "Stop";
                            ButtonStartStop.Image = BmpStop;
                            break;
                        }
                    // The Stop case leaves the text, Tag and image unchanged, so the button shows
                    // Stop until a measurement stop or fail event resets it to Start.
                    case "Stop":
                        {
                            status = false;
                            break;
                        }

                    // A Tag that is neither "Start" nor "Stop", including null, is treated as a
                    // start request.
                    default:
                        {
                            status = true;
                            ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                            ButtonStartStop.Tag = "Stop";
                            ButtonStartStop.Image = BmpStop;
                            break;
                        }
                }
                OnStartStopClick(new StartStopClickEventArgs(status));
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the button being unchecked and for the one being checked;
        /// acting only when Checked is true raises one ViewChanged per switch.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                if (rb.Checked)
                {
                    // A name that matches no case falls back to Parade.
                    CylViewMode viewMode = CylViewMode.Parade;
                    switch (rb.Name)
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
        }

        /// <summary>
        /// Translates the nested UndoRedoPanel event args into this panel's own
        /// UndoRedoClickEventArgs, passing on only the Index.
        /// </summary>
        private void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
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

        #endregion

        #region PanelToolsDistributor Event Handler

        /// <summary>
        /// On attach, the handlers are enabled, the undo/redo history is cleared and the start
        /// button is re-enabled even if the device is not connected; a later DeviceChanged event
        /// sets it to match the connection. On detach, the handlers are disabled.
        /// </summary>
        private void PanelToolsDistributor_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                IsEventHandlersEnabled = true;

                UndoRedoPanel.Reset();

                ButtonStartStop.Enabled = true;
            }
            else
            {
                IsEventHandlersEnabled = false;
            }
        }

        #endregion
        #region EventManager Event Handlers

        /// <summary>
        /// KeyData includes modifier keys, so each test matches only the bare key; for example,
        /// Shift+H does not cycle the view. PerformClick goes through the same click paths as the
        /// mouse, so StartStopClick and ViewChanged are raised by the existing handlers.
        /// </summary>
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            if (e.KeyData == Keys.Space) ButtonStartStop.PerformClick();
            if (e.KeyData == Keys.D1 || e.KeyData == Keys.NumPad1) RbSingle1.PerformClick();
            if (e.KeyData == Keys.D2 || e.KeyData == Keys.NumPad2) RbSingle2.PerformClick();
            if (e.KeyData == Keys.D3 || e.KeyData == Keys.NumPad3) RbSingle3.PerformClick();
            if (e.KeyData == Keys.D4 || e.KeyData == Keys.NumPad4) RbSingle4.PerformClick();
            // H cycles the views in a fixed order: Parade, Raster, Overlay, Single1 to Single4,
            // then back to Parade. The else-if chain advances exactly one step per key press.
            if (e.KeyData == Keys.H)
            {
                if (RbParade.Checked) RbRaster.PerformClick();
                else if (RbRaster.Checked) RbOverlay.PerformClick();
                else if (RbOverlay.Checked) RbSingle1.PerformClick();
                else if (RbSingle1.Checked) RbSingle2.PerformClick();
                else if (RbSingle2.Checked) RbSingle3.PerformClick();
                else if (RbSingle3.Checked) RbSingle4.PerformClick();
                else if (RbSingle4.Checked) RbParade.PerformClick();
            }
            // Page Down (Keys.Next) steps undo and Page Up (Keys.Prior) steps redo; Home and End
            // jump to the first and last entry.
            if (e.KeyData == Keys.Next) UndoRedoPanel.ButtonUndoPerformClick();
            if (e.KeyData == Keys.Prior) UndoRedoPanel.ButtonRedoPerformClick();
            if (e.KeyData == Keys.Home) UndoRedoPanel.GoToFirst();
            if (e.KeyData == Keys.End) UndoRedoPanel.GoToLast();
        }

        /// <summary>
        /// A new measurement clears the undo/redo history, so indices count packets from this
        /// start.
        /// </summary>
        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            UndoRedoPanel.Reset();

        }

        /// <summary>
        /// Returns the button to its Start state and tells the undo/redo panel that recording has
        /// stopped.
        /// </summary>
        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e) // SignalManager
        {
            if (!IsEventHandlersEnabled) return;

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;

            UndoRedoPanel.SetStop();
        }

        /// <summary>
        /// Restores the Start state like a normal stop but does not call UndoRedoPanel.SetStop.
        /// </summary>
        private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e) // SignalManager
        {
            if (!IsEventHandlersEnabled) return;

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        /// <summary>
        /// Each data packet updates the RPM readout and advances the undo/redo index by one, so the
        /// index follows the number of packets received since the last reset.
        /// </summary>
        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e) // SignalManager
        {
            if (!IsEventHandlersEnabled) return;

            IndicatorRpm.Value = e.Packet.RPM;

            UndoRedoPanel.IncreaseIndex();
        }

        /// <summary>
        /// The start button is usable only while a device is reported as connected.
        /// </summary>
        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e) // SignalManager
        {
            if (!IsEventHandlersEnabled) return;
            ButtonStartStop.Enabled = e.IsConnected;
        }

        #endregion
    }
}
