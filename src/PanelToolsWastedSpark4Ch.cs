/*
 * Provides the toolbar for a four-channel view: a start/stop button, seven view-mode radio
 * buttons, an undo/redo sub-panel, save-screen and help buttons, and an RPM indicator, laid out
 * left to right. Clicks on these controls are re-raised as the panel's own public events, carrying
 * a start flag, a view mode or an undo/redo index. The panel also listens to global EventManager
 * events for key commands, measurement start, stop, fail and data, and device connection changes.
 * These update the start/stop button, the undo/redo panel and the RPM reading. The handlers act
 * only while the panel has a parent, as tracked by IsEventHandlersEnabled, and the start/stop
 * button's Tag string records which action its next click performs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelToolsWastedSpark4Ch: Panel
    {
        /// <summary>
        /// Gate checked first by every EventManager handler; it is set from ParentChanged, so while
        /// the panel is detached it ignores global key, measurement and device events.
        /// </summary>
        bool IsEventHandlersEnabled = false;
        /// <summary>
        /// Tag holds "Start" or "Stop", the action the next click performs; Text and Image are
        /// always switched together with it.
        /// </summary>
        Button ButtonStartStop = new Button();
        RadioButton RbParade = new RadioButton();
        RadioButton RbRaster = new RadioButton();
        RadioButton RbOverlay = new RadioButton();
        RadioButton RbSingle1 = new RadioButton();
        RadioButton RbSingle2 = new RadioButton();
        RadioButton RbSingle3 = new RadioButton();
        RadioButton RbSingle4 = new RadioButton();
        UndoRedoPanel UndoRedoPanel = new UndoRedoPanel();
        Button ButtonSaveScreen = new Button();
        Button ButtonHelp = new Button();
        IndicatorRPM IndicatorRpm = new IndicatorRPM();
        /// <summary>
        /// BmpStart and BmpStop are loaded once in the constructor and swapped onto ButtonStartStop
        /// as its state flips, so no bitmap is reloaded per click.
        /// </summary>
        Bitmap BmpStart;
        Bitmap BmpStop;

        public event StartStopClickEventHandler StartStopClick;
        public event ViewChangedEventHandler ViewChanged;
        public event UndoRedoClickEventHandler UndoRedoClick;
        public event EventHandler SaveScreenClick;
        public event EventHandler HelpClick;

        public PanelToolsWastedSpark4Ch()
        {
            // One ToolTip serves all the buttons: each sets its text on MouseEnter and clears it
            // with null on MouseLeave.
            var toolTip = new ToolTip();
            // Bitmap(Type, string) loads a manifest resource scoped to this type's namespace, so
            // these names must match the embedded resource names or construction throws.
            BmpStart = new Bitmap(typeof(PanelToolsWastedSpark4Ch), "Pictures.Start.png");
            BmpStop = new Bitmap(typeof(PanelToolsWastedSpark4Ch), "Pictures.Stop.png");
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // The initial Tag must be "Start" to match the initial text and image;
            // ButtonStartStop_Click switches on this value.
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            ButtonStartStop.Size = new Size(120, 36);
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12, FontStyle.Bold);
            ButtonStartStop.Click += ButtonStartStop_Click;
            ButtonStartStop.MouseEnter += (sender, e) => toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText);
            ButtonStartStop.MouseLeave += (sender, e) => toolTip.SetToolTip(ButtonStartStop, null);
            // Name is the key RadioButton_CheckedChanged switches on to choose the view mode; a
            // name outside its cases falls back to Parade.
            RbParade.Name = "RbParade";
            RbParade.Image = new Bitmap(typeof(PanelToolsWastedSpark4Ch), "Pictures.Parade.png");
            RbParade.Appearance = Appearance.Button;
            // Checked is set before CheckedChanged is attached, so constructing the panel raises
            // no ViewChanged; Parade is simply the starting view.
            RbParade.Checked = true;
            RbParade.Size = new Size(36, 36);
            // Each control is placed from the previous one's Left + Width: Start/Stop spans x 16
            // to 136, so Parade starts at 144, Raster at 182, Overlay at 220, and the
            // single-channel grid at 258.
            RbParade.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
            RbParade.CheckedChanged += RadioButton_CheckedChanged;
            RbParade.MouseEnter += (sender, e) => toolTip.SetToolTip(RbParade, AppStrings.PanelToolsIgnitionRbParadeTtText);
            RbParade.MouseLeave += (sender, e) => toolTip.SetToolTip(RbParade, null);
            RbRaster.Name = "RbRaster";
            RbRaster.Image = new Bitmap(typeof(PanelToolsWastedSpark4Ch), "Pictures.Raster.png");
            RbRaster.Appearance = Appearance.Button;
            RbRaster.Checked = false;
            RbRaster.Size = new Size(36, 36);
            RbRaster.Location = new Point(RbParade.Left + RbParade.Width + 2, 6);
            RbRaster.CheckedChanged += RadioButton_CheckedChanged;
            RbRaster.MouseEnter += (sender, e) => toolTip.SetToolTip(RbRaster, AppStrings.PanelToolsIgnitionRbRasterTtText);
            RbRaster.MouseLeave += (sender, e) => toolTip.SetToolTip(RbRaster, null);
            RbOverlay.Name = "RbOverlay";
            RbOverlay.Image = new Bitmap(typeof(PanelToolsWastedSpark4Ch), "Pictures.Overlay.png");
            RbOverlay.Appearance = Appearance.Button;
            RbOverlay.Checked = false;
            RbOverlay.Size = new Size(36, 36);
            RbOverlay.Location = new Point(RbRaster.Left + RbRaster.Width + 2, 6);
            RbOverlay.CheckedChanged += RadioButton_CheckedChanged;
            RbOverlay.MouseEnter += (sender, e) => toolTip.SetToolTip(RbOverlay, AppStrings.PanelToolsIgnitionRbOverlayTtText);
            RbOverlay.MouseLeave += (sender, e) => toolTip.SetToolTip(RbOverlay, null);
            // The four 18x18 single-channel buttons form a 2x2 grid inside a 36-pixel square, with
            // 1 and 2 at y 6 and 3 and 4 at y 24 (RbSingle1.Bottom).
            RbSingle1.Name = "RbSingle1";
            RbSingle1.Text = "1";
            RbSingle1.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle1.Font = new Font("Tahoma", 8, FontStyle.Bold);
            RbSingle1.ForeColor = AppMainForm.ColorMain;
            RbSingle1.Appearance = Appearance.Button;
            RbSingle1.Checked = false;
            RbSingle1.Size = new Size(18, 18);
            RbSingle1.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, 6);
            RbSingle1.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle1.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle1, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle1.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle1, null);
            RbSingle2.Name = "RbSingle2";
            RbSingle2.Text = "2";
            RbSingle2.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle2.Font = new Font("Tahoma", 8, FontStyle.Bold);
            RbSingle2.ForeColor = AppMainForm.ColorMain;
            RbSingle2.Appearance = Appearance.Button;
            RbSingle2.Checked = false;
            RbSingle2.Size = new Size(18, 18);
            RbSingle2.Location = new Point(RbSingle1.Left + RbSingle1.Width, 6);
            RbSingle2.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle2.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle2, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle2.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle2, null);
            RbSingle3.Name = "RbSingle3";
            RbSingle3.Text = "3";
            RbSingle3.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle3.Font = new Font("Tahoma", 8, FontStyle.Bold);
            RbSingle3.ForeColor = AppMainForm.ColorMain;
            RbSingle3.Appearance = Appearance.Button;
            RbSingle3.Checked = false;
            RbSingle3.Size = new Size(18, 18);
            RbSingle3.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, RbSingle1.Bottom);
            RbSingle3.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle3.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle3, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle3.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle3, null);
            RbSingle4.Name = "RbSingle4";
            RbSingle4.Text = "4";
            RbSingle4.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle4.Font = new Font("Tahoma", 8, FontStyle.Bold);
            RbSingle4.ForeColor = AppMainForm.ColorMain;
            RbSingle4.Appearance = Appearance.Button;
            RbSingle4.Checked = false;
            RbSingle4.Size = new Size(18, 18);
            RbSingle4.Location = new Point(RbSingle3.Left + RbSingle3.Width, RbSingle2.Bottom);
            RbSingle4.CheckedChanged += RadioButton_CheckedChanged;
            RbSingle4.MouseEnter += (sender, e) => toolTip.SetToolTip(RbSingle4, AppStrings.PanelToolsIgnitionButtonSingleTtText);
            RbSingle4.MouseLeave += (sender, e) => toolTip.SetToolTip(RbSingle4, null);
            // With RbSingle2 at x 276 and 18 wide, the undo/redo panel starts at 302; the
            // save-screen and help buttons then follow its width.
            UndoRedoPanel.Location = new Point((RbSingle2.Left + RbSingle2.Width) + 8, 6);
            UndoRedoPanel.UndoRedoClick += UndoRedoPanel_UndoRedoClick;
            ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsWastedSpark4Ch), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            ButtonSaveScreen.Location = new Point((UndoRedoPanel.Left + UndoRedoPanel.Width) + 8, 6);
            ButtonSaveScreen.Click += ButtonSaveScreen_Click;
            ButtonSaveScreen.MouseEnter += (sender, e) => toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText);
            ButtonSaveScreen.MouseLeave += (sender, e) => toolTip.SetToolTip(ButtonSaveScreen, null);
            ButtonHelp.Image = new Bitmap(typeof(PanelToolsWastedSpark4Ch), "Pictures.Help.png");
            ButtonHelp.Size = new Size(36, 36);
            ButtonHelp.Location = new Point((ButtonSaveScreen.Left + ButtonSaveScreen.Width) + 2, 6);
            ButtonHelp.Click += ButtonHelp_Click;
            ButtonHelp.MouseEnter += (sender, e) => toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText);
            ButtonHelp.MouseLeave += (sender, e) => toolTip.SetToolTip(ButtonHelp, null);
            // IndicatorRpm gets no location here; OnResize places it once the panel has a size.
            IndicatorRpm.Value = 0;
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            Left = 4;
            // Docked fill and attached to global events; ParentChanged switches the handlers on
            // and off.
            ParentChanged += PanelToolsWastedSpark_ParentChanged;
            EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
            EventManager.SignalManagerMeasurementStart += EventManager_SignalManagerMeasurementStart;
            EventManager.SignalManagerMeasurementStop += EventManager_SignalManagerMeasurementStop;
            EventManager.SignalManagerMeasurementFail += EventManager_SignalManagerMeasurementFail;
            EventManager.SignalManagerMeasurementData += EventManager_SignalManagerMeasurementData;
            EventManager.SignalManagerDeviceChanged += EventManager_SignalManagerDeviceChanged;
            Controls.Add(ButtonStartStop);
            // All seven radio buttons share this panel as their container, so WinForms auto-check
            // keeps at most one of them checked.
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

        /// <summary>
        /// Keeps the RPM indicator right-aligned 30 pixels from the edge on every resize: width 800
        /// with an indicator 100 wide gives x 670.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            IndicatorRpm.Location = new Point((Width - IndicatorRpm.Width) - 30, 6);
        }

        /// <summary>
        /// Raise helpers: with no subscribers the event is null and nothing happens.
        /// </summary>
        void OnStartStopClick(StartStopClickEventArgs e)
        {
            if (StartStopClick != null)
                StartStopClick(this, e);
        }

        void OnViewChanged(ViewChangedEventArgs e)
        {
            if (ViewChanged != null)
                ViewChanged(this, e);
        }

        void OnUndoRedoClick(UndoRedoClickEventArgs e)
        {
            if (UndoRedoClick != null)
                UndoRedoClick(this, e);
        }

        /// <summary>
        /// Unlike the other events, handlers receive the save-screen button, not the panel, as
        /// sender.
        /// </summary>
        void OnSaveScreenClick()
        {
            if (SaveScreenClick != null)
                SaveScreenClick(ButtonSaveScreen, new EventArgs());
        }

        void OnHelpClick()
        {
            if (HelpClick != null)
                HelpClick(this, new EventArgs());
        }

        /// <summary>
        /// "Start" or any unexpected Tag switches the button to its Stop appearance immediately and
        /// reports start = true; "Stop" reports false and leaves the look unchanged until the stop
        /// or fail handler restores it.
        /// </summary>
        void ButtonStartStop_Click(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                bool isMeasStart = true;
                switch ((string)button.Tag)
                {
                    case "Start":
                        isMeasStart = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    case "Stop":
                        // The Start appearance is not restored here;
                        // EventManager_SignalManagerMeasurementStop or MeasurementFail does that.
                        isMeasStart = false;
                        break;
                    default:
                        isMeasStart = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                }
                OnStartStopClick(new StartStopClickEventArgs(isMeasStart));
            }
        }

        /// <summary>
        /// CheckedChanged fires for both the button losing its check and the one gaining it; the
        /// Checked test makes only the newly checked button raise ViewChanged, so each switch
        /// yields a single event.
        /// </summary>
        void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton != null && radioButton.Checked)
            {
                var viewMode = CylViewMode.Parade;
                switch (radioButton.Name)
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

        /// <summary>
        /// Converts the sub-panel's nested event args into this class's UndoRedoClickEventArgs,
        /// forwarding only Index.
        /// </summary>
        void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
        {
            OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
        }

        void ButtonSaveScreen_Click(object sender, EventArgs e)
        {
            OnSaveScreenClick();
        }

        void ButtonHelp_Click(object sender, EventArgs e)
        {
            OnHelpClick();
        }

        /// <summary>
        /// On attach, the undo/redo history is reset and the start button is re-synced with
        /// AppMainForm.IsDeviceConnected, because device events that arrived while detached were
        /// ignored.
        /// </summary>
        void PanelToolsWastedSpark_ParentChanged(object sender, EventArgs e)
        {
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

        /// <summary>
        /// The key checks are independent if statements. KeyData includes modifiers, so for example
        /// Shift+1 does not match D1. PerformClick does nothing on a disabled button, so Space has
        /// no effect while no device is connected.
        /// </summary>
        void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;
            if (e.KeyData == Keys.Space)
                ButtonStartStop.PerformClick();
            // Clicking a radio button checks it, which runs RadioButton_CheckedChanged and raises
            // ViewChanged as a mouse click would.
            if (e.KeyData == Keys.D1 || e.KeyData == Keys.NumPad1)
                RbSingle1.PerformClick();
            if (e.KeyData == Keys.D2 || e.KeyData == Keys.NumPad2)
                RbSingle2.PerformClick();
            if (e.KeyData == Keys.D3 || e.KeyData == Keys.NumPad3)
                RbSingle3.PerformClick();
            if (e.KeyData == Keys.D4 || e.KeyData == Keys.NumPad4)
                RbSingle4.PerformClick();
            // H cycles Parade, Raster, Overlay, 1, 2, 3, 4 and back to Parade; if no button is
            // checked, nothing happens.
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
                    RbSingle3.PerformClick();
                else if (RbSingle3.Checked)
                    RbSingle4.PerformClick();
                else if (RbSingle4.Checked)
                    RbParade.PerformClick();
            }
            // Page Down (Next) triggers undo and Page Up (Prior) triggers redo.
            if (e.KeyData == Keys.Next)
                UndoRedoPanel.ButtonUndoPerformClick();
            if (e.KeyData == Keys.Prior)
                UndoRedoPanel.ButtonRedoPerformClick();
            // Home and End jump to the first and last undo/redo positions.
            if (e.KeyData == Keys.Home)
                UndoRedoPanel.GoToFirst();
            if (e.KeyData == Keys.End)
                UndoRedoPanel.GoToLast();
        }

        /// <summary>
        /// A new measurement clears the undo/redo history, so indices count from the new run.
        /// </summary>
        void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;
            UndoRedoPanel.Reset();
        }

        /// <summary>
        /// Restores the Start text, Tag and image together so the next click starts a measurement,
        /// and tells the undo/redo panel the run has ended.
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
        /// Same restore as a stop, but UndoRedoPanel.SetStop is not called after a failure.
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
        /// Each data packet shows its RPM and advances the undo/redo index by one.
        /// </summary>
        void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;
            IndicatorRpm.Value = e.Packet.RPM;
            UndoRedoPanel.IncreaseIndex();
        }

        /// <summary>
        /// The start/stop button is enabled only while the device reports it is connected.
        /// </summary>
        void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (!IsEventHandlersEnabled)
                return;
            ButtonStartStop.Enabled = e.IsConnected;
        }
    }
}
