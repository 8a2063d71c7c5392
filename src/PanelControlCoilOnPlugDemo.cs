/*
 * Lays out four channel rows plus range, time-base and trigger-edge selectors in one docked panel,
 * and republishes their changes as four events that carry settings for all four channels at once.
 * Each child panel raises its own event; the outer handlers store the new index or edge and
 * forward it, filling the other arguments with fixed values (SignalMode.Voltage10000,
 * SynchroMode.Auto, SynchroChannel.A, zero levels). Attaching the panel to a parent turns on
 * arrow-key handling and raises all four events with the current state, so subscribers start in
 * step with what the controls show. Arrow keys from EventManager drive the range and time buttons
 * through PerformClick, so they follow the same clamping and event path as mouse clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace IXVOTIX
{
	using Control = System.Windows.Forms.Control;
	using Point = System.Drawing.Point;
	using Rectangle = System.Drawing.Rectangle;
	using FontFamily = System.Drawing.FontFamily;
	using FontStyle = System.Drawing.FontStyle;
	using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
	using SmoothingMode = System.Drawing.Drawing2D.SmoothingMode;
	using LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode;
	using LinearGradientBrush = System.Drawing.Drawing2D.LinearGradientBrush;

	/// <summary>
	/// Summary description for PanelControlCoilOnPlugDemo.
	/// </summary>
	public class PanelControlCoilOnPlugDemo : Panel
	{
		#region Variables

		/// <summary>
		/// Gates EventManager_MainFormKeyCommand: set true only while the panel has a parent, so
		/// key commands are ignored while it is detached.
		/// </summary>
		bool IsEventHandlersEnabled;
		/// <summary>
		/// Last trigger edge reported by SynchroPan; starts true to match RbFront, which is checked
		/// at construction.
		/// </summary>
		bool IsFront;
		/// <summary>
		/// Last range index from RangePan; starts at 2 to match RangePanel's own starting Index, so
		/// the replay on attach reports the value the label shows.
		/// </summary>
		int RangeIndex;
		/// <summary>
		/// Last time index from TimePan; starts at 3 to match TimePanel's starting Index ("10 ms").
		/// </summary>
		int TimeIndex;
		
		Label TitleLabel;
		ChannelPanel ChannelPanelA;
		ChannelPanel ChannelPanelB;
		ChannelPanel ChannelPanelC;
		ChannelPanel ChannelPanelD;
		Bitmap BmpNoninv;
		Bitmap BmpInv;
		RangePanel RangePan;
		TimePanel TimePan;
		SynchroPanel SynchroPan;
		
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the InvertChanged event is raised.
		/// </summary>
		public event InvertChangedEventHandler InvertChanged;
		/// <summary>
		/// Occurs when the SignalChangedEventHandler event is raised.
		/// </summary>
		public event SignalChangedEventHandler SignalChanged;
		/// <summary>
		/// Occurs when the TimeChangedEventHandler event is raised.
		/// </summary>
		public event TimeChangedEventHandler TimeChanged;
		/// <summary>
		/// Occurs when the SynchroChangedEventHandler event is raised.
		/// </summary>
		public event SynchroChangedEventHandler SynchroChanged;
		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Initializes a new instance of the PanelControlCoilOnPlugDemo class.
		/// </summary>
		public PanelControlCoilOnPlugDemo()
		{
			// Stays false until PanelControlCoilOnPlug_ParentChanged sees a non-null parent.
			this.IsEventHandlersEnabled = false;

			this.IsFront  = true;
			this.RangeIndex = 2;
			this.TimeIndex = 3;

			this.TitleLabel = new Label();
			// The constructor index (0..3) selects each row's title letter and paint colour.
			this.ChannelPanelA = new ChannelPanel(0);
			this.ChannelPanelB = new ChannelPanel(1);
			this.ChannelPanelC = new ChannelPanel(2);
			this.ChannelPanelD = new ChannelPanel(3);
			this.RangePan = new RangePanel();
			this.TimePan  = new TimePanel();
			this.SynchroPan = new SynchroPanel();

			ToolTip tt = new ToolTip();
			this.BmpNoninv = new Bitmap(new Bitmap(typeof(PanelControlCoilOnPlugDemo), "Pictures.Noninv.png"), new Size(22, 10));
			this.BmpInv = new Bitmap(new Bitmap(typeof(PanelControlCoilOnPlugDemo), "Pictures.Inv.png"), new Size(22, 10));

			this.TitleLabel.Text = AppStrings.PanelControlCoilOnPlugTitleText;
			this.TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.TitleLabel.Font = new Font("MS Sans Serif", 9f, FontStyle.Bold);
			this.TitleLabel.Size = new Size(250, 22);
			// The label spans y 2..24; OnPaint draws the gradient stripe at y 24, directly below
			// it.
			this.TitleLabel.Location = new Point(36, 2);

			// Each row is placed from the Bottom of the one above, so these lines must run in this
			// order, after every size is set. With ChannelPanel's fixed height of 64: A at y 30, B
			// at 94, C at 158, D at 222, and D.Bottom is 286.
			this.ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			this.ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
			this.ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
			this.ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
			// All four rows share one handler, which ignores which row fired and reports the state
			// of every row.
			this.ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			this.ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			this.ChannelPanelC.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			this.ChannelPanelD.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			// RangePan lands at y 294; its height is the group box bottom, 60, so TimePan goes to
			// 364 and SynchroPan to 434.
			this.RangePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
			this.RangePan.RangeChanged += new RangePanel.RangeChangedEventHandler(RangePan_RangeChanged);
			this.TimePan.Location = new Point(4, RangePan.Bottom + 10);
			this.TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);
			this.SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
			this.SynchroPan.EdgeChanged += new SynchroPanel.EdgeChangedEventHandler(SynchroPan_EdgeChanged);

			this.Dock = DockStyle.Fill;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.DoubleBuffered = true;

			// Parent changes switch key handling on or off and trigger the state replay.
			this.ParentChanged += new EventHandler(PanelControlCoilOnPlug_ParentChanged);
			// Key and preference notifications come from the main form through EventManager, not
			// from this panel's own input events.
			EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
			EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

			this.Controls.Add(TitleLabel);
			this.Controls.Add(ChannelPanelA);
			this.Controls.Add(ChannelPanelB);
			this.Controls.Add(ChannelPanelC);
			this.Controls.Add(ChannelPanelD);
			this.Controls.Add(RangePan);
			this.Controls.Add(TimePan);
			this.Controls.Add(SynchroPan);
		}
		#endregion

		#region Overriden methodes

		/// <summary>
		/// OnPaint.
		/// </summary>
		/// <param name="e">PaintEventArgs instance.</param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The stripe spans the full client width, less a 4-pixel margin on each side.
			g.SmoothingMode = SmoothingMode.HighQuality;

			// Horizontal gradient from dark at x 4 to the normal control colour at the right edge
			// less 4.
			LinearGradientBrush lgb = new LinearGradientBrush(new Point(4,0), new Point(this.ClientSize.Width-4,0), SystemColors.ControlDarkDark, SystemColors.Control);
			// The 3-pixel stripe sits at y 24..27, just under TitleLabel, and is 9 pixels narrower
			// than the client area.
			g.FillRectangle(lgb, new Rectangle( 4, 24, this.ClientSize.Width-9, 3));
		}

		#endregion

		#region Event distributors
		/// <summary>
		/// void OnInvertChanged().
		/// </summary>
		/// <param name="e">InvertChangedEventArgs e.</param>
		void OnInvertChanged(InvertChangedEventArgs e)
		{
			// With no subscribers the event field is null and raising it does nothing.
			if (InvertChanged != null)
			{
				InvertChanged(this, e);
			}
		}
		/// <summary>
		/// void OnSignalChanged().
		/// </summary>
		/// <param name="e">SignalChangedEventArgs e.</param>
		void OnSignalChanged(SignalChangedEventArgs e)
		{
			if (SignalChanged != null)
			{
				SignalChanged(this, e);
			}
		}
		/// <summary>
		/// void OnTimeChanged().
		/// </summary>
		/// <param name="e">TimeChangedEventArgs e.</param>
		void OnTimeChanged(TimeChangedEventArgs e)
		{
			if (TimeChanged != null)
			{
				TimeChanged(this, e);
			}
		}

		/// <summary>
		/// void OnSynchroChanged().
		/// </summary>
		/// <param name="e">SynchroChangedEventArgs e.</param>
		void OnSynchroChanged(SynchroChangedEventArgs e)
		{
			if (SynchroChanged != null)
			{
				SynchroChanged(this, e);
			}
		}
		#endregion

		#region Controls events handlers

		/// <summary>
		/// ChannesPanel InvertChanged.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data.</param>
		void ChannelPanel_InvertChanged(object sender, PanelControlCoilOnPlugDemo.ChannelPanel.InvertChangedEventArgs e)
		{
			// Takes a fresh snapshot of all four rows. The clicked row toggles its IsInverted
			// before raising its event, so the snapshot already holds the new value.
			OnInvertChanged(new InvertChangedEventArgs( this.ChannelPanelA.IsInverted,
				                                        this.ChannelPanelB.IsInverted,
				                                        this.ChannelPanelC.IsInverted,
				                                        this.ChannelPanelD.IsInverted) );
		}

		/// <summary>
		/// RangePan RangeChanged.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data.</param>
		void RangePan_RangeChanged(object sender, PanelControlCoilOnPlugDemo.RangePanel.RangeChangedEventArgs e)
		{
			// Stored so a later replay on attach reports the latest range.
			this.RangeIndex = e.RangeIndex;
			// One range index is applied to all four channels, and the signal mode is always
			// Voltage10000.
			this.OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex,
				                                            e.RangeIndex,
				                                            e.RangeIndex,
				                                            e.RangeIndex,
				                                            SignalMode.Voltage10000,
				                                            SignalMode.Voltage10000,
				                                            SignalMode.Voltage10000,
				                                            SignalMode.Voltage10000) );
		}

		/// <summary>
		/// TimePan TimeChanged.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data.</param>
		void TimePan_TimeChanged(object sender, PanelControlCoilOnPlugDemo.TimePanel.TimeChangedEventArgs e)
		{
			// Stored so a later replay on attach reports the latest time index.
			this.TimeIndex = e.TimeIndex;
			this.OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
		}

		/// <summary>
		/// SynchroPan EdgeChanged.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data.</param>
		void SynchroPan_EdgeChanged(object sender, PanelControlCoilOnPlugDemo.SynchroPanel.EdgeChangedEventArgs e)
		{
			// Stored so a later replay on attach reports the latest edge.
			this.IsFront = e.IsFront;
			// One edge flag is sent for all four channels, with the mode fixed to Auto, the
			// channel to A and both numeric values to 0.0.
			this.OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto,
				                                              SynchroChannel.A,
				                                              e.IsFront,
				                                              e.IsFront,
				                                              e.IsFront,
				                                              e.IsFront,
				                                              0.0,
				                                              0.0) );
		}
		#endregion

		#region Other event handlers
		/// <summary>
		/// PanelControlCoilOnPlug_ParentChanged.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data.</param>
		void PanelControlCoilOnPlug_ParentChanged(object sender, EventArgs e)
		{
			// On attach, the current state is raised in the order invert, signal, time, synchro.
			// For a fresh panel: no channel inverted, range index 2 on every channel, time index
			// 3, front edge.
			if (this.Parent != null)
			{
				this.IsEventHandlersEnabled = true;

				this.OnInvertChanged(new InvertChangedEventArgs( this.ChannelPanelA.IsInverted,
					                                             this.ChannelPanelB.IsInverted,
					                                             this.ChannelPanelC.IsInverted,
					                                             this.ChannelPanelD.IsInverted) );

				this.OnSignalChanged(new SignalChangedEventArgs(this.RangeIndex,
					                                            this.RangeIndex,
					                                            this.RangeIndex,
					                                            this.RangeIndex,
					                                            SignalMode.Voltage10000,
					                                            SignalMode.Voltage10000,
					                                            SignalMode.Voltage10000,
					                                            SignalMode.Voltage10000) );

				this.OnTimeChanged(new TimeChangedEventArgs(this.TimeIndex));

				this.OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto,
					                                              SynchroChannel.A,
					                                              this.IsFront,
					                                              this.IsFront,
					                                              this.IsFront,
					                                              this.IsFront,
					                                              0.0,
					                                              0.0) );
			}
			else
			{
				// Detaching only disables key handling; no events are raised.
				this.IsEventHandlersEnabled = false;
			}
		}

		/// <summary>
		/// EventManager_MainFormKeyCommand.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data.</param>
		void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			// Keys pressed while detached are dropped without touching the child panels.
			if (!this.IsEventHandlersEnabled)
			{
				return;
			}

			// KeyData includes modifier bits, so only a bare arrow key matches. Shift+Up, for
			// example, is not equal to Keys.Up.
			if (e.KeyData == Keys.Up)
			{
				// Up lowers RangePanel's Index, toward larger ranges ("±100 kV" at index 0). The
				// click handler clamps the index and raises RangeChanged, which reaches
				// RangePan_RangeChanged.
				this.RangePan.ButtonUpPerformClick();
			}
			if (e.KeyData == Keys.Down)
			{
				// Down raises RangePanel's Index, toward smaller ranges, clamped at the last entry
				// ("±5 kV").
				this.RangePan.ButtonDownPerformClick();
			}
			if (e.KeyData == Keys.Left)
			{
				// Left lowers TimePanel's Index, toward shorter time steps, clamped at "1 ms".
				this.TimePan.ButtonLeftPerformClick();
			}
			if (e.KeyData == Keys.Right)
			{
				// Right raises TimePanel's Index, clamped at the last entry ("50 ms").
				this.TimePan.ButtonRightPerformClick();
			}
		}

		/// <summary>
		/// EventManager_MainFormPreferencesChanged.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data.</param>
		void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			// ChannelPanel.OnPaint reads its colour from AppMainForm on every paint, so repainting
			// each row is enough to show changed colour preferences.
			this.ChannelPanelA.Refresh();
			this.ChannelPanelB.Refresh();
			this.ChannelPanelC.Refresh();
			this.ChannelPanelD.Refresh();
		}

		#endregion
		#region Private nested class ChannelPanel
		/// <summary>
		/// Private class ChannelPanel.
		/// </summary>
		private class ChannelPanel : Panel
		{
			#region Variables
			/// <summary>
			/// Backing field for IsInverted; only ButtonInvert_Click toggles it during normal use.
			/// </summary>
			bool isInverted;
			/// <summary>
			/// 0..3 selects the title letter and colour; any other value falls back to A in both
			/// places.
			/// </summary>
			int ChannelIndex;
			/// <summary>
			/// The path OnPaint strokes; the constructor points it at BoundActivePath.
			/// </summary>
			GraphicsPath BoundPath;
			GraphicsPath BoundActivePath;
			GraphicsPath BoundInactivePath;
			string Title;
			/// <summary>
			/// Top-left corner for the title letter, placed in the gap the outline leaves at its
			/// top-left.
			/// </summary>
			PointF TitleLocation;
			Label SignalLabel;
			Button ButtonInvert;
			Bitmap BmpNoninv;
			Bitmap BmpInv;
			#endregion

			#region Public properties

			/// <summary>
			/// IsInverted
			/// </summary>
			public bool IsInverted
			{
				get
				{
					return isInverted;
				}
				// The setter only stores the value. It does not change the button image or raise
				// InvertChanged; ButtonInvert_Click does all three together.
				set
				{
					isInverted = value;
				}
			}
			
			#endregion

			#region Delegates

			/// <summary>
			/// Represents the method that will handle invert change event.
			/// </summary>
			public delegate void		InvertChangedEventHandler(object sender, InvertChangedEventArgs e);

			#endregion

			#region Events

			/// <summary>
			/// Occurs when the InvertChanged event is raised.
			/// </summary>
			public event InvertChangedEventHandler		InvertChanged;

			#endregion

			#region Constructors and Destructor
			/// <summary>
			/// Initializes a new instance of the ChannelPanel class.
			/// </summary>
			public ChannelPanel(int index)
			{
				this.IsInverted = false;
				this.BoundActivePath = new GraphicsPath();
				this.BoundInactivePath = new GraphicsPath();
				this.ButtonInvert = new Button();
				this.SignalLabel = new Label();
				// Kept at native size and swapped onto ButtonInvert as the inverted state changes.
				this.BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
				this.BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));

				// Captured by the MouseEnter and MouseLeave delegates below, so it lives as long
				// as those handlers.
				ToolTip tt = new ToolTip();

				ChannelIndex = index;
				// Maps the channel index to its letter, e.g. 2 gives "C"; out-of-range values such
				// as 7 give "A".
				switch (ChannelIndex)
				{
					case 0:
						Title = "A";
					break;
					case 1:
						Title = "B";
					break;
					case 2:
						Title = "C";
					break;
					case 3:
						Title = "D";
					break;
					default:
						Title = "A";
					break;
				}

				// Builds an outline that starts at (10,32) and runs down the left side. Each 10x10
				// arc with a -90 sweep rounds a corner, e.g. the first goes from (10,55) to
				// (15,60). The outline continues along the bottom at y 60, up the right side at x
				// 298, and back along the top at y 16, ending at x 30. The top-left corner from x
				// 10..30 and y 16..32 stays open for the title letter.
				this.BoundActivePath.AddLine(10,32,10,55);
				this.BoundActivePath.AddArc(new Rectangle(10,50,10,10), 180, -90);
				this.BoundActivePath.AddLine(15,60,293,60);
				this.BoundActivePath.AddArc(new Rectangle(288,50,10,10), 90, -90);
				this.BoundActivePath.AddLine(298,55,298,21);
				this.BoundActivePath.AddArc(new Rectangle(288,16,10,10), 0, -90);
				this.BoundActivePath.AddLine(293,16,30,16);
				this.BoundPath = BoundActivePath;

				this.BoundInactivePath.AddLine(30,16,298,16);

				// Right-aligned so the text ends next to the invert button at x 254.
				this.SignalLabel.Text = AppStrings.PanelControlIgnitionSignalLabelText;
				this.SignalLabel.TextAlign = ContentAlignment.MiddleRight;
				this.SignalLabel.AutoSize = false;
				this.SignalLabel.Size = new Size(212, 21);
				this.SignalLabel.Location = new Point(34, 30);

				// Starts showing the non-inverted image, matching IsInverted = false.
				this.ButtonInvert.Image = this.BmpNoninv;
				this.ButtonInvert.Size = new Size(36, 25);
				this.ButtonInvert.Location = new Point(254, 28);
				this.ButtonInvert.Click += new EventHandler(ButtonInvert_Click);
				// The tooltip text is set on mouse enter and cleared on leave, so it appears only
				// while the pointer is over the button.
				this.ButtonInvert.MouseEnter += new EventHandler(delegate(object sender, EventArgs e) { tt.SetToolTip(this.ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText); });
				this.ButtonInvert.MouseLeave += new EventHandler(delegate(object sender, EventArgs e) { tt.SetToolTip(this.ButtonInvert, null); });

				// This fixed 302x64 size is the row height the outer constructor stacks by.
				this.Size = new Size(302, 64);
				this.TitleLocation = new PointF(0,0);
				this.DoubleBuffered = true;

				this.Controls.Add(SignalLabel);
				this.Controls.Add(ButtonInvert);
			}
			#endregion

			#region Public methodes

			/// <summary>
			/// Reset the ChannelPanel.
			/// </summary>
			public void Reset()
			{
				// Restores the non-inverted state and image without raising InvertChanged, so
				// subscribers are not told about the reset.
				this.IsInverted = false;
				this.ButtonInvert.Image = this.BmpNoninv;
				this.TitleLocation = new PointF(0,0);
			}

			#endregion

			#region Overriden methodes
			/// <summary>
			/// OnPaint.
			/// </summary>
			/// <param name="e">PaintEventArgs instance.</param>
			protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;

				Color color;
				// The colour is looked up on every paint, which lets a preferences refresh take
				// effect.
				switch (ChannelIndex)
				{
					case 0:
						color = AppMainForm.ColorA;
					break;
					case 1:
						color = AppMainForm.ColorB;
					break;
					case 2:
						color = AppMainForm.ColorC;
					break;
					case 3:
						color = AppMainForm.ColorD;
					break;
					default:
						color = AppMainForm.ColorA;
					break;
				}

				// The letter is drawn at TitleLocation, inside the gap left open in the outline.
				g.DrawString(this.Title, new Font("Arial Black", 18f, FontStyle.Bold), new SolidBrush(color), this.TitleLocation);
				// Strokes the outline with a 3-pixel pen in the channel colour.
				g.DrawPath(new Pen(color, 3f), this.BoundPath);
			}
			#endregion

			#region Event distributors

			/// <summary>
			/// OnInvertChanged.
			/// </summary>
			/// <param name="e">InvertChangedEventArgs instance.</param>
			void OnInvertChanged(InvertChangedEventArgs e)
			{
				// Raising with no subscribers does nothing.
				if (InvertChanged != null)
				{
					InvertChanged(this, e);
				}
			}

			#endregion

			#region Controls event handlers

			/// <summary>
			/// ButtonInvert_Click.
			/// </summary>
			/// <param name="sender">The source of the event.</param>
			/// <param name="e">Event data.</param>
			void ButtonInvert_Click(object sender, EventArgs e)
			{
				// Acts only when a Button raised the click. It toggles the state, swaps the image,
				// and only then raises the event, so handlers read the new value.
				Button button = sender as Button;
				if (button != null)
				{
					this.IsInverted = !this.IsInverted;
					button.Image = this.IsInverted ? this.BmpInv : this.BmpNoninv;
					OnInvertChanged(new InvertChangedEventArgs(this.IsInverted));
				}
			}
			#endregion

			#region Nested class InvertChangedEventArgs

			/// <summary>
			/// InvertChangedEventArgs.
			/// </summary>
			public class InvertChangedEventArgs : EventArgs
			{
				/// <summary>
				/// InvertChangedEventArgs constructor.
				/// </summary>
				/// <param name="isInverted">bool</param>
				public InvertChangedEventArgs(bool isInverted)
				{
					// Carries only this row's new flag; the outer handler ignores it and reads all
					// four rows.
					IsInverted = isInverted;
				}
				/// <summary>
				/// IsInverted - bool
				/// </summary>
				public readonly bool IsInverted;
			}
			#endregion
		}
		#endregion

		#region Private nested class RangePanel
		/// <summary>
		/// Private class RangePanel.
		/// </summary>
		private class RangePanel : Panel
		{
			#region Variables
			/// <summary>
			/// Index into LabelValueStrings, kept within 0..4 by the click handler; a lower index
			/// means a larger range.
			/// </summary>
			int Index;
			
			Button ButtonDown;
			Button ButtonUp;
			Label LabelValue;
			string[] LabelValueStrings;
			#endregion

			#region Delegates

			/// <summary>
			/// Represents the method that will handle range change event.
			/// </summary>
			public delegate void		RangeChangedEventHandler(object sender, RangeChangedEventArgs e);

			#endregion

			#region Events

			/// <summary>
			/// Occurs when the RangeChanged event is raised.
			/// </summary>
			public event RangeChangedEventHandler		RangeChanged;

			#endregion

			#region Constructors and Destructor

			/// <summary>
			/// Initializes a new instance of the RangePanel class.
			/// </summary>
			public RangePanel()
			{
				GroupBox groupBox = new GroupBox();
				this.ButtonDown = new Button();
				this.ButtonUp = new Button();
				this.LabelValue = new Label();

				this.Index = 2;
				// Five entries from "±100 kV" at index 0 to "±5 kV" at index 4; the starting index
				// 2 shows "±20 kV".
				this.LabelValueStrings = new string[]{"±100 kV", "±50 kV", "±20 kV", "±10 kV", "±5 kV"};

				groupBox.Text = AppStrings.RangePanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10,0);
				// The buttons and label are children of the group box, so their locations are
				// relative to it.
				groupBox.Controls.Add(ButtonDown);
				groupBox.Controls.Add(ButtonUp);
				groupBox.Controls.Add(LabelValue);

				// ButtonUpDown_Click tells the direction by this Name, so the string must match
				// the case label there.
				ButtonDown.Name = "ButtonDown";
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(80, 25);
				ButtonDown.Location = new Point(12,26);
				// Both buttons share one handler, which branches on the sender's Name.
				ButtonDown.Click += new EventHandler(ButtonUpDown_Click);

				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(RangePanel), "Pictures.UpArrow.png"));
				ButtonUp.Size = new Size(80, 25);
				// Up sits on the right at x 200, with the value label between the buttons at x
				// 100..192.
				ButtonUp.Location = new Point(200,26);
				ButtonUp.Click += new EventHandler(ButtonUpDown_Click);

				LabelValue.Text = this.LabelValueStrings[this.Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(92, 23);
				LabelValue.Location = new Point(100,27);

				// Height equals the group box bottom (0 + 60), so the panel fits its group box
				// exactly.
				this.Size = new Size(302, groupBox.Bottom);
				this.Controls.Add(groupBox);
			}
			#endregion

			#region Public methodes

			/// <summary>
			/// Reset the RangePanel.
			/// </summary>
			public void Reset()
			{
				// Re-enables both buttons and restores index 2 without raising RangeChanged.
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = true;
				this.Index = 2;
				LabelValue.Text = this.LabelValueStrings[this.Index];
			}

			/// <summary>
			/// Performs a ButtonDown.Click().
			/// </summary>
			public void ButtonDownPerformClick()
			{
				// Routes keyboard commands through the same click handler as the mouse, so
				// clamping, button states and the event all apply.
				this.ButtonDown.PerformClick();
			}

			/// <summary>
			/// Performs a ButtonUP.Click().
			/// </summary>
			public void ButtonUpPerformClick()
			{
				this.ButtonUp.PerformClick();
			}
			#endregion

			#region Event distributors

			/// <summary>
			/// OnRangeChanged.
			/// </summary>
			/// <param name="e">RangeChangedEventArgs instance.</param>
			void OnRangeChanged(RangeChangedEventArgs e)
			{
				if (RangeChanged != null)
				{
					RangeChanged(this, e);
				}
			}
			#endregion

			#region Controls event handlers
			/// <summary>
			/// ButtonUpDown_Click.
			/// </summary>
			/// <param name="sender">The source of the event.</param>
			/// <param name="e">Event data.</param>
			void ButtonUpDown_Click(object sender, EventArgs e)
			{
				// Example: from index 2, Up gives 1 ("±50 kV"); Up again gives 0, and the Up
				// button is disabled. From 4, Down would give 5, which is clamped back to 4.
				Button button = sender as Button;
				if (button != null)
				{
					// A sender with any other Name leaves Index unchanged, but the label, button
					// states and event are still refreshed.
					switch (button.Name)
					{
						case "ButtonUp":
							this.Index--;						
						break;
						case "ButtonDown":
							this.Index++;
						break;
					}
					// Clamping keeps Index a valid array position even if a click arrives at an
					// end.
					if (this.Index < 0)
					{
						this.Index = 0;
					}
					if (this.Index > this.LabelValueStrings.Length - 1)
					{
						this.Index = this.LabelValueStrings.Length - 1;
					}
					LabelValue.Text = this.LabelValueStrings[this.Index];
					// Down is disabled at the last entry and Up at the first, so the arrow buttons
					// show which moves remain.
					ButtonDown.Enabled = (this.Index == this.LabelValueStrings.Length - 1) ? (false) : (true);
					ButtonUp.Enabled = (this.Index == 0) ? (false) : (true);
					// Raised on every handled click, even when clamping left the index unchanged.
					OnRangeChanged(new RangeChangedEventArgs(this.Index));
				}
			}
			#endregion

			#region Nested class RangeChangedEventArgs

			/// <summary>
			/// RangeChangedEventArgs.
			/// </summary>
			public class RangeChangedEventArgs : EventArgs
			{
				/// <summary>
				/// RangeChangedEventArgs constructor.
				/// </summary>
				/// <param name="rangeIndex">int</param>
				public RangeChangedEventArgs(int rangeIndex)
				{
					// Carries the index into the range strings, not a voltage value.
					RangeIndex = rangeIndex;
				}
				/// <summary>
				/// RangeIndex - int
				/// </summary>
				public readonly int RangeIndex;
			}
			#endregion
		}
		#endregion

		#region Private nested class TimePanel
		/// <summary>
		/// Private class TimePanel.
		/// </summary>
		private class TimePanel : Panel
		{
			#region Variables
			/// <summary>
			/// Index into LabelValueStrings, kept within 0..5; a higher index means a longer time
			/// step.
			/// </summary>
			int Index;
			
			Button ButtonLeft;
			Button ButtonRight;
			Label LabelValue;
			string[] LabelValueStrings;
			#endregion

			#region Delegates

			/// <summary>
			/// Represents the method that will handle time change event.
			/// </summary>
			public delegate void		TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

			#endregion

			#region Events

			/// <summary>
			/// Occurs when the TimeChanged event is raised.
			/// </summary>
			public event TimeChangedEventHandler		TimeChanged;

			#endregion

			#region Constructors and Destructor

			/// <summary>
			/// Initializes a new instance of the TimePanel class.
			/// </summary>
			public TimePanel()
			{
				GroupBox groupBox = new GroupBox();
				this.ButtonLeft = new Button();
				this.ButtonRight = new Button();
				this.LabelValue = new Label();

				this.Index = 3;
				// Six entries from "1 ms" at index 0 to "50 ms" at index 5; the starting index 3
				// shows "10 ms".
				this.LabelValueStrings = new string[]{"1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms"};

				groupBox.Text = AppStrings.TimePanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10,0);
				groupBox.Controls.Add(ButtonLeft);
				groupBox.Controls.Add(ButtonRight);
				groupBox.Controls.Add(LabelValue);

				// ButtonLeftRight_Click branches on this Name, so it must match the case label
				// there.
				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12,26);
				ButtonLeft.Click += new EventHandler(ButtonLeftRight_Click);

				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200,26);
				ButtonRight.Click += new EventHandler(ButtonLeftRight_Click);

				// The label starts on the entry at the starting index.
				LabelValue.Text = this.LabelValueStrings[this.Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(92, 23);
				LabelValue.Location = new Point(100,27);

				this.Size = new Size(302, groupBox.Bottom);
				this.Controls.Add(groupBox);
			}
			#endregion

			#region Public methods

			/// <summary>
			/// Reset the TimePanel.
			/// </summary>
			public void Reset()
			{
				ButtonLeft.Enabled = true;
				ButtonRight.Enabled = true;
				// Restores index 3 and re-enables both buttons without raising TimeChanged.
				this.Index = 3;
				LabelValue.Text = this.LabelValueStrings[this.Index];
			}

			/// <summary>
			/// Performs a ButtonLeft.Click().
			/// </summary>
			public void ButtonLeftPerformClick()
			{
				// Keyboard commands go through the same handler as mouse clicks.
				this.ButtonLeft.PerformClick();
			}

			/// <summary>
			/// Performs a ButtonRight.Click().
			/// </summary>
			public void ButtonRightPerformClick()
			{
				this.ButtonRight.PerformClick();
			}
			#endregion

			#region Event distributors

			/// <summary>
			/// OnTimeChanged.
			/// </summary>
			/// <param name="e">TimeChangedEventArgs instance.</param>
			void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (TimeChanged != null)
				{
					TimeChanged(this, e);
				}
			}
			#endregion

			#region Controls event handlers
			/// <summary>
			/// ButtonLeftRight_Click.
			/// </summary>
			/// <param name="sender">The source of the event.</param>
			/// <param name="e">Event data.</param>
			void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				// Example: from index 3, Right gives 4 ("20 ms"), then 5, where Right is disabled.
				// Left from 0 is clamped back to 0.
				Button button = sender as Button;
				if (button != null)
				{
					// An unknown Name leaves Index unchanged but still raises TimeChanged.
					switch (button.Name)
					{
						case "ButtonLeft":
							this.Index--;						
						break;
						case "ButtonRight":
							this.Index++;
						break;
					}
					// Clamping keeps Index a valid array position.
					if (this.Index < 0)
					{
						this.Index = 0;
					}
					if (this.Index > (this.LabelValueStrings.Length - 1))
					{
						this.Index = this.LabelValueStrings.Length - 1;
					}
					LabelValue.Text = this.LabelValueStrings[this.Index];
					// Left is disabled at index 0 and Right at the last entry.
					ButtonLeft.Enabled = (this.Index == 0) ? (false) : (true);
					ButtonRight.Enabled = (this.Index == this.LabelValueStrings.Length - 1) ? (false) : (true);

					// Raised on every handled click, even when the index did not change.
					OnTimeChanged(new TimeChangedEventArgs(this.Index));
				}
			}
			#endregion

			#region Nested class TimeChangedEventArgs

			/// <summary>
			/// TimeChangedEventArgs.
			/// </summary>
			public class TimeChangedEventArgs : EventArgs
			{
				/// <summary>
				/// TimeChangedEventArgs constructor.
				/// </summary>
				/// <param name="timeIndex">int</param>
				public TimeChangedEventArgs(int timeIndex)
				{
					TimeIndex = timeIndex;
				}
				/// <summary>
				/// TimeIndex - int
				/// </summary>
				public readonly int TimeIndex;
			}
			#endregion
		}
		#endregion

		#region Private nested class SynchroPanel
		/// <summary>
		/// Private class SynchroPanel.
		/// </summary>
		private class SynchroPanel : Panel
		{
			#region Variables
			/// <summary>
			/// True for the front edge, false for the back edge; starts true together with
			/// RbFront.Checked.
			/// </summary>
			bool IsFront;
			RadioButton RbFront;
			RadioButton RbBack;
			#endregion

			#region Delegates

			/// <summary>
			/// Represents the method that will handle edge change event.
			/// </summary>
			public delegate void		EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);

			#endregion

			#region Events

			/// <summary>
			/// Occurs when the EdgeChanged event is raised.
			/// </summary>
			public event EdgeChangedEventHandler		EdgeChanged;

			#endregion

			#region Constructors and Destructor

			/// <summary>
			/// Initializes a new instance of the SynchroPanel class.
			/// </summary>
			public SynchroPanel()
			{
				GroupBox groupBox = new GroupBox();
				// Both combo boxes are local and hold one fixed item each, so they only display
				// the single choice and never affect the events.
				ComboBox cbMode = new ComboBox();
				ComboBox cbChannels = new ComboBox();
				this.RbFront = new RadioButton();
				this.RbBack = new RadioButton();

				// Shared by both radio buttons' MouseEnter and MouseLeave delegates.
				ToolTip tt = new ToolTip();

				this.IsFront = true;

				groupBox.Text = AppStrings.SynchroPanelTitleText;
				groupBox.Size = new Size(288, 60);
				groupBox.Location = new Point(10,0);
				groupBox.Controls.Add(cbMode);
				groupBox.Controls.Add(cbChannels);
				groupBox.Controls.Add(RbFront);
				groupBox.Controls.Add(RbBack);

				// Only the first entry of the mode strings is offered.
				cbMode.Items.AddRange(new object[]{AppStrings.SynchroPanelCbSyncModeText[0]});
				cbMode.DropDownStyle = ComboBoxStyle.DropDownList;
				cbMode.SelectedIndex = 0;
				cbMode.Size = new Size(90, 24);
				cbMode.Location = new Point(12,26);

				cbChannels.Items.AddRange(new object[]{"A-C-D-B"});
				cbChannels.DropDownStyle = ComboBoxStyle.DropDownList;
				cbChannels.SelectedIndex = 0;
				cbChannels.Size = new Size(84, 24);
				cbChannels.Location = new Point(cbMode.Right + 5, 26);

				// RbFrontBack_CheckedChanged tells the buttons apart by this Name.
				this.RbFront.Name = "RbFront";
				this.RbFront.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				// Button appearance makes the radio buttons look like toggle buttons. They share a
				// container, so checking one unchecks the other.
				this.RbFront.Appearance = Appearance.Button;
				// Checked is set before CheckedChanged is subscribed, so construction raises no
				// EdgeChanged.
				this.RbFront.Checked = true;
				this.RbFront.Size = new Size(36, 25);
				this.RbFront.Location = new Point(204,26);
				this.RbFront.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
				this.RbFront.MouseEnter += new EventHandler(delegate(object sender, EventArgs e) { tt.SetToolTip(this.RbFront, AppStrings.SynchroPanelFrontTtText); });
				this.RbFront.MouseLeave += new EventHandler(delegate(object sender, EventArgs e) { tt.SetToolTip(this.RbFront, null); });

				this.RbBack.Name = "RbBack";
				this.RbBack.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				this.RbBack.Appearance = Appearance.Button;
				this.RbBack.Size = new Size(36, 25);
				// Placed 4 pixels right of RbFront, at x 244.
				this.RbBack.Location = new Point(RbFront.Right + 4, 26);
				this.RbBack.CheckedChanged += new EventHandler(RbFrontBack_CheckedChanged);
				this.RbBack.MouseEnter += new EventHandler(delegate(object sender, EventArgs e) { tt.SetToolTip(this.RbBack, AppStrings.SynchroPanelBackTtText); });
				this.RbBack.MouseLeave += new EventHandler(delegate(object sender, EventArgs e) { tt.SetToolTip(this.RbBack, null); });

				this.Size = new Size(302, groupBox.Bottom);
				this.Controls.Add(groupBox);
			}
			#endregion

			#region Public methods

			/// <summary>
			/// Reset the SynchroPanel.
			/// </summary>
			public void Reset()
			{
				// If RbBack was checked, setting RbFront.Checked fires CheckedChanged and so
				// raises EdgeChanged with true. If RbFront was already checked, nothing is raised.
				this.IsFront = true;
				RbFront.Checked = true;
			}
			#endregion

			#region Event distributors

			/// <summary>
			/// OnEdgeChanged.
			/// </summary>
			/// <param name="e">EdgeChangedEventArgs instance.</param>
			void OnEdgeChanged(EdgeChangedEventArgs e)
			{
				// Raising with no subscribers does nothing.
				if (EdgeChanged != null)
				{
					EdgeChanged(this, e);
				}
			}
			#endregion

			#region Controls event handlers
			/// <summary>
			/// RbFrontBack_CheckedChanged.
			/// </summary>
			/// <param name="sender">The source of the event.</param>
			/// <param name="e">Event data.</param>
			void RbFrontBack_CheckedChanged(object sender, EventArgs e)
			{
				// CheckedChanged fires for both the button being unchecked and the button being
				// checked. Acting only on the checked one gives one EdgeChanged per switch.
				RadioButton radioButton = sender as RadioButton;
				if ((radioButton != null) && radioButton.Checked)
				{
					switch (radioButton.Name)
					{
						case "RbFront":
							this.IsFront = true;
						break;
						case "RbBack":
							this.IsFront = false;
						break;
						// Any other Name counts as the front edge.
						default:
							this.IsFront = true;
						break;
					}
					OnEdgeChanged(new EdgeChangedEventArgs(this.IsFront));
				}
			}
			#endregion

			#region Nested class EdgeChangedEventArgs

			/// <summary>
			/// EdgeChangedEventArgs.
			/// </summary>
			public class EdgeChangedEventArgs : EventArgs
			{
				/// <summary>
				/// EdgeChangedEventArgs constructor.
				/// </summary>
				/// <param name="isFront">bool</param>
				public EdgeChangedEventArgs(bool isFront)
				{
					IsFront = isFront;
				}
				/// <summary>
				/// IsFront - bool
				/// </summary>
				public readonly bool IsFront;
			}
			#endregion
		}
		#endregion
	}
}
