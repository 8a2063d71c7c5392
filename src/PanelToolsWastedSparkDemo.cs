/*
 * Builds a toolbar panel for the wasted-spark demo: a start/stop button, seven view-mode radio
 * buttons, an undo/redo strip, save-screen and help buttons, and an RPM indicator. Clicks on these
 * controls are turned into the panel's own public events, so the owner never touches the child
 * controls. The panel also listens to global EventManager events for key commands, measurement
 * start/stop/fail/data and device changes, but those handlers act only while the panel sits in a
 * parent, which ParentChanged tracks in one flag. The start/stop state lives in the button's Tag
 * string: a click moves it from "Start" to "Stop", and it goes back to "Start" only when a
 * measurement stop or fail event arrives.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelToolsWastedSparkDemo : Panel
    {
        /// <summary>
        /// Gates every EventManager handler below. It stays false until ParentChanged sees a
        /// non-null Parent. The static subscriptions are kept while the panel is detached, so the
        /// handlers return early instead of changing controls nobody sees.
        /// </summary>
        private Boolean IsEventHandlersEnabled = false;
        private Button ButtonStartStop = new Button();
        private RadioButton RbParade = new RadioButton();
        private RadioButton RbRaster = new RadioButton();
        private RadioButton RbOverlay = new RadioButton();
        private RadioButton RbSingle1 = new RadioButton();
        private RadioButton RbSingle2 = new RadioButton();
        private RadioButton RbSingle3 = new RadioButton();
        private RadioButton RbSingle4 = new RadioButton();
        private UndoRedoPanel UndoRedoPanel = new UndoRedoPanel();
        private Button ButtonSaveScreen = new Button();
        private Button ButtonHelp = new Button();
        /// <summary>
        /// Positioned in OnResize rather than here, because its place depends on the panel's
        /// current width.
        /// </summary>
        private IndicatorRPM IndicatorRpm = new IndicatorRPM() { Value = 0 };
        /// <summary>
        /// Kept as fields so that ButtonStartStop_Click and the measurement stop/fail handlers swap
        /// between the same two instances instead of loading a new bitmap on each toggle.
        /// </summary>
        private Bitmap BmpStart = new Bitmap(typeof(PanelToolsWastedSparkDemo), "Pictures.Start.png");
        private Bitmap BmpStop = new Bitmap(typeof(PanelToolsWastedSparkDemo), "Pictures.Stop.png");

        public PanelToolsWastedSparkDemo()
        {
            // One ToolTip is shared by all controls. Each control sets its text on MouseEnter and
            // clears it on MouseLeave, so only the hovered control shows a tip.
            ToolTip toolTip = new ToolTip();

            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // The Tag string is the start/stop state read by ButtonStartStop_Click. It must match
            // the "Start" and "Stop" case labels exactly.
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            ButtonStartStop.Size = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            ButtonStartStop.Click += new EventHandler(ButtonStartStop_Click);
            ButtonStartStop.MouseEnter += (sender, e) => { toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText); };
            ButtonStartStop.MouseLeave += (sender, e) => { toolTip.SetToolTip(ButtonStartStop, null); };

            // The Name is the key RadioButton_CheckedChanged uses to pick the view mode, so
            // renaming it silently maps the button to Parade.
            RbParade.Name = "RbParade";
            RbParade.Image = new Bitmap(typeof(PanelToolsWastedSparkDemo), "Pictures.Parade.png");
            RbParade.Appearance = Appearance.Button;
            // Parade is checked before CheckedChanged is attached below, so building the panel
            // raises no ViewChanged event.
            RbParade.Checked = true;
            RbParade.Size = new Size(36, 36);
            // Each control is placed from the previous one's Left + Width, so these blocks must
            // run in this order. Example: 16 + 120 + 8 = 144 for Parade, then 144 + 36 + 2 = 182
            // for Raster and 220 for Overlay.
            RbParade.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
            RbParade.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbParade.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbParade, AppStrings.PanelToolsIgnitionRbParadeTtText); };
            RbParade.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbParade, null); };

            RbRaster.Name = "RbRaster";
            RbRaster.Image = new Bitmap(typeof(PanelToolsWastedSparkDemo), "Pictures.Raster.png");
            RbRaster.Appearance = Appearance.Button;
            RbRaster.Checked = false;
            RbRaster.Size = new Size(36, 36);
            RbRaster.Location = new Point(RbParade.Left + RbParade.Width + 2, 6);
            RbRaster.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbRaster.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbRaster, AppStrings.PanelToolsIgnitionRbRasterTtText); };
            RbRaster.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbRaster, null); };

            RbOverlay.Name = "RbOverlay";
            RbOverlay.Image = new Bitmap(typeof(PanelToolsWastedSparkDemo), "Pictures.Overlay.png");
            RbOverlay.Appearance = Appearance.Button;
            RbOverlay.Checked = false;
            RbOverlay.Size = new Size(36, 36);
            RbOverlay.Location = new Point(RbRaster.Left + RbRaster.Width + 2, 6);
            RbOverlay.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbOverlay.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbOverlay, AppStrings.PanelToolsIgnitionRbOverlayTtText); };
            RbOverlay.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbOverlay, null); };

            // The four single-cylinder buttons are 18x18 and form a 2x2 grid the size of one 36x36
            // button. Single1 is at (258, 6), Single2 at (276, 6), Single3 at (258, 24) and
            // Single4 at (276, 24), with 24 coming from RbSingle1.Bottom = 6 + 18.
            RbSingle1.Name = "RbSingle1";
            RbSingle1.Text = "1";
            RbSingle1.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle1.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            RbSingle1.ForeColor = AppMainForm.ColorMain;
            RbSingle1.Appearance = Appearance.Button;
            RbSingle1.Checked = false;
            RbSingle1.Size = new Size(18, 18);
            RbSingle1.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, 6);
            RbSingle1.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle1.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbSingle1, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
            RbSingle1.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbSingle1, null); };

            RbSingle2.Name = "RbSingle2";
            RbSingle2.Text = "2";
            RbSingle2.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle2.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            RbSingle2.ForeColor = AppMainForm.ColorMain;
            RbSingle2.Appearance = Appearance.Button;
            RbSingle2.Checked = false;
            RbSingle2.Size = new Size(18, 18);
            RbSingle2.Location = new Point(RbSingle1.Left + RbSingle1.Width, 6);
            RbSingle2.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle2.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbSingle2, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
            RbSingle2.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbSingle2, null); };

            RbSingle3.Name = "RbSingle3";
            RbSingle3.Text = "3";
            RbSingle3.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle3.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            RbSingle3.ForeColor = AppMainForm.ColorMain;
            RbSingle3.Appearance = Appearance.Button;
            RbSingle3.Checked = false;
            RbSingle3.Size = new Size(18, 18);
            // Uses Overlay's right edge again rather than Single2's, so this button starts the
            // grid's second row under Single1.
            RbSingle3.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, RbSingle1.Bottom);
            RbSingle3.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle3.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbSingle3, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
            RbSingle3.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbSingle3, null); };

            RbSingle4.Name = "RbSingle4";
            RbSingle4.Text = "4";
            RbSingle4.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle4.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            RbSingle4.ForeColor = AppMainForm.ColorMain;
            RbSingle4.Appearance = Appearance.Button;
            RbSingle4.Checked = false;
            RbSingle4.Size = new Size(18, 18);
            RbSingle4.Location = new Point(RbSingle3.Left + RbSingle3.Width, RbSingle2.Bottom);
            RbSingle4.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle4.MouseEnter += (sender, e) => { toolTip.SetToolTip(RbSingle4, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
            RbSingle4.MouseLeave += (sender, e) => { toolTip.SetToolTip(RbSingle4, null); };

            // Follows the grid's right column, so with the numbers above it starts at 276 + 18 + 8
            // = 302.
            UndoRedoPanel.Location = new Point(RbSingle2.Left + RbSingle2.Width + 8, 6);
            UndoRedoPanel.UndoRedoClick += new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);

            ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsWastedSparkDemo), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
            ButtonSaveScreen.Click += new EventHandler(ButtonSaveScreen_Click);
            ButtonSaveScreen.MouseEnter += (sender, e) => { toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText); };
            ButtonSaveScreen.MouseLeave += (sender, e) => { toolTip.SetToolTip(ButtonSaveScreen, null); };

            ButtonHelp.Image = new Bitmap(typeof(PanelToolsWastedSparkDemo), "Pictures.Help.png");
            ButtonHelp.Size = new Size(36, 36);
            ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            ButtonHelp.MouseEnter += (sender, e) => { toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText); };
            ButtonHelp.MouseLeave += (sender, e) => { toolTip.SetToolTip(ButtonHelp, null); };

            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;

            Left = 4;
            ParentChanged += new EventHandler(PanelToolsWastedSpark_ParentChanged);

            // These subscriptions to static events are made once per instance. Each handler checks
            // IsEventHandlersEnabled first.
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);
            EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
            EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);

            // All seven radio buttons share this panel as their container, which makes them one
            // mutually exclusive group: checking one unchecks the rest.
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

        //+========================================================+
        public event StartStopClickEventHandler StartStopClick;
        public event ViewChangedEventHandler ViewChanged;
        public event UndoRedoClickEventHandler UndoRedoClick;
        public event EventHandler SaveScreenClick;
        public event EventHandler HelpClick;

        //+========================================================+
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the RPM indicator 30 pixels from the right edge whatever the panel's width. It
            // runs on every resize, including the one caused by DockStyle.Fill.
            IndicatorRpm.Location = new Point(this.Width - IndicatorRpm.Width - 30, 6);
        }

        //+========================================================+
        private void OnStartStopClick(StartStopClickEventArgs e)
        {
            // Raises the event only when something has subscribed. The same pattern is used by the
            // four raisers below.
            if (StartStopClick != null)
            {
                StartStopClick(this, e);
            }
        }
        //+========================================================+
        private void OnViewChanged(ViewChangedEventArgs e)
        {
            if (ViewChanged != null)
            {
                ViewChanged(this, e);
            }
        }
        //+========================================================+
        private void OnUndoRedoClick(UndoRedoClickEventArgs e)
        {
            if (UndoRedoClick != null)
            {
                UndoRedoClick(this, e);
            }
        }
        //+========================================================+
        private void OnSaveScreenClick()
        {
            if (SaveScreenClick != null)
            {
                // Unlike the other raisers, this one passes the save button as sender, not the
                // panel.
                SaveScreenClick(ButtonSaveScreen, new EventArgs());
            }
        }
        //+========================================================+
        private void OnHelpClick()
        {
            if (HelpClick != null)
            {
                HelpClick(this, new EventArgs());
            }
        }
        //+========================================================+

        //+========================================================+
        private void ButtonStartStop_Click(object sender, EventArgs e)
        {
            // Reached from a mouse click and from the Space key via PerformClick, so both paths
            // share the same toggle logic.
            Button button = sender as Button;

            if (button != null)
            {
                Boolean startStopState;
                // A null Tag casts to a null string and falls to default, which behaves like
                // "Start".
                switch ((string)button.Tag)
                {
                    case "Start":
                        startStopState = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    // Only reports a stop request. The button keeps its Stop look until
                    // EventManager_SignalManagerMeasurementStop or
                    // EventManager_SignalManagerMeasurementFail restores Start.
                    case "Stop":
                        startStopState = false;
                        break;
                    default:
                        startStopState = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                }

                OnStartStopClick(new StartStopClickEventArgs(startStopState));
            }
        }
        //+========================================================+
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            // CheckedChanged fires both on the button losing its check and on the one gaining it.
            // The Checked filter ensures each switch raises ViewChanged exactly once.
            if (radioButton != null && radioButton.Checked)
            {
                // An unknown Name falls back to Parade because no case matches.
                CylViewMode viewMode = CylViewMode.Parade;
                switch (radioButton.Name)
                {
                    case "RbParade":    viewMode = CylViewMode.Parade;  break;
                    case "RbRaster":    viewMode = CylViewMode.Raster;  break;
                    case "RbOverlay":   viewMode = CylViewMode.Overlay; break;
                    case "RbSingle1":   viewMode = CylViewMode.Single1; break;
                    case "RbSingle2":   viewMode = CylViewMode.Single2; break;
                    case "RbSingle3":   viewMode = CylViewMode.Single3; break;
                    case "RbSingle4":   viewMode = CylViewMode.Single4; break;
                }

                OnViewChanged(new ViewChangedEventArgs(viewMode));
            }
        }
        //+========================================================+
        private void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
        {
            // Rewraps the undo/redo strip's nested event args into the panel's own
            // UndoRedoClickEventArgs, passing only the index.
            OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
        }
        //+========================================================+
        private void ButtonSaveScreen_Click(object sender, EventArgs e)
        {
            OnSaveScreenClick();
        }
        //+========================================================+
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            OnHelpClick();
        }

        //+========================================================+
        private void PanelToolsWastedSpark_ParentChanged(object sender, EventArgs e)
        {
            // Attaching to a parent enables the handlers, clears undo/redo history and re-enables
            // the start button whatever the last device state was. Detaching only disables the
            // handlers.
            if (this.Parent != null)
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

        //+========================================================+
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            // KeyData is compared for equality, so modifier combinations do not match. For
            // example, Shift+Space gives Space | Shift and starts nothing.
            if (!IsEventHandlersEnabled) { return; }

            if (e.KeyData == Keys.Space) { ButtonStartStop.PerformClick(); }

            // Clicking a radio button checks it, which fires RadioButton_CheckedChanged and raises
            // ViewChanged. Pressing the digit of the view already shown raises nothing.
            if (e.KeyData == Keys.D1 || e.KeyData == Keys.NumPad1) { RbSingle1.PerformClick(); }
            if (e.KeyData == Keys.D2 || e.KeyData == Keys.NumPad2) { RbSingle2.PerformClick(); }
            if (e.KeyData == Keys.D3 || e.KeyData == Keys.NumPad3) { RbSingle3.PerformClick(); }
            if (e.KeyData == Keys.D4 || e.KeyData == Keys.NumPad4) { RbSingle4.PerformClick(); }

            // H steps through the view modes in a ring: Parade, Raster, Overlay, Single1 to
            // Single4, then back to Parade. If no radio button is checked, nothing happens.
            if (e.KeyData == Keys.H)
            {
                if (RbParade.Checked)       { RbRaster.PerformClick();   }
                else if (RbRaster.Checked)  { RbOverlay.PerformClick();  }
                else if (RbOverlay.Checked) { RbSingle1.PerformClick();  }
                else if (RbSingle1.Checked) { RbSingle2.PerformClick();  }
                else if (RbSingle2.Checked) { RbSingle3.PerformClick();  }
                else if (RbSingle3.Checked) { RbSingle4.PerformClick();  }
                else if (RbSingle4.Checked) { RbParade.PerformClick();   }
            }

            // Page Down (Keys.Next) goes to undo and Page Up (Keys.Prior) goes to redo, while Home
            // and End jump to the ends of the history.
            if (e.KeyData == Keys.Next)  { UndoRedoPanel.ButtonUndoPerformClick(); }
            if (e.KeyData == Keys.Prior) { UndoRedoPanel.ButtonRedoPerformClick(); }
            if (e.KeyData == Keys.Home)  { UndoRedoPanel.GoToFirst(); }
            if (e.KeyData == Keys.End)   { UndoRedoPanel.GoToLast(); }
        }
        //+========================================================+
        private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) { return; }

            // Each new measurement starts with cleared undo/redo history, so the index counts only
            // this run's packets.
            UndoRedoPanel.Reset();
        }
        //+========================================================+
        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) { return; }

            // Restores the Start look here, because clicking Stop only reports the request and
            // does not change the button.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;

            // Also tells the undo/redo strip that acquisition ended, which the fail handler below
            // does not do.
            UndoRedoPanel.SetStop();
        }
        //+========================================================+
        private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) { return; }

            // Same button reset as on stop, without SetStop and with the undo/redo strip left as
            // it is.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }
        //+========================================================+
        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            if (!IsEventHandlersEnabled) { return; }

            // Each data packet updates the RPM readout and advances the undo/redo index by one.
            // After Reset, the index therefore tracks the number of packets received.
            IndicatorRpm.Value = e.Packet.RPM;
            UndoRedoPanel.IncreaseIndex();
        }
        //+========================================================+
        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (!IsEventHandlersEnabled) { return; }

            // Starting is possible only while a device is connected. A later ParentChanged
            // re-enables the button whatever this set.
            ButtonStartStop.Enabled = e.IsConnected;
        }
        //+========================================================+

    }
}
