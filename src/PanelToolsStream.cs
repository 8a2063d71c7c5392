/*
 * A docked toolbar for the stream view. It builds a start/stop button, two mode radio buttons, an
 * undo/redo panel, a save-screen button and a help button, and re-raises their clicks as its own
 * events for the owner to handle. It also subscribes to global EventManager events for key
 * commands, measurement start/stop/fail/data and device changes. It uses them to keep the
 * start/stop button's tag, text and image in step with the measurement state. Most of those
 * handlers act only while the panel has a parent, and incoming data lengths are accumulated so
 * every 1000 elements advance the undo/redo index.
 */
namespace IXVOTIX
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	
	public class PanelToolsStream : Panel
	{
		/// <summary>
		/// Gates the EventManager handlers. It is set true only while the panel has a parent, so a
		/// detached panel ignores key, measurement and device events.
		/// </summary>
		bool IsEventHandlersEnabled = false;
		/// <summary>
		/// Running count of DataA elements since the last measurement start. It is reduced by 1000
		/// each time it reaches 1000.
		/// </summary>
		int Counter = 0;
		Button ButtonStartStop = new Button();
		RadioButton RbScreens = new RadioButton();
		RadioButton RbFlow = new RadioButton();
		UndoRedoPanel UndoRedoPanel;
		Button ButtonSaveScreen = new Button();
		Button ButtonHelp = new Button();
		Bitmap BmpStart = new Bitmap(typeof(PanelToolsStream), "Pictures.Start.png");
		Bitmap BmpStop = new Bitmap(typeof(PanelToolsStream), "Pictures.Stop.png");

		
		//objects
		public PanelToolsStream()
		{
			ToolTip toolTip = new ToolTip();
			
			//ButtonStartStop
			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			// The Tag string, not the localized text, selects the branch in ButtonStartStop_Click,
			// so it must stay "Start" or "Stop" in step with the image and text.
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
			ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
			ButtonStartStop.Size = new Size(120, 36);
			ButtonStartStop.Location = new Point(16, 6);
			ButtonStartStop.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			ButtonStartStop.Click += ButtonStartStop_Click;
			ButtonStartStop.MouseEnter += (sender, e) =>  { toolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText); };
			ButtonStartStop.MouseLeave += (sender, e) =>  { toolTip.SetToolTip(ButtonStartStop, null); };

			//RbScreens
			RbScreens.Name = "RbScreens";
			RbScreens.Image = new Bitmap(typeof(PanelToolsStream), "Pictures.Screens.png");
			RbScreens.Appearance = Appearance.Button;
			RbScreens.Checked = false;
			RbScreens.Size = new Size(36, 36);
			// Controls run left to right at y=6, each placed from the previous one's right edge.
			// Start/stop spans 16..136, screens sits at 144 (136+8), flow at 182 (144+36+2) and
			// the undo/redo panel at 226 (182+36+8).
			RbScreens.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
			RbScreens.CheckedChanged += RadioButton_CheckedChanged;
			RbScreens.MouseEnter += (sender, e) =>  { toolTip.SetToolTip(RbScreens, AppStrings.PanelToolsStreamRbScreensTtText); };
			RbScreens.MouseLeave += (sender, e) =>  { toolTip.SetToolTip(RbScreens, null); };

			//RbFlow
			RbFlow.Name = "RbFlow";
			RbFlow.Image = new Bitmap(typeof(PanelToolsStream), "Pictures.Flow.png");
			RbFlow.Appearance = Appearance.Button;
			// Checked states are set before CheckedChanged is subscribed, so constructing the
			// panel raises no FlowChanged.
			RbFlow.Checked = true;
			RbFlow.Size = new Size(36, 36);
			RbFlow.Location = new Point(RbScreens.Left + RbScreens.Width + 2, 6);
			RbFlow.CheckedChanged += RadioButton_CheckedChanged;
			RbFlow.MouseEnter += (sender, e) =>  { toolTip.SetToolTip(RbFlow, AppStrings.PanelToolsStreamRbFlowTtText); };
			RbFlow.MouseLeave += (sender, e) =>  { toolTip.SetToolTip(RbFlow, null); };

			//UndoRedoPanel
			UndoRedoPanel = new UndoRedoPanel();
			UndoRedoPanel.Location = new Point(RbFlow.Left + RbFlow.Width + 8, 6);
			UndoRedoPanel.UndoRedoClick += UndoRedoPanel_UndoRedoClick;

			//ButtonSaveScreen
			ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsOscilloscope), "Pictures.SaveScreen.png");
			ButtonSaveScreen.Size = new Size(36, 36);
			ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
			ButtonSaveScreen.Click += ButtonSaveScreen_Click;
			ButtonSaveScreen.MouseEnter += (sender, e) =>  { toolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText); };
			ButtonSaveScreen.MouseLeave += (sender, e) =>  { toolTip.SetToolTip(ButtonSaveScreen, null); };

			//ButtonHelp
			ButtonHelp.Image = new Bitmap(typeof(PanelToolsOscilloscope), "Pictures.Help.png");
			ButtonHelp.Size = new Size(36, 36);
			ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
			ButtonHelp.Click += ButtonHelp_Click;
			ButtonHelp.MouseEnter += (sender, e) =>  { toolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText); };
			ButtonHelp.MouseLeave += (sender, e) =>  { toolTip.SetToolTip(ButtonHelp, null); };

			//PanelStream
			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;
			Left = 4;
			ParentChanged += PanelToolsStream_ParentChanged;
			//EventManager
			EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
			EventManager.SignalManagerMeasurementStart += EventManager_SignalManagerMeasurementStart;
			EventManager.SignalManagerMeasurementStop += EventManager_SignalManagerMeasurementStop;
			EventManager.SignalManagerMeasurementFail += EventManager_SignalManagerMeasurementFail;
			EventManager.SignalManagerMeasurementData += EventManager_SignalManagerMeasurementData;
			EventManager.SignalManagerDeviceChanged += EventManager_SignalManagerDeviceChanged;

			//Controls
			Controls.Add(ButtonStartStop);
			Controls.Add(RbScreens);
			Controls.Add(RbFlow);
			Controls.Add(UndoRedoPanel);
			Controls.Add(ButtonSaveScreen);
			Controls.Add(ButtonHelp);
		}
		
		
		
		//custom events
		public event StartStopClickEventHandler StartStopClick;
		public event FlowChangedEventHandler FlowChanged;
		public event UndoRedoClickEventHandler UndoRedoClick;
		public event EventHandler SaveScreenClick;
		public event EventHandler HelpClick;
		void OnStartStopClick(StartStopClickEventArgs e)
		{
			if(null != StartStopClick)	StartStopClick(this, e);
		}
		void OnFlowChanged(FlowChangedEventArgs e)
		{
			if(null != FlowChanged)	FlowChanged(this, e);
		}
		void OnUndoRedoClick(UndoRedoClickEventArgs e)
		{
			if(null != UndoRedoClick)	UndoRedoClick(this, e);
		}
		void OnSaveScreenClick()
		{
			// Unlike the other events, this one passes the save button, not the panel, as sender.
			if(null != SaveScreenClick)	SaveScreenClick(ButtonSaveScreen, new EventArgs());
		}
		void OnHelpClick()
		{
			if(null != HelpClick)	HelpClick(this, new EventArgs());
		}
		
		
		//events
		void ButtonStartStop_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			if(null != btn)
			{
				bool Start;
				// A "Start" tag (or any unknown tag) gives Start = true and flips the button to
				// its Stop look. A "Stop" tag gives Start = false and leaves the look unchanged,
				// because the stop and fail handlers restore it.
				switch((string)btn.Tag)
				{
					case "Start":
						Start = true;
						ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
						ButtonStartStop.Tag = "Stop";
						ButtonStartStop.Image = BmpStop;
						break;
					case "Stop":
						Start = false;
						break;
					default:
						Start = true;
						ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
						ButtonStartStop.Tag = "Stop";
						ButtonStartStop.Image = BmpStop;
						break;
				}
				OnStartStopClick(new StartStopClickEventArgs(Start));
			}
		}
		void RadioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			// CheckedChanged fires on both the button being unchecked and the one being checked.
			// Filtering on Checked raises FlowChanged once per switch: true for RbFlow, false for
			// RbScreens.
			if(null != rb && rb.Checked)
			{
				bool Mode = false;
				switch(rb.Name)
				{
					case "RbScreens":
						Mode = false;
						break;
					case "RbFlow":
						Mode = true;
						break;
				}
				OnFlowChanged(new FlowChangedEventArgs(Mode));
			}
		}
		void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
		{
			// Converts the undo/redo panel's nested args type into this panel's own
			// UndoRedoClickEventArgs with the same Index.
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
		void PanelToolsStream_ParentChanged(object sender, EventArgs e)
		{
			if(null != Parent)
			{
				// On attach, history is cleared and the start/stop button is enabled from the
				// current connection state, since device changes were ignored while detached.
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
			if(!IsEventHandlersEnabled) return;
			
			// PerformClick routes Space through ButtonStartStop_Click, so the same tag logic runs
			// as for a mouse click.
			if(e.KeyData == Keys.Space)	ButtonStartStop.PerformClick();
			if(e.KeyData == Keys.H)
			{
				// H toggles the mode. PerformClick checks the other radio button, which fires
				// CheckedChanged and so FlowChanged.
				if(RbScreens.Checked)	RbFlow.PerformClick();
				else if(RbFlow.Checked)	RbScreens.PerformClick();
			}
			// Page Down (Next) maps to undo and Page Up (Prior) to redo; Home and End jump to the
			// ends of the history.
			if(e.KeyData == Keys.Next)	UndoRedoPanel.ButtonUndoPerformClick();
			if(e.KeyData == Keys.Prior)	UndoRedoPanel.ButtonRedoPerformClick();
			if(e.KeyData == Keys.Home)	UndoRedoPanel.GoToFirst();
			if(e.KeyData == Keys.End)	UndoRedoPanel.GoToLast();
		}
		void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
		{
			if(!IsEventHandlersEnabled) return;
			
			// A new measurement clears the undo/redo history and restarts the element count.
			UndoRedoPanel.Reset();
			Counter = 0;
		}
		void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
		{
			if(!IsEventHandlersEnabled) return;
			
			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
			
			// Stop steps the index once more before marking the stop in the undo/redo panel.
			UndoRedoPanel.IncreaseIndex();
			UndoRedoPanel.SetStop();
		}
		void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
		{
			if(!IsEventHandlersEnabled) return;
			
			// Failure restores the Start look but leaves the undo/redo panel untouched.
			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
		}
		void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
		{
			// This handler has no IsEventHandlersEnabled check, so it counts data even while
			// detached. With 600-element packets the count goes 600, then 1200 → 200 with one
			// index step, 800, then 1400 → 400 with another step.
			Counter += e.Packet.DataA.Length;
			if(Counter >= 1000)
			{
				Counter -= 1000;
				UndoRedoPanel.IncreaseIndex();
			}
		}
		void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
		{
			if(!IsEventHandlersEnabled) return;
			
			// Follows the device connection state so a measurement can only be started from the
			// button while a device is connected.
			ButtonStartStop.Enabled = e.IsConnected;
		}
	}
}
