/*
 * Builds a toolbar panel with these parts: a start/stop button, five view-mode toggle buttons, an
 * undo/redo navigation panel, save-screen and help buttons, and an RPM readout. User actions on
 * these controls are turned into the panel's own events (StartStopClick, ViewChanged,
 * UndoRedoClick, SaveScreenClick, HelpClick) for the host to handle. The panel also listens to
 * static EventManager events for keyboard commands, measurement start/stop/fail, data packets and
 * device changes. It acts on them only while it has a parent, as tracked by
 * IsEventHandlersEnabled. The start/stop state lives in the button's Tag string: clicking Start
 * switches the button to Stop at once, but it goes back to Start only when a stop or fail event
 * arrives.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelToolsWastedSpark2Ch : Panel
    {
        /// <summary>
        /// Gate checked first by every EventManager handler. It is set only in the ParentChanged
        /// handler, true while the panel has a parent and false once it is removed. This lets the
        /// constructor's static subscriptions stay in place while a detached panel ignores them.
        /// </summary>
        bool IsEventHandlersEnabled;

        Button ButtonStartStop;
        RadioButton RbParade, RbRaster, RbOverlay;
        RadioButton RbSingle1, RbSingle2;
        UndoRedoPanel UndoRedoPanel;
        Button ButtonSaveScreen;
        Button ButtonHelp;
        IndicatorRPM IndicatorRpm;

        /// <summary>
        /// Loaded once and swapped onto ButtonStartStop as its state changes, so switching states
        /// never loads a new image.
        /// </summary>
        Bitmap BmpStart, BmpStop;

        #region Public Events
        public event StartStopClickEventHandler StartStopClick;
        public event ViewChangedEventHandler ViewChanged;
        public event UndoRedoClickEventHandler UndoRedoClick;

        public event EventHandler SaveScreenClick;
        public event EventHandler HelpClick;
        #endregion

        #region Constructors
        public PanelToolsWastedSpark2Ch()
        {
            #region Tools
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

            // One ToolTip is shared by every control. Each control sets its text on MouseEnter and
            // clears it on MouseLeave, so a tip is attached only while the pointer is over that
            // control.
            ToolTip toolTip = new ToolTip();

            // Bitmap(Type, string) reads an embedded resource scoped to this type's namespace. If
            // the resource is missing, the bitmap cannot be created and the constructor fails.
            BmpStart = new Bitmap(
                typeof(PanelToolsWastedSpark2Ch), "Pictures.Start.png");
            BmpStop = new Bitmap(
                typeof(PanelToolsWastedSpark2Ch), "Pictures.Stop.png");

            #region ButtonStartStop
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            // ButtonStartStop_Click reads this Tag to decide whether the click means start or
            // stop. The stop and fail handlers write it back to "Start", so the strings must match
            // exactly.
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
            ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            ButtonStartStop.Size = new Size(120, 36);
            // Every toolbar control's X position chains from the previous control's right edge, so
            // resizing one control shifts all the controls after it.
            ButtonStartStop.Location = new Point(16, 6);
            ButtonStartStop.Font = new Font("Tahoma", 12, FontStyle.Bold);
            ButtonStartStop.Click += new EventHandler(ButtonStartStop_Click);
            ButtonStartStop.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(ButtonStartStop,
                    AppStrings.PanelToolsButtonStartStopTtText);
            };
            ButtonStartStop.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(ButtonStartStop, null);
            };
            #endregion
            #region RbParade
            // The Name is the key that RadioButton_CheckedChanged switches on. Renaming the
            // control without updating that switch makes it fall back to Parade.
            RbParade.Name = "RbParade";
            RbParade.Image = new Bitmap(
                typeof(PanelToolsWastedSpark2Ch), "Pictures.Parade.png");
            // The five radio buttons share this panel as their direct container, so WinForms
            // auto-check keeps exactly one of them checked. Button appearance draws them as toggle
            // buttons.
            RbParade.Appearance = Appearance.Button;
            // Checked is set before the CheckedChanged handler is attached, so no ViewChanged is
            // raised during construction.
            RbParade.Checked = true;
            RbParade.Size = new Size(36, 36);
            // Worked layout: 16 + 120 + 8 puts Parade at x 144, then Raster at 182, Overlay at
            // 220, A at 258, B at 276 and the undo/redo panel at 302.
            RbParade.Location = new Point(
                ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
            RbParade.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbParade.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(RbParade,
                    AppStrings.PanelToolsIgnitionRbParadeTtText);
            };
            RbParade.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(RbParade, null);
            };
            #endregion
            #region RbRaster
            RbRaster.Name = "RbRaster";
            RbRaster.Image = new Bitmap(
                typeof(PanelToolsWastedSpark2Ch), "Pictures.Raster.png");
            RbRaster.Appearance = Appearance.Button;
            RbRaster.Checked = false;
            RbRaster.Size = new Size(36, 36);
            RbRaster.Location = new Point(
                RbParade.Left + RbParade.Width + 2, 6);
            RbRaster.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbRaster.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(RbRaster,
                    AppStrings.PanelToolsIgnitionRbRasterTtText);
            };
            RbRaster.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(RbRaster, null);
            };
            #endregion
            #region RbOverlay
            RbOverlay.Name = "RbOverlay";
            RbOverlay.Image = new Bitmap(
                typeof(PanelToolsWastedSpark2Ch), "Pictures.Overlay.png");
            RbOverlay.Appearance = Appearance.Button;
            RbOverlay.Checked = false;
            RbOverlay.Size = new Size(36, 36);
            RbOverlay.Location = new Point(
                RbRaster.Left + RbRaster.Width + 2, 6);
            RbOverlay.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbOverlay.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(RbOverlay,
                    AppStrings.PanelToolsIgnitionRbOverlayTtText);
            };
            RbOverlay.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(RbOverlay, null);
            };
            #endregion
            #region RbSingle1
            RbSingle1.Name = "RbSingle1";
            // The A and B labels match the A and B keys that EventManager_MainFormKeyCommand maps
            // to these two toggles.
            RbSingle1.Text = "A";
            RbSingle1.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle1.Font = new Font("Tahoma", 9, FontStyle.Bold);
            RbSingle1.ForeColor = AppMainForm.ColorMain;
            RbSingle1.Appearance = Appearance.Button;
            RbSingle1.Checked = false;
            RbSingle1.Size = new Size(18, 36);
            RbSingle1.Location = new Point(
                RbOverlay.Left + RbOverlay.Width + 2, 6);
            RbSingle1.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle1.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(RbSingle1,
                    AppStrings.PanelToolsIgnitionButtonSingleTtText);
            };
            RbSingle1.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(RbSingle1, null);
            };
            #endregion
            #region RbSingle2
            RbSingle2.Name = "RbSingle2";
            RbSingle2.Text = "B";
            RbSingle2.TextAlign = ContentAlignment.MiddleCenter;
            RbSingle2.Font = new Font("Tahoma", 9, FontStyle.Bold);
            RbSingle2.ForeColor = AppMainForm.ColorMain;
            RbSingle2.Appearance = Appearance.Button;
            RbSingle2.Checked = false;
            RbSingle2.Size = new Size(18, 36);
            RbSingle2.Location = new Point(
                RbSingle1.Left + RbSingle1.Width, 6);
            RbSingle2.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            RbSingle2.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(RbSingle2,
                    AppStrings.PanelToolsIgnitionButtonSingleTtText);
            };
            RbSingle2.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(RbSingle2, null);
            };
            #endregion
            #region UndoRedoPanel
            // ButtonSaveScreen's position uses UndoRedoPanel.Width as it is at construction. A
            // later change in that width does not move the buttons to its right.
            UndoRedoPanel.Location = new Point(
                RbSingle2.Left + RbSingle2.Width + 8, 6);
            UndoRedoPanel.UndoRedoClick +=
                new UndoRedoPanel.UndoRedoClickEventHandler(
                    UndoRedoPanel_UndoRedoClick);
            #endregion
            #region ButtonSaveScreen
            ButtonSaveScreen.Image = new Bitmap(
                typeof(PanelToolsWastedSpark2Ch), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size = new Size(36, 36);
            ButtonSaveScreen.Location = new Point(
                UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
            ButtonSaveScreen.Click += new EventHandler(ButtonSaveScreen_Click);
            ButtonSaveScreen.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(ButtonSaveScreen,
                    AppStrings.PanelToolsButtonSaveScreenTtText);
            };
            ButtonSaveScreen.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(ButtonSaveScreen, null);
            };
            #endregion
            #region ButtonHelp
            ButtonHelp.Image = new Bitmap(
                typeof(PanelToolsWastedSpark2Ch), "Pictures.Help.png");
            ButtonHelp.Size = new Size(36, 36);
            ButtonHelp.Location = new Point(
                ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            ButtonHelp.MouseEnter += (sender, e) =>
            {
                toolTip.SetToolTip(ButtonHelp,
                    AppStrings.PanelToolsButtonHelpTtText);
            };
            ButtonHelp.MouseLeave += (sender, e) =>
            {
                toolTip.SetToolTip(ButtonHelp, null);
            };
            #endregion
            #region IndicatorRpm
            // The RPM value starts at zero and is replaced by each measurement data packet.
            IndicatorRpm.Value = 0;
            #endregion
            #endregion

            #region Events
            // These static subscriptions are made once per panel instance. Each handler returns
            // early unless IsEventHandlersEnabled is true.
            EventManager.MainFormKeyCommand +=
                new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.SignalManagerMeasurementStart +=
                new EventHandler(EventManager_SignalManagerMeasurementStart);
            EventManager.SignalManagerMeasurementStop +=
                new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail +=
                 new EventHandler(EventManager_SignalManagerMeasurementFail);
            EventManager.SignalManagerMeasurementData +=
                 new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
            EventManager.SignalManagerDeviceChanged +=
                new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
            #endregion

            BorderStyle = BorderStyle.FixedSingle;
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
            Left = 4;

            // Attaching the panel to a parent or removing it toggles the EventManager gate and
            // resyncs the controls.
            ParentChanged += new EventHandler(PanelToolsWastedSpark_ParentChanged);

            #region Collection.Add
            Controls.Add(ButtonStartStop);
            Controls.Add(RbParade);
            Controls.Add(RbRaster);
            Controls.Add(RbOverlay);
            Controls.Add(RbSingle1);
            Controls.Add(RbSingle2);
            Controls.Add(UndoRedoPanel);
            Controls.Add(ButtonSaveScreen);
            Controls.Add(ButtonHelp);

            // The indicator's position is not set here. OnResize places it against the right edge.
            Controls.Add(IndicatorRpm);
            #endregion
        }
        #endregion

        #region Overridden Methods
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Right-anchors the indicator 30 px from the panel's right edge. For example, a width
            // of 800 and an indicator width of 100 give x = 670. Because the panel docks with
            // Fill, this runs whenever the parent resizes it.
            IndicatorRpm.Location = new Point(
                Width - IndicatorRpm.Width - 30, 6);
        }
        #endregion

        #region Event Handling
        void OnStartStopClick(StartStopClickEventArgs e)
        {
            // Raising an event with no subscribers is skipped by the null check.
            if (StartStopClick != null) StartStopClick(this, e);
        }

        void OnViewChanged(ViewChangedEventArgs e)
        {
            if (ViewChanged != null) ViewChanged(this, e);
        }

        void OnUndoRedoClick(UndoRedoClickEventArgs e)
        {
            if (UndoRedoClick != null) UndoRedoClick(this, e);
        }

        void OnSaveScreenClick()
        {
            // Unlike the other events, this one passes the save button itself as the sender rather
            // than the panel.
            if (SaveScreenClick != null) SaveScreenClick(ButtonSaveScreen, new EventArgs());
        }

        void OnHelpClick()
        {
            if (HelpClick != null) HelpClick(this, new EventArgs());
        }

        /// <summary>
        /// A "Start" Tag or any other value requests a start and immediately shows Stop. A "Stop"
        /// Tag only requests a stop: the button keeps showing Stop until the measurement stop or
        /// fail handler resets it. A null Tag falls to the default case, while a non-string Tag
        /// makes the cast throw.
        /// </summary>
        void ButtonStartStop_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                bool flag;
                switch ((string)button.Tag)
                {
                    case "Start":
                        flag = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    case "Stop":
                        flag = false;
                        break;
                    default:
                        flag = true;
                        ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                }

                OnStartStopClick(new StartStopClickEventArgs(flag));
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the button being unchecked and for the one being checked.
        /// Filtering on rb.Checked means one ViewChanged per switch. An unrecognised Name reports
        /// Parade.
        /// </summary>
        void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb != null)
                if (rb.Checked)
                {
                    CylViewMode mode = CylViewMode.Parade;
                    switch (rb.Name)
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
                    }

                    OnViewChanged(new ViewChangedEventArgs(mode));
                }
        }

        void UndoRedoPanel_UndoRedoClick(object sender,
            UndoRedoPanel.UndoRedoClickEventArgs e)
        {
            // Converts the inner panel's nested event args into this panel's own
            // UndoRedoClickEventArgs, carrying only the Index.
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
        #endregion

        #region EventManager Handling
        /// <summary>
        /// While the panel was detached, device-change events were ignored. On attach it therefore
        /// reads the current connection state directly and clears the undo/redo history.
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

        void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            #region Keys Commands
            // KeyData includes modifier keys, so Shift+Space or Ctrl+A do not match these plain
            // keys. Each key is tested on its own. Space goes through PerformClick, so it follows
            // exactly the same Tag logic as a mouse click.
            if (e.KeyData == Keys.Space)
            {
                ButtonStartStop.PerformClick();
            }

            if (e.KeyData == Keys.A)
            {
                RbSingle1.PerformClick();
            }
            if (e.KeyData == Keys.B)
            {
                RbSingle2.PerformClick();
            }

            // H cycles the view: Parade to Raster, Overlay, A, B, then back to Parade.
            // PerformClick checks the next toggle, which raises CheckedChanged and so ViewChanged.
            if (e.KeyData == Keys.H)
            {
                if (RbParade.Checked)
                {
                    RbRaster.PerformClick();
                }
                else if (RbRaster.Checked)
                {
                    RbOverlay.PerformClick();
                }
                else if (RbOverlay.Checked)
                {
                    RbSingle1.PerformClick();
                }
                else if (RbSingle1.Checked)
                {
                    RbSingle2.PerformClick();
                }
                else if (RbSingle2.Checked)
                {
                    RbParade.PerformClick();
                }
            }

            // PageDown steps back and PageUp steps forward through the undo/redo panel. Home and
            // End jump to its first and last entries.
            if (e.KeyData == Keys.PageDown)
            {
                UndoRedoPanel.ButtonUndoPerformClick();
            }
            if (e.KeyData == Keys.PageUp)
            {
                UndoRedoPanel.ButtonRedoPerformClick();
            }
            if (e.KeyData == Keys.Home)
            {
                UndoRedoPanel.GoToFirst();
            }
            if (e.KeyData == Keys.End)
            {
                UndoRedoPanel.GoToLast();
            }
            #endregion
        }

        void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // A new measurement clears the undo/redo history so that indexes start again for the
            // new run.
            UndoRedoPanel.Reset();
        }

        void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Restores the Start state that the click handler left set to Stop. SetStop also tells
            // the undo/redo panel that recording has ended.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;

            UndoRedoPanel.SetStop();
        }

        void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Same button reset as a normal stop, but the undo/redo panel is not told to stop.
            ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        void EventManager_SignalManagerMeasurementData(object sender,
            MeasurementDataEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Each packet updates the RPM readout and advances the undo/redo index by one, so the
            // index counts the packets received since the last reset.
            IndicatorRpm.Value = e.Packet.RPM;
            UndoRedoPanel.IncreaseIndex();
        }

        void EventManager_SignalManagerDeviceChanged(object sender,
            DeviceChangedEventArgs e)
        {
            if (!IsEventHandlersEnabled) return;

            // Starting is only possible while a device is connected. The same rule is applied on
            // attach through AppMainForm.IsDeviceConnected.
            ButtonStartStop.Enabled = e.IsConnected;
        }
        #endregion
    }
}
