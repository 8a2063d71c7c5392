/*
 * Builds a docked WinForms toolbar for a coil-on-plug display: a start/stop button, seven mutually
 * exclusive view-mode radio buttons, an undo/redo panel, save-screen and help buttons, and an RPM
 * indicator. Clicks on these controls are turned into the panel's own public events, and each
 * event carries the chosen start flag, view mode or undo/redo index. The panel also subscribes to
 * static EventManager events for key commands, measurement start/stop/fail/data and device
 * changes, and updates its own controls from them. Every EventManager handler first checks
 * IsEventHandlersEnabled, which the ParentChanged handler sets to true only while the panel sits
 * in a parent control. The start/stop state is held as the string "Start" or "Stop" in the
 * button's Tag.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace IXVOTIX
{
	public class PanelToolsCoilOnPlugDemo : System.Windows.Forms.Panel
	{
		#region Private fields

		/// <summary>
		/// Gate checked by every EventManager handler. It is false from construction until the
		/// panel gets a parent, so a panel that is not placed anywhere ignores key, measurement and
		/// device events.
		/// </summary>
		private bool IsEventHandlersEnabled;
		private System.Windows.Forms.Button ButtonStartStop;
		private System.Windows.Forms.RadioButton RbParade;
		private System.Windows.Forms.RadioButton RbRaster;
		private System.Windows.Forms.RadioButton RbOverlay;
		private System.Windows.Forms.RadioButton RbSingle1;
		private System.Windows.Forms.RadioButton RbSingle2;
		private System.Windows.Forms.RadioButton RbSingle3;
		private System.Windows.Forms.RadioButton RbSingle4;
		private UndoRedoPanel UndoRedoPanel;
		private System.Windows.Forms.Button ButtonSaveScreen;
		private System.Windows.Forms.Button ButtonHelp;
		private IndicatorRPM IndicatorRpm;
		/// <summary>
		/// Both bitmaps are loaded once and swapped into ButtonStartStop.Image on each state
		/// change, so a toggle does not reload a resource.
		/// </summary>
		private Bitmap BmpStart;
		private Bitmap BmpStop;

		#endregion

		#region Public events

		/// <summary>
		/// Raised with Start = true when the button's Tag is anything but "Stop", and with false
		/// otherwise.
		/// </summary>
		public event StartStopClickEventHandler StartStopClick;
		public event ViewChangedEventHandler ViewChanged;
		public event UndoRedoClickEventHandler UndoRedoClick;
		public event EventHandler SaveScreenClick;
		public event EventHandler HelpClick;

		#endregion

		#region Construction and destruction

		public PanelToolsCoilOnPlugDemo()
		{
			IsEventHandlersEnabled = false;
			// One ToolTip is shared by all controls. Each control sets its own text on MouseEnter
			// and clears it with null on MouseLeave, so only the hovered control shows a tip.
			ToolTip ToolTip = new ToolTip();

			#region Init button StartStop

			// Bitmap(Type, string) reads an embedded manifest resource whose name is scoped by the
			// namespace of the given type.
			BmpStart = new Bitmap(typeof(PanelToolsCoilOnPlugDemo), "Pictures.Start.png");
			BmpStop = new Bitmap(typeof(PanelToolsCoilOnPlugDemo), "Pictures.Stop.png");

			ButtonStartStop = new Button();
			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			// The Tag string is the start/stop state that ButtonStartStop_Click reads. The
			// measurement stop and fail handlers write it back to "Start".
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
			ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
			ButtonStartStop.Size = new System.Drawing.Size(120, 36);
			ButtonStartStop.Location = new System.Drawing.Point(16, 6);
			ButtonStartStop.Font = new System.Drawing.Font("Tahoma", 12, FontStyle.Bold);
			ButtonStartStop.Click += new System.EventHandler(this.ButtonStartStop_Click);
			ButtonStartStop.MouseEnter += delegate { ToolTip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText); };
			ButtonStartStop.MouseLeave += delegate { ToolTip.SetToolTip(ButtonStartStop, null); };

			#endregion

			#region Init radio button Parade

			RbParade = new RadioButton();
			RbParade.Name = "RbParade";
			RbParade.Image = new Bitmap(typeof(PanelToolsCoilOnPlugDemo), "Pictures.Parade.png");
			RbParade.Appearance = Appearance.Button;
			// Checked is set before the CheckedChanged handler is attached, so setting the initial
			// Parade mode raises no ViewChanged.
			RbParade.Checked = true;
			RbParade.Size = new System.Drawing.Size(36, 36);
			// Each control's X position is derived from the previous control's Left + Width, so
			// resizing one control shifts every control placed after it. Example: 16 + 120 + 8 =
			// 144 for Parade, then 144 + 36 + 2 = 182 for Raster and 220 for Overlay.
			RbParade.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
			RbParade.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			RbParade.MouseEnter += delegate { ToolTip.SetToolTip(RbParade, AppStrings.PanelToolsIgnitionRbParadeTtText); };
			RbParade.MouseLeave += delegate { ToolTip.SetToolTip(RbParade, null); };

			#endregion

			#region Init radio button Raster

			RbRaster = new RadioButton();
			RbRaster.Name = "RbRaster";
			RbRaster.Image = new Bitmap(typeof(PanelToolsCoilOnPlugDemo), "Pictures.Raster.png");
			RbRaster.Appearance = Appearance.Button;
			RbRaster.Checked = false;
			RbRaster.Size = new System.Drawing.Size(36, 36);
			RbRaster.Location = new Point(RbParade.Left + RbParade.Width + 2, 6);
			RbRaster.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			RbRaster.MouseEnter += delegate { ToolTip.SetToolTip(RbRaster, AppStrings.PanelToolsIgnitionRbRasterTtText); };
			RbRaster.MouseLeave += delegate { ToolTip.SetToolTip(RbRaster, null); };

			#endregion

			#region Init radio button Overlay

			RbOverlay = new RadioButton();
			RbOverlay.Name = "RbOverlay";
			RbOverlay.Image = new Bitmap(typeof(PanelToolsCoilOnPlugDemo), "Pictures.Overlay.png");
			RbOverlay.Appearance = Appearance.Button;
			RbOverlay.Checked = false;
			RbOverlay.Size = new System.Drawing.Size(36, 36);
			RbOverlay.Location = new Point(RbRaster.Left + RbRaster.Width + 2, 6);
			RbOverlay.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			RbOverlay.MouseEnter += delegate { ToolTip.SetToolTip(RbOverlay, AppStrings.PanelToolsIgnitionRbOverlayTtText); };
			RbOverlay.MouseLeave += delegate { ToolTip.SetToolTip(RbOverlay, null); };

			#endregion

			#region Init radio buttons Single1 - Single4

			// The four 18 px single-cylinder buttons form a 2x2 grid inside one 36 px slot. Button
			// 1 sits at 220 + 36 + 2 = 258, button 2 at 258 + 18 = 276, and buttons 3 and 4 sit
			// under them at Y = RbSingle1.Bottom = 24.
			RbSingle1 = new RadioButton();
			RbSingle1.Name = "RbSingle1";
			RbSingle1.Text = @"1";
			RbSingle1.TextAlign = ContentAlignment.MiddleCenter;
			RbSingle1.Font = new System.Drawing.Font("Tahoma", 8, FontStyle.Bold);
			RbSingle1.ForeColor = AppMainForm.ColorMain;
			RbSingle1.Appearance = Appearance.Button;
			RbSingle1.Checked = false;
			RbSingle1.Size = new System.Drawing.Size(18, 18);
			RbSingle1.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, 6);
			RbSingle1.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			RbSingle1.MouseEnter += delegate { ToolTip.SetToolTip(RbSingle1, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle1.MouseLeave += delegate { ToolTip.SetToolTip(RbSingle1, null); };

			RbSingle2 = new RadioButton();
			RbSingle2.Name = "RbSingle2";
			RbSingle2.Text = @"2";
			RbSingle2.TextAlign = ContentAlignment.MiddleCenter;
			RbSingle2.Font = new System.Drawing.Font("Tahoma", 8, FontStyle.Bold);
			RbSingle2.ForeColor = AppMainForm.ColorMain;
			RbSingle2.Appearance = Appearance.Button;
			RbSingle2.Checked = false;
			RbSingle2.Size = new System.Drawing.Size(18, 18);
			RbSingle2.Location = new Point(RbSingle1.Left + RbSingle1.Width, 6);
			RbSingle2.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			RbSingle2.MouseEnter += delegate { ToolTip.SetToolTip(RbSingle2, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle2.MouseLeave += delegate { ToolTip.SetToolTip(RbSingle2, null); };

			RbSingle3 = new RadioButton();
			RbSingle3.Name = "RbSingle3";
			RbSingle3.Text = @"3";
			RbSingle3.TextAlign = ContentAlignment.MiddleCenter;
			RbSingle3.Font = new System.Drawing.Font("Tahoma", 8, FontStyle.Bold);
			RbSingle3.ForeColor = AppMainForm.ColorMain;
			RbSingle3.Appearance = Appearance.Button;
			RbSingle3.Checked = false;
			RbSingle3.Size = new System.Drawing.Size(18, 18);
			RbSingle3.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, RbSingle1.Bottom);
			RbSingle3.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			RbSingle3.MouseEnter += delegate { ToolTip.SetToolTip(RbSingle3, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle3.MouseLeave += delegate { ToolTip.SetToolTip(RbSingle3, null); };

			RbSingle4 = new RadioButton();
			RbSingle4.Name = "RbSingle4";
			RbSingle4.Text = @"4";
			RbSingle4.TextAlign = ContentAlignment.MiddleCenter;
			RbSingle4.Font = new System.Drawing.Font("Tahoma", 8, FontStyle.Bold);
			RbSingle4.ForeColor = AppMainForm.ColorMain;
			RbSingle4.Appearance = Appearance.Button;
			RbSingle4.Checked = false;
			RbSingle4.Size = new System.Drawing.Size(18, 18);
			RbSingle4.Location = new Point(RbSingle3.Left + RbSingle3.Width, RbSingle2.Bottom);
			RbSingle4.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			RbSingle4.MouseEnter += delegate { ToolTip.SetToolTip(RbSingle4, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle4.MouseLeave += delegate { ToolTip.SetToolTip(RbSingle4, null); };

			#endregion

			#region Init Undo/Redo panel

			UndoRedoPanel = new UndoRedoPanel();
			// The panel is placed from RbSingle2's right edge, which is the right edge of the 2x2
			// grid: 276 + 18 + 8 = 302.
			UndoRedoPanel.Location = new Point(RbSingle2.Left + RbSingle2.Width + 8, 6);
			UndoRedoPanel.UndoRedoClick += new UndoRedoPanel.UndoRedoClickEventHandler(UndoRedoPanel_UndoRedoClick);

			#endregion

			#region Init button SaveScreen

			ButtonSaveScreen = new Button();
			ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsCoilOnPlugDemo), "Pictures.SaveScreen.png");
			ButtonSaveScreen.Size = new System.Drawing.Size(36, 36);
			// The save button's position depends on UndoRedoPanel.Width as it stands right after
			// that panel's construction.
			ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
			ButtonSaveScreen.Click += new EventHandler(this.ButtonSaveScreen_Click);
			ButtonSaveScreen.MouseEnter += delegate { ToolTip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText); };
			ButtonSaveScreen.MouseLeave += delegate { ToolTip.SetToolTip(ButtonSaveScreen, null); };

			#endregion

			#region Init button Help

			ButtonHelp = new Button();
			ButtonHelp.Image = new Bitmap(typeof(PanelToolsCoilOnPlugDemo), "Pictures.Help.png");
			ButtonHelp.Size = new System.Drawing.Size(36, 36);
			ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
			ButtonHelp.Click += new EventHandler(this.ButtonHelp_Click);
			ButtonHelp.MouseEnter += delegate { ToolTip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText); };
			ButtonHelp.MouseLeave += delegate { ToolTip.SetToolTip(ButtonHelp, null); };

			#endregion

			#region Init panel

			IndicatorRpm = new IndicatorRPM();
			// No Location is set here. OnResize places the indicator against the right edge
			// whenever the panel's size changes.
			IndicatorRpm.Value = 0;

			Dock = DockStyle.Fill;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.DoubleBuffered = true;
			this.Left = 4;
			// Attaching the panel to a parent turns the EventManager handlers on, and detaching it
			// turns them off.
			this.ParentChanged += new System.EventHandler(this.PanelToolsCoilOnPlug_ParentChanged);
			EventManager.MainFormKeyCommand += new KeyEventHandler(this.EventManager_MainFormKeyCommand);
			EventManager.SignalManagerMeasurementStart += new System.EventHandler(this.EventManager_SignalManagerMeasurementStart);
			EventManager.SignalManagerMeasurementStop += new System.EventHandler(this.EventManager_SignalManagerMeasurementStop);
			EventManager.SignalManagerMeasurementFail += new System.EventHandler(this.EventManager_SignalManagerMeasurementFail);
			EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(this.EventManager_SignalManagerMeasurementData);
			EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(this.EventManager_SignalManagerDeviceChanged);
			// All seven radio buttons share this panel as their container, so WinForms unchecks
			// the others when one is checked.
			this.Controls.Add(this.ButtonStartStop);
			this.Controls.Add(this.RbParade);
			this.Controls.Add(this.RbRaster);
			this.Controls.Add(this.RbOverlay);
			this.Controls.Add(this.RbSingle1);
			this.Controls.Add(this.RbSingle2);
			this.Controls.Add(this.RbSingle3);
			this.Controls.Add(this.RbSingle4);
			this.Controls.Add(this.UndoRedoPanel);
			this.Controls.Add(this.ButtonSaveScreen);
			this.Controls.Add(this.ButtonHelp);
			this.Controls.Add(this.IndicatorRpm);

			#endregion
		}

		#endregion

		#region Protected overrided methods

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Keeps the indicator 30 px from the right border. Example: a width of 800 and an
			// indicator 100 px wide give X = 670.
			IndicatorRpm.Location = new Point(this.Width - IndicatorRpm.Width - 30, 6);
		}

		#endregion

		#region Private event methods

		/// <summary>
		/// Each On* method checks for subscribers before invoking, because invoking an event with
		/// no subscribers would throw.
		/// </summary>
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

		private void OnSaveScreenClick()
		{
			// Unlike the other events, the sender here is ButtonSaveScreen rather than the panel.
			if (SaveScreenClick != null)
				SaveScreenClick(ButtonSaveScreen, new EventArgs());
		}

		private void OnHelpClick()
		{
			if (HelpClick != null)
				HelpClick(this, new EventArgs());
		}

		#endregion

		#region Private form event methods

		/// <summary>
		/// From any Tag but "Stop" (including "Start"), the click switches the button to its Stop
		/// look at once and raises Start = true. From "Stop", it raises Start = false and leaves
		/// the button unchanged. The button returns to Start only when a measurement stop or fail
		/// event arrives.
		/// </summary>
		private void ButtonStartStop_Click(object Sender, EventArgs e)
		{
			Button Button = Sender as Button;
			if (Button != null)
			{
				bool Start;
				if ((Button.Tag as string) != "Stop")
				{
					Start = true;
					ButtonStartStop.Text = AppStrings.PanelToolsButtonStopText;
					ButtonStartStop.Tag = "Stop";
					ButtonStartStop.Image = BmpStop;
				}
				else Start = false;
				this.OnStartStopClick(new StartStopClickEventArgs(Start));
			}
		}

		/// <summary>
		/// CheckedChanged fires both for the button being unchecked and for the one being checked.
		/// Testing Checked means each switch raises exactly one ViewChanged, for the new mode. The
		/// case labels must match the Name strings set in the constructor, and an unmatched name
		/// falls back to Parade.
		/// </summary>
		private void RadioButton_CheckedChanged(object Sender, EventArgs e)
		{
			RadioButton RadioButton = Sender as RadioButton;
			if (RadioButton != null && RadioButton.Checked)
			{
				CylViewMode CylViewMode = CylViewMode.Parade;
				switch (RadioButton.Name)
				{
					case "RbParade":
						CylViewMode = CylViewMode.Parade;
						break;
					case "RbRaster":
						CylViewMode = CylViewMode.Raster;
						break;
					case "RbOverlay":
						CylViewMode = CylViewMode.Overlay;
						break;
					case "RbSingle1":
						CylViewMode = CylViewMode.Single1;
						break;
					case "RbSingle2":
						CylViewMode = CylViewMode.Single2;
						break;
					case "RbSingle3":
						CylViewMode = CylViewMode.Single3;
						break;
					case "RbSingle4":
						CylViewMode = CylViewMode.Single4;
						break;
				}
				OnViewChanged(new ViewChangedEventArgs(CylViewMode));
			}
		}

		/// <summary>
		/// The index is re-wrapped from the nested UndoRedoPanel argument type into this panel's
		/// own UndoRedoClickEventArgs.
		/// </summary>
		private void UndoRedoPanel_UndoRedoClick(object sender, UndoRedoPanel.UndoRedoClickEventArgs e)
		{
			OnUndoRedoClick(new UndoRedoClickEventArgs(e.Index));
		}

		private void ButtonSaveScreen_Click(object Sender, EventArgs e)
		{
			OnSaveScreenClick();
		}

		private void ButtonHelp_Click(object Sender, EventArgs e)
		{
			OnHelpClick();
		}

		/// <summary>
		/// Attaching the panel also clears the undo/redo history and re-enables the start button,
		/// even if an earlier device change had disabled it.
		/// </summary>
		private void PanelToolsCoilOnPlug_ParentChanged(object Sender, EventArgs e)
		{
			if (Parent != null)
			{
				IsEventHandlersEnabled = true;
				UndoRedoPanel.Reset();
				ButtonStartStop.Enabled = true;
			}
			else IsEventHandlersEnabled = false;
		}

		#endregion

		#region Private event manager methods

		/// <summary>
		/// Key commands are compared with KeyData, which includes modifier bits, so for example
		/// Shift+1 matches no branch. PerformClick sends each key through the same handlers as a
		/// mouse click. Space toggles start/stop, the digits 1 to 4 pick a single-cylinder view,
		/// and PageDown/PageUp/Home/End drive undo, redo, first and last.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object Sender, KeyEventArgs e)
		{
			if (!IsEventHandlersEnabled) return;

			if (e.KeyData == Keys.Space)							ButtonStartStop.PerformClick();
			if (e.KeyData == Keys.D1 || e.KeyData == Keys.NumPad1)	RbSingle1.PerformClick();
			if (e.KeyData == Keys.D2 || e.KeyData == Keys.NumPad2)	RbSingle2.PerformClick();
			if (e.KeyData == Keys.D3 || e.KeyData == Keys.NumPad3)	RbSingle3.PerformClick();
			if (e.KeyData == Keys.D4 || e.KeyData == Keys.NumPad4)	RbSingle4.PerformClick();
			// H steps through the modes in the order Parade, Raster, Overlay, 1, 2, 3, 4 and then
			// back to Parade. Clicking a radio button checks it, and that raises ViewChanged
			// through RadioButton_CheckedChanged.
			if (e.KeyData == Keys.H)
			{
				if (RbParade.Checked)			RbRaster.PerformClick();
				else if (RbRaster.Checked)		RbOverlay.PerformClick();
				else if (RbOverlay.Checked)		RbSingle1.PerformClick();
				else if (RbSingle1.Checked)	RbSingle2.PerformClick();
				else if (RbSingle2.Checked)	RbSingle3.PerformClick();
				else if (RbSingle3.Checked)	RbSingle4.PerformClick();
				else if (RbSingle4.Checked)	RbParade.PerformClick();
			}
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
		/// A new measurement clears the undo/redo history.
		/// </summary>
		private void EventManager_SignalManagerMeasurementStart(object Sender, EventArgs e)
		{
			if (!IsEventHandlersEnabled) return;

			UndoRedoPanel.Reset();
		}

		/// <summary>
		/// Restoring the "Start" Tag makes the next click raise Start = true again. The undo/redo
		/// panel is also told that recording has stopped.
		/// </summary>
		private void EventManager_SignalManagerMeasurementStop(object Sender, EventArgs e)
		{
			if (!IsEventHandlersEnabled) return;

			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
			UndoRedoPanel.SetStop();
		}

		/// <summary>
		/// A failure restores the Start look of the button, but unlike a stop it does not call
		/// UndoRedoPanel.SetStop.
		/// </summary>
		private void EventManager_SignalManagerMeasurementFail(object Sender, EventArgs e)
		{
			if (!IsEventHandlersEnabled) return;

			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
		}

		/// <summary>
		/// Each data packet updates the RPM readout and advances the undo/redo index by one, so the
		/// index counts the packets received since the last reset.
		/// </summary>
		private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
		{
			if (!IsEventHandlersEnabled) return;

			IndicatorRpm.Value = e.Packet.RPM;
			UndoRedoPanel.IncreaseIndex();
		}

		/// <summary>
		/// The start button stays enabled only while the device reports that it is connected.
		/// </summary>
		private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
		{
			if (!IsEventHandlersEnabled) return;

			ButtonStartStop.Enabled = e.IsConnected;
		}

		#endregion
	}
}
