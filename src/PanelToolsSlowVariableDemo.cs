/*
 * Builds the demo button strip for the slow-variable view and turns its clicks into the
 * StartStopClick, SaveScreenClick and HelpClick events for whatever hosts the panel. The
 * Start/Stop button keeps its state in its Tag string. A click while it reads "Start" flips it to
 * "Stop" and raises a start request. A click on "Stop" only raises a stop request, and the button
 * waits for EventManager to report that the measurement stopped or failed before it shows Start
 * again. Start/Stop is enabled at creation and on every attach, while the device-changed callback
 * can still switch it off. All EventManager handlers return at once while IsEventHandlersEnabled
 * is false, and ParentChanged keeps that flag in step with whether the panel has a parent.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelToolsSlowVariableDemo : Panel
    {
        // Events
        public event StartStopClickEventHandler StartStopClick;
        /// <summary>
        /// Raised with ButtonSaveScreen as sender, not the panel, so handlers that cast sender get
        /// a Button.
        /// </summary>
        public event EventHandler SaveScreenClick;
        /// <summary>
        /// Raised with the panel itself as sender and an empty EventArgs.
        /// </summary>
        public event EventHandler HelpClick;

        // Public variables
        // - none

        // Private variables
        bool             IsEventHandlersEnabled;
        /// <summary>
        /// Its Tag holds "Start" or "Stop" and is the only record of the requested state; the click
        /// handler writes "Stop", and the stop and fail callbacks write "Start" back.
        /// </summary>
        Button           ButtonStartStop;
        Button           ButtonSaveScreen;
        Button           ButtonHelp;
        /// <summary>
        /// Kept as fields so the same two bitmaps can be swapped onto ButtonStartStop on each state
        /// change without loading them again.
        /// </summary>
        Bitmap           BmpStart;
        Bitmap           BmpStop;

        // ----------------------------------------
        // PanelToolsSlowVariableDemo()
        // ----------------------------------------
        public PanelToolsSlowVariableDemo()
        {
            // Stays false until the panel is given a parent, so EventManager callbacks that fire
            // while the panel is detached leave its buttons untouched.
            IsEventHandlersEnabled = false;
            ButtonStartStop        = new Button();
            ButtonSaveScreen       = new Button();
            ButtonHelp             = new Button();
            // One ToolTip serves all three buttons; each lambda below captures it, sets the text
            // on MouseEnter and clears it with null on MouseLeave.
            ToolTip toolTip        = new ToolTip();
            // The Bitmap(Type, string) constructor loads an embedded resource whose name is
            // prefixed with the namespace of the given type, so all images are looked up through
            // PanelToolsOscilloscopeDemo.
            BmpStart               = new Bitmap(typeof(PanelToolsOscilloscopeDemo), "Pictures.Start.png");
            BmpStop                = new Bitmap(typeof(PanelToolsOscilloscopeDemo), "Pictures.Stop.png");

            // ButtonStartStop
            ButtonStartStop.Text      = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag       = "Start";
            ButtonStartStop.Image     = BmpStart;
            ButtonStartStop.ImageAlign= ContentAlignment.MiddleLeft;
            // Enabled from the start without any device check; only a later device-changed event
            // can disable it.
            ButtonStartStop.Enabled   = true;
            ButtonStartStop.Size      = new Size(120, 36);
            ButtonStartStop.Location  = new Point(16, 6);
            ButtonStartStop.Font      = new Font("Tahoma", 12.0f, FontStyle.Bold);
            ButtonStartStop.Click     += new EventHandler(ButtonStartStop_Click);
            ButtonStartStop.MouseEnter+= (sender, e) => toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText);
            ButtonStartStop.MouseLeave+= (sender, e) => toolTip.SetToolTip(ButtonStartStop, null);

            // ButtonSaveScreen
            ButtonSaveScreen.Image    = new Bitmap(typeof(PanelToolsOscilloscopeDemo), "Pictures.SaveScreen.png");
            ButtonSaveScreen.Size     = new Size(36, 36);
            // Placed 8 pixels right of Start/Stop: 16 + 120 + 8 gives X = 144.
            ButtonSaveScreen.Location = new Point(ButtonStartStop.Location.X+ButtonStartStop.Width+8, 6);
            ButtonSaveScreen.Click    += new EventHandler(ButtonSaveScreen_Click);
            ButtonSaveScreen.MouseEnter+= (sender, e) => toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText);
            ButtonSaveScreen.MouseLeave+= (sender, e) => toolTip.SetToolTip(ButtonSaveScreen, null);

            // ButtonHelp
            ButtonHelp.Image          = new Bitmap(typeof(PanelToolsOscilloscopeDemo), "Pictures.Help.png");
            ButtonHelp.Size           = new Size(36, 36);
            // Placed with only a 2 pixel gap after Save: 144 + 36 + 2 gives X = 182.
            ButtonHelp.Location       = new Point(ButtonSaveScreen.Location.X+ButtonSaveScreen.Width+2, 6);
            ButtonHelp.Click          += new EventHandler(ButtonHelp_Click);
            ButtonHelp.MouseEnter     += (sender, e) => toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText);
            ButtonHelp.MouseLeave     += (sender, e) => toolTip.SetToolTip(ButtonHelp, null);

            // Panel
            Dock                      = DockStyle.Fill;
            BorderStyle               = BorderStyle.FixedSingle;
            DoubleBuffered            = true;
            Left                      = 4;
            ParentChanged             += new EventHandler(PanelToolsSlowVariable_ParentChanged);
            // The EventManager subscriptions are made once here, whether or not the panel is
            // shown; each handler checks IsEventHandlersEnabled itself.
            EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
            EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
            EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);
            EventManager.SignalManagerDeviceChanged   += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
            Controls.Add(ButtonStartStop);
            Controls.Add(ButtonSaveScreen);
            Controls.Add(ButtonHelp);
        }

        // ----------------------------------------
        // OnStartStopClick()
        // ----------------------------------------
        private void OnStartStopClick(StartStopClickEventArgs e)
        {
            // With no subscriber the request is dropped, but the button has already switched to
            // "Stop" by then.
            if (StartStopClick != null)
                StartStopClick(this, e);
        }

        // ----------------------------------------
        // OnSaveScreenClick()
        // ----------------------------------------
        private void OnSaveScreenClick()
        {
            if (SaveScreenClick != null)
                SaveScreenClick(ButtonSaveScreen, new EventArgs());
        }

        // ----------------------------------------
        // OnHelpClick()
        // ----------------------------------------
        private void OnHelpClick()
        {
            if (HelpClick != null)
                HelpClick(this, new EventArgs());
        }

        // ----------------------------------------
        // ButtonStartStop_Click()
        // ----------------------------------------
        private void ButtonStartStop_Click(object sender, EventArgs e)
        {
            // Guards the cast below; clicks also arrive here from PerformClick in the Space key
            // handler, with the button as sender.
            if (sender is Button)
            {
                bool tagStart;

                // The cast expects a string Tag; this class only ever stores "Start" or "Stop".
                switch ((string) ((Button) sender).Tag)
                {
                    case "Start":
                        tagStart = true;
                        ButtonStartStop.Text  = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag   = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                    // A stop request leaves text, Tag and image as they are; the button returns to
                    // Start only when EventManager reports MeasurementStop or MeasurementFail, so
                    // repeated clicks keep sending stop requests.
                    case "Stop":
                        tagStart = false;
                        break;
                    // Any other Tag, such as null, is handled the same as "Start".
                    default:
                        tagStart = true;
                        ButtonStartStop.Text  = AppStrings.PanelToolsButtonStopText;
                        ButtonStartStop.Tag   = "Stop";
                        ButtonStartStop.Image = BmpStop;
                        break;
                }

                // true asks the listener to start a measurement, false asks it to stop.
                OnStartStopClick(new StartStopClickEventArgs(tagStart));
            }
        }

        // ----------------------------------------
        // ButtonSaveScreen_Click()
        // ----------------------------------------
        private void ButtonSaveScreen_Click(object sender, EventArgs e)
        {
            OnSaveScreenClick();
        }

        // ----------------------------------------
        // ButtonHelp_Click()
        // ----------------------------------------
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            OnHelpClick();
        }

        // ----------------------------------------
        // PanelToolsSlowVariable_ParentChanged()
        // ----------------------------------------
        private void PanelToolsSlowVariable_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                IsEventHandlersEnabled  = true;
                // Enables Start/Stop on every attach regardless of the connection state, even if a
                // device-changed event disabled it earlier.
                ButtonStartStop.Enabled = true;
            }
            else
            {
                // On detach the callbacks stop touching the buttons; the current Start/Stop state
                // is kept as it is.
                IsEventHandlersEnabled = false;
            }
        }

        // ----------------------------------------
        // EventManager_MainFormKeyCommand()
        // ----------------------------------------
        private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
        {
            if (IsEventHandlersEnabled == false)
                return;

            // KeyData includes modifier keys, so only a plain Space matches; Shift+Space or
            // Ctrl+Space do not.
            if (e.KeyData == (Keys.Space))
            {
                // PerformClick only raises Click when the button can be selected, so Space does
                // nothing while Start/Stop is disabled or hidden.
                ButtonStartStop.PerformClick();
            }
        }

        // ----------------------------------------
        // EventManager_SignalManagerMeasurementStop()
        // ----------------------------------------
        // Callback function.
        private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
        {
            if (IsEventHandlersEnabled == false)
                return;

            // Resets the button to its Start look so that the next click sends a start request.
            ButtonStartStop.Text  = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag   = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        // ----------------------------------------
        // EventManager_SignalManagerMeasurementFail()
        // ----------------------------------------
        // Callback function.
        private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            if (IsEventHandlersEnabled == false)
                return;

            // A failed measurement resets the button in the same way as a stopped one.
            ButtonStartStop.Text  = AppStrings.PanelToolsButtonStartText;
            ButtonStartStop.Tag   = "Start";
            ButtonStartStop.Image = BmpStart;
        }

        // ----------------------------------------
        // EventManager_SignalManagerDeviceChanged()
        // ----------------------------------------
        // Callback function.
        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (IsEventHandlersEnabled == false)
                return;

            // The connection state can still disable Start/Stop here; Tag, text and image stay as
            // they are.
            ButtonStartStop.Enabled = e.IsConnected;
        }
    }
}
