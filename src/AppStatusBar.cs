/*
 * A bottom-docked panel for the main form shows a status message, an elapsed-time clock, a
 * clickable logo and a resize-grip image. The constructor builds the four child controls and
 * subscribes to static EventManager events. Measurement start sets its message and starts the
 * clock, stop and fail set their messages and halt it, and the two menu clicks restore the help
 * text and restart the count from zero. OnResize places the clock, logo and grip from the current
 * width and the parent form's window state, and OnPaint fills the background with a vertical
 * gradient.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion


/************************************************************************************
 * AppStatusBar.cs
 *  - Status bar for the Main Form
 ************************************************************************************/

namespace IXVOTIX
{
	#region Class AppStatusBar
	public class AppStatusBar : Panel
	{
		#region Class StatusTimer
		/// <summary>
		/// Label showing the time elapsed since Start, refreshed once per second by a WinForms
		/// Timer whose Tick runs on the UI thread.
		/// </summary>
		private class StatusTimer : Label
		{
			#region Fields

			Timer Timer;
			/// <summary>
			/// Reference point for Timer_Tick, which subtracts it from the current time.
			/// </summary>
			DateTime startTime;

			#endregion


			#region Constructor

			public StatusTimer()
			{
				Timer          = new Timer();
				Timer.Interval = 1000;
				Timer.Tick    += new EventHandler(Timer_Tick);

				BackColor      = Color.Transparent;
				Text           = "00:00:00";
				AutoEllipsis   = true;
				TextAlign      = ContentAlignment.MiddleRight;
			}

			#endregion


			#region Methods
			public void Start()
			{
				Text        = "00:00:00";
				startTime = DateTime.Now;
				Timer.Start();
			}

			public void Stop()
			{
				Timer.Stop();
			}

			/// <summary>
			/// Zeroes the display and moves the start time but leaves the timer's running state
			/// alone, so a running clock keeps counting from the new start.
			/// </summary>
			public void Reset()
			{
				Text        = "00:00:00";
				startTime = DateTime.Now;
			}

			protected override void OnMouseEnter(EventArgs e)
			{
				ToolTip toolTip = new ToolTip();
				toolTip.SetToolTip(this, AppStrings.StatusBarStatusTimerTtText);
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				ToolTip toolTip = new ToolTip();
				toolTip.SetToolTip(this, null);
			}
			#endregion


			#region Events
			void Timer_Tick(object sender, EventArgs e)
			{
				TimeSpan currentTimeSpan = DateTime.Now.Subtract(startTime);
				// TimeSpan.ToString gives hh:mm:ss followed by a fraction when there is one, and
				// the first eight characters keep only hh:mm:ss. For 1 min 5.25 s,
				// "00:01:05.2500000" becomes "00:01:05".
				Text = currentTimeSpan.ToString().Substring(0, 8);
			}
			#endregion
		}
		#endregion


		#region Fields
		Label StatusLabel;
		StatusTimer TimerStatus;
		PictureBox LogoBox;
		PictureBox ResizeBox;
		#endregion


