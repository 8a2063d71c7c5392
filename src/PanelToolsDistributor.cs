/*
 * Provides a toolbar panel with a start/stop button, seven view-mode radio buttons, an undo/redo
 * panel, save-screen and help buttons and an RPM indicator, and re-raises their clicks as its own
 * public events. It also subscribes to static EventManager events for key commands and for
 * measurement and device notifications, and those handlers act only while IsEventHandlersEnabled
 * is true. That flag is set when the panel gains a parent and cleared when it loses one. The
 * start/stop button keeps its state in its Tag string: a click on "Start" flips it to "Stop" at
 * once, and only the measurement stop or fail notifications flip it back. Each measurement data
 * packet updates the RPM indicator and advances the undo/redo index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
	public class PanelToolsDistributor : Panel
	{
		/// <summary>
		/// Gates every EventManager handler below; it stays false until the panel is attached to a
		/// parent, so notifications arriving while detached change nothing.
		/// </summary>
		bool IsEventHandlersEnabled = false;

		/// <summary>
		/// Its Tag holds "Start" or "Stop" and decides what the next click requests, so the Tag and
		/// the Text and Image must be changed together.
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
		/// Both images are loaded once from embedded resources and swapped by reference when the
		/// button changes state.
		/// </summary>
		Bitmap BmpStart = new Bitmap(typeof(PanelToolsDistributor), "Pictures.Start.png");
		Bitmap BmpStop = new Bitmap(typeof(PanelToolsDistributor), "Pictures.Stop.png");

		public event StartStopClickEventHandler StartStopClick = null;
		public event UndoRedoClickEventHandler UndoRedoClick = null;
		public event ViewChangedEventHandler ViewChanged = null;
		public event EventHandler SaveScreenClick = null;
		public event EventHandler HelpClick = null;

		public PanelToolsDistributor()
		{
			ToolTip tooltip = new ToolTip();

			ButtonStartStop.Text = AppStrings.PanelToolsButtonStartText;
			ButtonStartStop.Tag = "Start";
			ButtonStartStop.Image = BmpStart;
			ButtonStartStop.ImageAlign = ContentAlignment.MiddleLeft;
			ButtonStartStop.Size = new Size(120, 36);
			ButtonStartStop.Location = new Point(16, 6);
			ButtonStartStop.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			ButtonStartStop.Click += ButtonStartStop_Click;
			// One ToolTip instance is captured by all these lambdas; the text is set on enter and
			// cleared on leave rather than assigned once.
			ButtonStartStop.MouseEnter += (sender, e) => { tooltip.SetToolTip(ButtonStartStop, AppStrings.PanelToolsButtonStartStopTtText); };
			ButtonStartStop.MouseLeave += (sender, e) => { tooltip.SetToolTip(ButtonStartStop, null); };

			RbParade.Name = "RbParade";
			RbParade.Image = new Bitmap(typeof(PanelToolsDistributor), "Pictures.Parade.png");
			RbParade.Appearance = Appearance.Button;
			// Checked is set before CheckedChanged is subscribed, so constructing the panel raises
			// no ViewChanged.
			RbParade.Checked = true;
			RbParade.Size = new Size(36, 36);
			// Layout runs left to right from the start/stop button: 16 + 120 + 8 = 144 for Parade,
			// then 182 for Raster and 220 for Overlay, each 36 wide with a 2 pixel gap.
			RbParade.Location = new Point(ButtonStartStop.Left + ButtonStartStop.Width + 8, 6);
			RbParade.CheckedChanged += RadioButton_CheckedChanged;
			RbParade.MouseEnter += (sender, e) => { tooltip.SetToolTip(RbParade, AppStrings.PanelToolsIgnitionRbParadeTtText); };
			RbParade.MouseLeave += (sender, e) => { tooltip.SetToolTip(RbParade, null); };

			RbRaster.Name = "RbRaster";
			RbRaster.Image = new Bitmap(typeof(PanelToolsDistributor), "Pictures.Raster.png");
			RbRaster.Appearance = Appearance.Button;
			RbRaster.Checked = false;
			RbRaster.Size = new Size(36, 36);
			RbRaster.Location = new Point(RbParade.Left + RbParade.Width + 2, 6);
			RbRaster.CheckedChanged += RadioButton_CheckedChanged;
			RbRaster.MouseEnter += (sender, e) => { tooltip.SetToolTip(RbRaster, AppStrings.PanelToolsIgnitionRbRasterTtText); };
			RbRaster.MouseLeave += (sender, e) => { tooltip.SetToolTip(RbRaster, null); };

			RbOverlay.Name = "RbOverlay";
			RbOverlay.Image = new Bitmap(typeof(PanelToolsDistributor), "Pictures.Overlay.png");
			RbOverlay.Appearance = Appearance.Button;
			RbOverlay.Checked = false;
			RbOverlay.Size = new Size(36, 36);
			RbOverlay.Location = new Point(RbRaster.Left + RbRaster.Width + 2, 6);
			RbOverlay.CheckedChanged += RadioButton_CheckedChanged;
			RbOverlay.MouseEnter += (sender, e) => { tooltip.SetToolTip(RbOverlay, AppStrings.PanelToolsIgnitionRbOverlayTtText); };
			RbOverlay.MouseLeave += (sender, e) => { tooltip.SetToolTip(RbOverlay, null); };

			RbSingle1.Name = "RbSingle1";
			RbSingle1.Text = "1";
			RbSingle1.TextAlign = ContentAlignment.MiddleCenter;
			RbSingle1.Font = new Font("Tahoma", 8f, FontStyle.Bold);
			RbSingle1.ForeColor = AppMainForm.ColorMain;
			RbSingle1.Appearance = Appearance.Button;
			RbSingle1.Checked = false;
			RbSingle1.Size = new Size(18, 18);
			// The four 18x18 single-view buttons form a 2x2 grid beside Overlay: 1 at (258,6), 2
			// at (276,6), 3 at (258,24) and 4 at (276,24), where RbSingle1.Bottom is 6 + 18 = 24.
			RbSingle1.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, 6);
			RbSingle1.CheckedChanged += RadioButton_CheckedChanged;
			RbSingle1.MouseEnter += (sender, e) => { tooltip.SetToolTip(RbSingle1, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle1.MouseLeave += (sender, e) => { tooltip.SetToolTip(RbSingle1, null); };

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
			RbSingle2.MouseEnter += (sender, e) => { tooltip.SetToolTip(RbSingle2, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle2.MouseLeave += (sender, e) => { tooltip.SetToolTip(RbSingle2, null); };

			RbSingle3.Name = "RbSingle3";
			RbSingle3.Text = "3";
			RbSingle3.TextAlign = ContentAlignment.MiddleCenter;
			RbSingle3.Font = new Font("Tahoma", 8f, FontStyle.Bold);
			RbSingle3.ForeColor = AppMainForm.ColorMain;
			RbSingle3.Appearance = Appearance.Button;
			RbSingle3.Checked = false;
			RbSingle3.Size = new Size(18, 18);
			RbSingle3.Location = new Point(RbOverlay.Left + RbOverlay.Width + 2, RbSingle1.Bottom);
			RbSingle3.CheckedChanged += RadioButton_CheckedChanged;
			RbSingle3.MouseEnter += (sender, e) => { tooltip.SetToolTip(RbSingle3, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle3.MouseLeave += (sender, e) => { tooltip.SetToolTip(RbSingle3, null); };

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
			RbSingle4.MouseEnter += (sender, e) => { tooltip.SetToolTip(RbSingle4, AppStrings.PanelToolsIgnitionButtonSingleTtText); };
			RbSingle4.MouseLeave += (sender, e) => { tooltip.SetToolTip(RbSingle4, null); };

			// Placed after the right column of the grid: 276 + 18 + 8 = 302.
			UndoRedoPanel.Location = new Point(RbSingle2.Left + RbSingle2.Width + 8, 6);
			UndoRedoPanel.UndoRedoClick += UndoRedoPanel_UndoRedoClick;

			ButtonSaveScreen.Image = new Bitmap(typeof(PanelToolsDistributor), "Pictures.SaveScreen.png");
			ButtonSaveScreen.Size = new Size(36, 36);
			ButtonSaveScreen.Location = new Point(UndoRedoPanel.Left + UndoRedoPanel.Width + 8, 6);
			ButtonSaveScreen.Click += ButtonSaveScreen_Click;
			ButtonSaveScreen.MouseEnter += (sender, e) => { tooltip.SetToolTip(ButtonSaveScreen, AppStrings.PanelToolsButtonSaveScreenTtText); };
			ButtonSaveScreen.MouseLeave += (sender, e) => { tooltip.SetToolTip(ButtonSaveScreen, null); };

			ButtonHelp.Image = new Bitmap(typeof(PanelToolsDistributor), "Pictures.Help.png");
			ButtonHelp.Size = new Size(36, 36);
			ButtonHelp.Location = new Point(ButtonSaveScreen.Left + ButtonSaveScreen.Width + 2, 6);
			ButtonHelp.Click += ButtonHelp_Click;
			ButtonHelp.MouseEnter += (sender, e) => { tooltip.SetToolTip(ButtonHelp, AppStrings.PanelToolsButtonHelpTtText); };
			ButtonHelp.MouseLeave += (sender, e) => { tooltip.SetToolTip(ButtonHelp, null); };

			IndicatorRpm.Value = 0;

			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = true;
			Left = 4;
			ParentChanged += PanelToolsDistributor_ParentChanged;

			// These subscriptions to static events are made once, in the constructor; whether a
			// handler acts is decided at run time by IsEventHandlersEnabled.
			EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;
			EventManager.SignalManagerMeasurementStart += EventManager_SignalManagerMeasurementStart;
			EventManager.SignalManagerMeasurementStop += EventManager_SignalManagerMeasurementStop;
			EventManager.SignalManagerMeasurementFail += EventManager_SignalManagerMeasurementFail;
			EventManager.SignalManagerMeasurementData += EventManager_SignalManagerMeasurementData;
			EventManager.SignalManagerDeviceChanged += EventManager_SignalManagerDeviceChanged;

			// IndicatorRpm gets no location here; OnResize places it.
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

		#region Overrides

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Keeps the indicator right-aligned with a 30 pixel margin; for example, a panel 800
			// wide and an indicator 100 wide give x = 670.
			IndicatorRpm.Location = new Point(Width - IndicatorRpm.Width - 30, 6);
		}

		#endregion

		#region Private members

		void OnStartStopClick(StartStopClickEventArgs e)
		{
			if (StartStopClick != null)
				StartStopClick(this, e);
		}

		void OnUndoRedoClick(UndoRedoClickEventArgs e)
		{
			if (UndoRedoClick != null)
				UndoRedoClick(this, e);
		}

		void OnViewChanged(ViewChangedEventArgs e)
		{
			if (ViewChanged != null)
				ViewChanged(this, e);
		}

		/// <summary>
		/// The sender passed is ButtonSaveScreen rather than the panel, unlike the other events.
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

		#endregion

		#region Control's event handlers

		/// <summary>
		/// Both "Start" and any unrecognised Tag request a start and switch the button to its Stop
		/// look immediately. "Stop" requests a stop but leaves the look unchanged until the
		/// MeasurementStop or MeasurementFail handler restores it. Space-key presses also arrive
		/// here through PerformClick.
		/// </summary>
		void ButtonStartStop_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;

			if (btn == null)
				return;

			bool flag;

			switch ((string)btn.Tag)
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

		/// <summary>
		/// Switching views fires CheckedChanged twice, once for the button being unchecked and once
		/// for the one being checked. Returning on the unchecked one means a single ViewChanged is
		/// raised per switch. A name missing from the switch falls back to Parade.
		/// </summary>
		void RadioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;

			if (rb == null || !rb.Checked)
				return;

			CylViewMode view = CylViewMode.Parade;

			switch (rb.Name)
			{
				case "RbParade": view = CylViewMode.Parade; break;
				case "RbRaster": view = CylViewMode.Raster; break;
				case "RbOverlay": view = CylViewMode.Overlay; break;
				case "RbSingle1": view = CylViewMode.Single1; break;
				case "RbSingle2": view = CylViewMode.Single2; break;
				case "RbSingle3": view = CylViewMode.Single3; break;
				case "RbSingle4": view = CylViewMode.Single4; break;
			}

			OnViewChanged(new ViewChangedEventArgs(view));
		}

		/// <summary>
		/// Repackages the inner panel's index into this panel's own UndoRedoClickEventArgs type.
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
		/// On attach, clears undo/redo history and enables start/stop from the global connection
		/// flag, since device-change events received while detached were ignored.
		/// </summary>
		void PanelToolsDistributor_ParentChanged(object sender, EventArgs e)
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
		/// KeyData is compared exactly, so a key pressed with a modifier matches nothing. H cycles
		/// Parade, Raster, Overlay, 1, 2, 3, 4 and back to Parade. PageDown (Next) undoes and
		/// PageUp (Prior) redoes.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			if (e.KeyData == Keys.Space)
				ButtonStartStop.PerformClick();

			if (e.KeyData == Keys.D1 || e.KeyData == Keys.NumPad1)
				RbSingle1.PerformClick();

			if (e.KeyData == Keys.D2 || e.KeyData == Keys.NumPad2)
				RbSingle2.PerformClick();

			if (e.KeyData == Keys.D3 || e.KeyData == Keys.NumPad3)
				RbSingle3.PerformClick();

			if (e.KeyData == Keys.D4 || e.KeyData == Keys.NumPad4)
				RbSingle4.PerformClick();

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

			if (e.KeyData == Keys.Next)
				UndoRedoPanel.ButtonUndoPerformClick();

			if (e.KeyData == Keys.Prior)
				UndoRedoPanel.ButtonRedoPerformClick();

			if (e.KeyData == Keys.Home)
				UndoRedoPanel.GoToFirst();

			if (e.KeyData == Keys.End)
				UndoRedoPanel.GoToLast();
		}

		/// <summary>
		/// A new measurement starts with empty undo/redo history.
		/// </summary>
		void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			UndoRedoPanel.Reset();
		}

		/// <summary>
		/// Restores the Start look that the click handler left unchanged and tells the undo/redo
		/// panel that recording has stopped.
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
		/// Restores the Start look like the stop handler does, but does not call
		/// UndoRedoPanel.SetStop.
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
		/// Each data packet advances the undo/redo index by one, so that index tracks the number of
		/// packets received since the last Reset.
		/// </summary>
		void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			IndicatorRpm.Value = e.Packet.RPM;
			UndoRedoPanel.IncreaseIndex();
		}

		/// <summary>
		/// Start/stop is usable only while a device is reported connected.
		/// </summary>
		void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
		{
			if (!IsEventHandlersEnabled)
				return;

			ButtonStartStop.Enabled = e.IsConnected;
		}

		#endregion
	}
}