		#region Constructor
		public AppStatusBar()
		{
			// --- label -----------------------------------------------------------
			StatusLabel             = new Label();
			StatusLabel.BackColor   = Color.Transparent;
			StatusLabel.Text        = AppStrings.StatusBarHelpText;
			StatusLabel.TextAlign   = ContentAlignment.MiddleLeft;
			StatusLabel.AutoEllipsis= true;
			// Text wider than 720 px from x = 6 is cut off with an ellipsis because AutoEllipsis
			// is set.
			StatusLabel.Size        = new Size(720, 16);
			StatusLabel.Location    = new Point(6, 4);

			// --- timer -----------------------------------------------------------
			TimerStatus        = new StatusTimer();
			TimerStatus.Size   = new Size(80, 16);

			// --- local variables -------------------------------------------------
			LogoBox             = new PictureBox();
			ResizeBox           = new PictureBox();
			// One tooltip instance shared by both logo handlers below, which capture it.
			ToolTip toolTip     = new ToolTip();

			// --- logo ------------------------------------------------------------
			LogoBox.BackColor   = Color.Transparent;
			// Loads an embedded resource whose name is resolved relative to the namespace of the
			// given type.
			LogoBox.Image       = new Bitmap(typeof(AppStatusBar), "Pictures.Logo.png");
			LogoBox.Cursor      = Cursors.Hand;
			LogoBox.Size        = new Size(80, 20);
			LogoBox.Click      += new EventHandler(LogoBox_Click);
			LogoBox.MouseEnter += delegate(object sender, EventArgs e)
                                  {
                                      toolTip.SetToolTip(LogoBox, AppStrings.StatusBarLogoTtText);
                                  };
			LogoBox.MouseLeave += delegate(object sender, EventArgs e)
                                  {
                                      toolTip.SetToolTip(LogoBox, null);
                                  };

			// --- resize box ------------------------------------------------------
			ResizeBox.BackColor         = Color.Transparent;
			ResizeBox.Image             = new Bitmap(typeof(AppStatusBar), "Pictures.ResizeIcon.png");
			ResizeBox.Size              = new Size(16, 16);
            
			// ---- status bar -----------------------------------------------------
            Dock                        = DockStyle.Bottom;
            Height                      = 24;
            DoubleBuffered              = true;

            EventManager.SignalManagerMeasurementStart += EventManager_SignalManagerMeasurementStart;
            EventManager.SignalManagerMeasurementStop += EventManager_SignalManagerMeasurementStop;
            EventManager.SignalManagerMeasurementFail += EventManager_SignalManagerMeasurementFail;
            EventManager.MainMenuModesClick += EventManager_MainMenuModeClick;
            EventManager.MainMenuAutomotiveClick += EventManager_MainMenuIgnitionClick;

			Controls.Add(StatusLabel);
			Controls.Add(TimerStatus);
            Controls.Add(LogoBox);
            Controls.Add(ResizeBox);
        }
		#endregion

		#region Methods
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// The 16 px grip sits 2 px in from the right edge and is repositioned on every resize.
			ResizeBox.Location = new Point(Width - 18, 6);

			// A direct cast throws if the parent is not a Form. A missing parent gives null and
			// skips the rest of the layout.
			Form form = (Form)Parent;
			if (form != null)
			{
				ResizeBox.Visible = form.WindowState == FormWindowState.Maximized ? false : true;

				// With the grip visible, the logo and clock sit 10 px further left. At width 800
				// the logo is at 690 and the clock at 580. When maximized they are at 700 and 590.
				if (form.WindowState != FormWindowState.Maximized)
				{
					LogoBox.Location        = new Point(Width - 110, 2);
				    TimerStatus.Location    = new Point(Width - 220, 4);
				}
				else
				{
					LogoBox.Location        = new Point(Width - 100, 2);
					TimerStatus.Location    = new Point(Width - 210, 4);
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The gradient runs top to bottom and ends 4 px below the panel, so the bottom edge
			// stops just short of the lightest colour.
			LinearGradientBrush backgroundBrush = new LinearGradientBrush(
                                                  new Point(Width / 2, 0),
                                                  new Point(Width / 2, Height + 4),
                                                  SystemColors.Control,
                                                  SystemColors.ControlLightLight);

			Graphics graphics = e.Graphics;
			// Only the invalidated area is filled, but the brush is laid out in control
			// coordinates, so partial repaints match the full gradient.
			graphics.FillRectangle(backgroundBrush, e.ClipRectangle);
		}

		void LogoBox_Click(object sender, EventArgs e)
		{
			PictureBox logo = sender as PictureBox;
			if (logo != null)
			{
				try
				{
					// Passes the product web address to the shell. Any exception is swallowed, so
					// a failed launch never reaches the UI.
					Process.Start("www.product-site.example");
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region Events
		void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
		{
            StatusLabel.Text        = AppStrings.StatusBarStartText;
			// StatusTimer.Start resets the display and start time before the ticks begin.
			TimerStatus.Start();
		}

		void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
		{
            StatusLabel.Text        = AppStrings.StatusBarStopText;
			// Stopping leaves the last displayed time on screen until a reset or the next start.
			TimerStatus.Stop();
		}

        void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
        {
            StatusLabel.Text        = AppStrings.StatusBarFailText;
            TimerStatus.Stop();
        }

        void EventManager_MainMenuModeClick(object sender, EventArgs e)
        {
            StatusLabel.Text        = AppStrings.StatusBarHelpText;
            TimerStatus.Reset();
        }

        /// <summary>
        /// Handles the automotive menu click the same way the modes click is handled.
        /// </summary>
        void EventManager_MainMenuIgnitionClick(object sender, EventArgs e)
        {
            StatusLabel.Text        = AppStrings.StatusBarHelpText;
            TimerStatus.Reset();
        }
		#endregion
	}
	#endregion
}
