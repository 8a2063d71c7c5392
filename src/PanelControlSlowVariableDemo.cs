/*
 * Builds a settings panel with four stacked channel blocks (A to D) and one time block, and turns
 * their edits into events that carry the state of all four channels at once. Each ChannelPanel
 * keeps its own active flag, coupling, inversion, signal mode and range index, and raises a
 * per-channel event when the user changes one of them. The outer panel handles those events, reads
 * back every channel's current values and re-raises the combined event. It also listens to the
 * global EventManager for measurement start, stop and failure, key commands and preference
 * changes. Handlers run only while the panel has a parent, and when a parent is set the panel
 * replays all five events so listeners start from the current state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXVOTIX
{
	/// <summary>
	/// Slow measurement parameters for each input channel.
	/// </summary>
	public class PanelControlSlowVariableDemo : Panel
	{
		/// <summary>
		/// Gates the EventManager handlers for measurement state and key commands. It is set true
		/// only while the panel has a parent, so a detached panel ignores global key presses and
		/// measurement notices.
		/// </summary>
		private bool IsEventHandlersEnabled;

		/// <summary>
		/// Last time index reported by the time block, kept so that ParentChanged can replay it to
		/// new listeners.
		/// </summary>
		private int TimeIndex;

		private Label TitleLabel;

		private ChannelPanel ChannelPanelA;

		private ChannelPanel ChannelPanelB;

		private ChannelPanel ChannelPanelC;

		private ChannelPanel ChannelPanelD;

		private TimePanel TimePan;


		/// <summary>
		/// Creates the child controls, wires their events to this panel, and subscribes to the
		/// global EventManager events. The EventManager subscriptions are static, so they keep this
		/// instance reachable after it is created.
		/// </summary>
		public PanelControlSlowVariableDemo()
		{
			this.IsEventHandlersEnabled = false;

			this.TimeIndex = 0;

			this.TitleLabel = new Label();
			this.ChannelPanelA = new ChannelPanel(0);
			this.ChannelPanelB = new ChannelPanel(1);
			this.ChannelPanelC = new ChannelPanel(2);
			this.ChannelPanelD = new ChannelPanel(3);
			this.TimePan = new TimePanel();

			this.TitleLabel.Text = AppStrings.PanelControlSlowVariableTitleText;
			this.TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.TitleLabel.Font = new System.Drawing.Font("MS Sans Serif", 9F, FontStyle.Bold);
			this.TitleLabel.Size = new Size(250, 22);
			this.TitleLabel.Location = new Point(36, 2);

			// Every channel starts expanded. Channel A starts as the target for the Up and Down
			// keys, so those keys act on a channel before any Ctrl+letter key has been pressed.
			this.ChannelPanelA.IsActive = true;
			this.ChannelPanelB.IsActive = true;
			this.ChannelPanelC.IsActive = true;
			this.ChannelPanelD.IsActive = true;
			this.ChannelPanelA.IsKeyFocused = true;

			// The four channels share one handler per event type. Each handler ignores the
			// single-channel payload and rebuilds the full four-channel state instead.
			this.ChannelPanelA.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
			this.ChannelPanelB.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
			this.ChannelPanelC.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
			this.ChannelPanelD.ActiveChanged += new ChannelPanel.ActiveChangedEventHandler(ChannelPanel_ActiveChanged);
			this.ChannelPanelA.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
			this.ChannelPanelB.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
			this.ChannelPanelC.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
			this.ChannelPanelD.CouplingChanged += new ChannelPanel.CouplingChangedEventHandler(ChannelPanel_CouplingChanged);
			this.ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			this.ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			this.ChannelPanelC.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			this.ChannelPanelD.InvertChanged += new ChannelPanel.InvertChangedEventHandler(ChannelPanel_InvertChanged);
			this.ChannelPanelA.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
			this.ChannelPanelB.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
			this.ChannelPanelC.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
			this.ChannelPanelD.SignalChanged += new ChannelPanel.SignalChangedEventHandler(ChannelPanel_SignalChanged);
			this.TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(TimePan_TimeChanged);


			this.Dock = DockStyle.Fill;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.DoubleBuffered = true;
			this.ParentChanged += new System.EventHandler(this.PanelControlSlowVariable_ParentChanged);
			// Global application events that drive the time buttons, the keyboard shortcuts and
			// the channel repaints.
			EventManager.SignalManagerMeasurementStart += new EventHandler(EventManager_SignalManagerMeasurementStart);
			EventManager.SignalManagerMeasurementStop += new EventHandler(EventManager_SignalManagerMeasurementStop);
			EventManager.SignalManagerMeasurementFail += new EventHandler(EventManager_SignalManagerMeasurementFail);
			EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);
			EventManager.MainFormPreferencesChanged += new EventHandler(EventManager_MainFormPreferencesChanged);

			
			this.Controls.Add(this.TitleLabel);
			this.Controls.Add(this.ChannelPanelA);
			this.Controls.Add(this.ChannelPanelB);
			this.Controls.Add(this.ChannelPanelC);
			this.Controls.Add(this.ChannelPanelD);
			this.Controls.Add(this.TimePan);
			return;
		}
		
		
		/// <summary>
		/// Outward events carry values for all four channels, or the time index, and not the single
		/// value that changed.
		/// </summary>
		public event ActiveChangedEventHandler ActiveChanged;

		public event CouplingChangedEventHandler CouplingChanged;

		public event InvertChangedEventHandler InvertChanged;

		public event SignalChangedEventHandler SignalChanged;

		public event TimeChangedEventHandler TimeChanged;


		/// <summary>
		/// Draws a three-pixel separator under the title. It runs from y=24, the title label's
		/// bottom (2+22), and fades from ControlDarkDark at the left edge to Control at the right
		/// edge.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			
			g.SmoothingMode = SmoothingMode.HighQuality;
			
			// The gradient's start and end points match the rectangle's horizontal span, so the
			// full colour range is visible across the panel width.
			LinearGradientBrush myGradientBrush = new LinearGradientBrush
				(new Point(4, 0), new Point(this.ClientSize.Width - 4, 0), 
				SystemColors.ControlDarkDark, SystemColors.Control);
			g.FillRectangle(myGradientBrush, 4, 24, this.ClientSize.Width - 9, 3);
			return;
		}
		
		
		/// <summary>
		/// Stacks the channel blocks vertically. Because an inactive ChannelPanel is only 35 pixels
		/// tall instead of 94, collapsed channels pull the following blocks upward.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			
			// The title label ends at y=24, so channel A starts at y=30. If A is collapsed, B
			// starts at 65; if A is expanded, B starts at 124. The time block sits 8 pixels below
			// D.
			this.ChannelPanelA.Location = new Point(4, this.TitleLabel.Bottom + 6);
			this.ChannelPanelB.Location = new Point(4, this.ChannelPanelA.Bottom);
			this.ChannelPanelC.Location = new Point(4, this.ChannelPanelB.Bottom);
			this.ChannelPanelD.Location = new Point(4, this.ChannelPanelC.Bottom);
			this.TimePan.Location = new Point(4, this.ChannelPanelD.Bottom + 8);
			return;
		}


		/// <summary>
		/// Raises ActiveChanged only when at least one handler is attached. The four methods below
		/// follow the same pattern.
		/// </summary>
		private void OnActiveChanged(ActiveChangedEventArgs e)
		{
			if (this.ActiveChanged != null)
			{
				this.ActiveChanged.Invoke(this, e);
			}
			return;
		}

		private void OnCouplingChanged(CouplingChangedEventArgs e)
		{
			if (this.CouplingChanged != null)
			{
				this.CouplingChanged.Invoke(this, e);
			}
			return;
		}

		private void OnInvertChanged(InvertChangedEventArgs e)
		{
			if (this.InvertChanged != null)
			{
				this.InvertChanged.Invoke(this, e);
			}
			return;
		}

		private void OnSignalChanged(SignalChangedEventArgs e)
		{
			if (this.SignalChanged != null)
			{
				this.SignalChanged.Invoke(this, e);
			}
			return;
		}

		private void OnTimeChanged(TimeChangedEventArgs e)
		{
			if (this.TimeChanged != null)
			{
				this.TimeChanged.Invoke(this, e);
			}
			return;
		}


		/// <summary>
		/// Called after a channel has already flipped its own IsActive. The panel reports the new
		/// four-channel state and then re-runs layout, because the channel's height has changed.
		/// </summary>
		private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e)
		{
			this.OnActiveChanged(new ActiveChangedEventArgs(this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, 
				this.ChannelPanelC.IsActive, this.ChannelPanelD.IsActive));
			// OnResize is called directly to restack the blocks, because this panel's own size has
			// not changed and no resize would occur otherwise.
			this.OnResize(new EventArgs());
			return;
		}
		
		private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e)
		{
			this.OnCouplingChanged(new CouplingChangedEventArgs(this.ChannelPanelA.IsDC, this.ChannelPanelB.IsDC, 
				this.ChannelPanelC.IsDC, this.ChannelPanelD.IsDC));
			return;
		}
		
		private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e)
		{
			this.OnInvertChanged(new InvertChangedEventArgs(this.ChannelPanelA.IsInverted, this.ChannelPanelB.IsInverted, 
				this.ChannelPanelC.IsInverted, this.ChannelPanelD.IsInverted));
			return;
		}
		
		private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e)
		{
			this.OnSignalChanged(new SignalChangedEventArgs(this.ChannelPanelA.RangeIndex, this.ChannelPanelB.RangeIndex, 
				this.ChannelPanelC.RangeIndex, this.ChannelPanelD.RangeIndex, this.ChannelPanelA.SignalMode, 
				this.ChannelPanelB.SignalMode, this.ChannelPanelC.SignalMode, this.ChannelPanelD.SignalMode));
			return;
		}

		/// <summary>
		/// Caches the new index before forwarding it, so a later ParentChanged replay sends the
		/// same value.
		/// </summary>
		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e)
		{
			this.TimeIndex = e.TimeIndex;
			this.OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
			return;
		}


		/// <summary>
		/// Attaching to a parent enables the global handlers and pushes the current state of every
		/// channel and of the time block. Listeners therefore receive full state even if the user
		/// never touches a control. Detaching disables the handlers again.
		/// </summary>
		private void PanelControlSlowVariable_ParentChanged(object sender, EventArgs e)
		{
			if (this.Parent != null)
			{
				this.IsEventHandlersEnabled = true;

				this.OnActiveChanged(new ActiveChangedEventArgs(this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, 
					this.ChannelPanelC.IsActive, this.ChannelPanelD.IsActive));
				this.OnCouplingChanged(new CouplingChangedEventArgs(this.ChannelPanelA.IsDC, this.ChannelPanelB.IsDC, 
					this.ChannelPanelC.IsDC, this.ChannelPanelD.IsDC));
				this.OnInvertChanged(new InvertChangedEventArgs(this.ChannelPanelA.IsInverted, this.ChannelPanelB.IsInverted, 
					this.ChannelPanelC.IsInverted, this.ChannelPanelD.IsInverted));
				this.OnSignalChanged(new SignalChangedEventArgs(
					this.ChannelPanelA.RangeIndex, this.ChannelPanelB.RangeIndex, 
					this.ChannelPanelC.RangeIndex, this.ChannelPanelD.RangeIndex, 
					this.ChannelPanelA.SignalMode, this.ChannelPanelB.SignalMode, 
					this.ChannelPanelC.SignalMode, this.ChannelPanelD.SignalMode));
				this.OnTimeChanged(new TimeChangedEventArgs(this.TimeIndex));
			}
			else
			{
				this.IsEventHandlersEnabled = false;
			}
			return;
		}
		
		/// <summary>
		/// Locks the time selection while a measurement runs. A stop or a failure unlocks it again.
		/// </summary>
		private void EventManager_SignalManagerMeasurementStart(object sender, EventArgs e)
		{
			if (!this.IsEventHandlersEnabled) return;
			this.TimePan.DisableButtons();
			return;
		}

		private void EventManager_SignalManagerMeasurementStop(object sender, EventArgs e)
		{
			if (!this.IsEventHandlersEnabled) return;
			this.TimePan.EnableButtons();
			return;
		}

		/// <summary>
		/// A failure unlocks the time buttons in the same way a normal stop does.
		/// </summary>
		private void EventManager_SignalManagerMeasurementFail(object sender, EventArgs e)
		{
			if (!this.IsEventHandlersEnabled) return;
			this.TimePan.EnableButtons();
			return;
		}

		/// <summary>
		/// Maps keyboard shortcuts onto the channel and time controls. KeyData must match exactly,
		/// so an extra modifier such as Shift+A matches none of these branches.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
		{
			if (!this.IsEventHandlersEnabled) return;
			// A plain letter key toggles that channel between expanded and collapsed, reports the
			// new state and restacks the blocks, in the same way a click on the channel title
			// does.
			if (e.KeyData == Keys.A)
			{
				this.ChannelPanelA.IsActive = !this.ChannelPanelA.IsActive;
				this.OnActiveChanged(new ActiveChangedEventArgs(this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, 
					this.ChannelPanelC.IsActive, this.ChannelPanelD.IsActive));
				this.OnResize(new EventArgs());
			}
			if (e.KeyData == Keys.B)
			{
				this.ChannelPanelB.IsActive = !this.ChannelPanelB.IsActive;
				this.OnActiveChanged(new ActiveChangedEventArgs(this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, 
					this.ChannelPanelC.IsActive, this.ChannelPanelD.IsActive));
				this.OnResize(new EventArgs());
			}
			if (e.KeyData == Keys.C)
			{
				this.ChannelPanelC.IsActive = !this.ChannelPanelC.IsActive;
				this.OnActiveChanged(new ActiveChangedEventArgs(this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, 
					this.ChannelPanelC.IsActive, this.ChannelPanelD.IsActive));
				this.OnResize(new EventArgs());
			}
			if (e.KeyData == Keys.D)
			{
				this.ChannelPanelD.IsActive = !this.ChannelPanelD.IsActive;
				this.OnActiveChanged(new ActiveChangedEventArgs(this.ChannelPanelA.IsActive, this.ChannelPanelB.IsActive, 
					this.ChannelPanelC.IsActive, this.ChannelPanelD.IsActive));
				this.OnResize(new EventArgs());
			}
			// Ctrl+letter moves keyboard focus to that channel, but only if the channel is
			// expanded. Exactly one channel is left focused.
			if ((e.KeyData == (Keys.A | Keys.Control)) && this.ChannelPanelA.IsActive)
			{
				this.ChannelPanelA.IsKeyFocused = true;
				this.ChannelPanelB.IsKeyFocused = false;
				this.ChannelPanelC.IsKeyFocused = false;
				this.ChannelPanelD.IsKeyFocused = false;
			}
			if ((e.KeyData == (Keys.B | Keys.Control)) && this.ChannelPanelB.IsActive)
			{
				this.ChannelPanelA.IsKeyFocused = false;
				this.ChannelPanelB.IsKeyFocused = true;
				this.ChannelPanelC.IsKeyFocused = false;
				this.ChannelPanelD.IsKeyFocused = false;
			}
			if ((e.KeyData == (Keys.C | Keys.Control)) && this.ChannelPanelC.IsActive)
			{
				this.ChannelPanelA.IsKeyFocused = false;
				this.ChannelPanelB.IsKeyFocused = false;
				this.ChannelPanelC.IsKeyFocused = true;
				this.ChannelPanelD.IsKeyFocused = false;
			}
			if ((e.KeyData == (Keys.D | Keys.Control)) && this.ChannelPanelD.IsActive)
			{
				this.ChannelPanelA.IsKeyFocused = false;
				this.ChannelPanelB.IsKeyFocused = false;
				this.ChannelPanelC.IsKeyFocused = false;
				this.ChannelPanelD.IsKeyFocused = true;
			}
			// Up and Down go to the first channel, in A-to-D order, whose IsKeyFocused flag is
			// set. PerformClick raises Click only when the button can be selected, so a disabled
			// or hidden button makes the key do nothing.
			if (e.KeyData == Keys.Up)
			{
				if (this.ChannelPanelA.IsKeyFocused) this.ChannelPanelA.ButtonUpPerformClick();
				else if (this.ChannelPanelB.IsKeyFocused) this.ChannelPanelB.ButtonUpPerformClick();
				else if (this.ChannelPanelC.IsKeyFocused) this.ChannelPanelC.ButtonUpPerformClick();
				else if (this.ChannelPanelD.IsKeyFocused) this.ChannelPanelD.ButtonUpPerformClick();
			}
			if (e.KeyData == Keys.Down)
			{
				if (this.ChannelPanelA.IsKeyFocused) this.ChannelPanelA.ButtonDownPerformClick();
				else if (this.ChannelPanelB.IsKeyFocused) this.ChannelPanelB.ButtonDownPerformClick();
				else if (this.ChannelPanelC.IsKeyFocused) this.ChannelPanelC.ButtonDownPerformClick();
				else if (this.ChannelPanelD.IsKeyFocused) this.ChannelPanelD.ButtonDownPerformClick();
			}
			// Left and Right step the time block. Between measurement start and stop those buttons
			// are disabled, so the keys have no effect then.
			if (e.KeyData == Keys.Left)
			{
				this.TimePan.ButtonLeftPerformClick();
			}
			if (e.KeyData == Keys.Right)
			{
				this.TimePan.ButtonRightPerformClick();
			}
			return;
		}

		/// <summary>
		/// Repaints the channels so a preference change can take effect. Unlike the other global
		/// handlers, this one is not gated by IsEventHandlersEnabled.
		/// </summary>
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e)
		{
			this.ChannelPanelA.Refresh();
			this.ChannelPanelB.Refresh();
			this.ChannelPanelC.Refresh();
			this.ChannelPanelD.Refresh();
			return;
		}


		/// <summary>
		/// Slow measurement parameters for a single input channel.
		/// </summary>
		private class ChannelPanel : Panel
		{
			/// <summary>
			/// Current settings of one channel. They are exposed through properties that the outer
			/// panel reads whenever any channel raises an event.
			/// </summary>
			private bool isActive;
			private bool isKeyFocused;
			private bool isDC;
			private bool isInverted;
			private int ChannelIndex;
			private int rangeIndex;
			private SignalMode signalMode;

			/// <summary>
			/// BoundPath is the outline drawn by OnPaint. It points to the rounded border path when
			/// the channel is expanded and to a single top line when collapsed.
			/// </summary>
			private GraphicsPath BoundPath;
			private GraphicsPath BoundActivePath;
			private GraphicsPath BoundInactivePath;

			private string Title;
			private PointF TitleLocation;

			private Button ButtonDown;
			private Button ButtonUp;
			private Button ButtonACDC;
			private Button ButtonInvert;
			private Label LabelValue;
			private ComboBox CbSignal;
			private Bitmap BmpNoninv;
			private Bitmap BmpInv;

			/// <summary>
			/// Range labels, one row per signal type and one entry per range index. Rows hold 8, 8,
			/// 8, 5, 4 and 4 entries, running from the widest range at index 0 to the narrowest
			/// range at the end.
			/// </summary>
			private string[][] LabelValueStrings;
			
			
			/// <summary>
			/// Collapsing hides every input control and shrinks the panel to 35 pixels, leaving
			/// only the title and the top line visible. Expanding restores the 94-pixel height and
			/// the rounded border.
			/// </summary>
			public bool IsActive
			{
				get {return this.isActive;}
				set
				{
					this.isActive = value;
					if (value)
					{
						this.Height = 94;
						this.BoundPath = this.BoundActivePath;
					}
					else
					{
						this.Height = 35;
						this.BoundPath = this.BoundInactivePath;
					}
					// The constructor sets IsActive before any child control exists, so these null
					// checks let that first call pass through.
					if (this.ButtonDown != null) this.ButtonDown.Visible = value;
					if (this.ButtonUp != null) this.ButtonUp.Visible = value;
					if (this.LabelValue != null) this.LabelValue.Visible = value;
					if (this.ButtonACDC != null) this.ButtonACDC.Visible = value;
					if (this.ButtonInvert != null) this.ButtonInvert.Visible = value;
					if (this.CbSignal != null) this.CbSignal.Visible = value;
					this.Refresh();
					return;
				}
			}
			
			/// <summary>
			/// Only stores the flag. The outer panel is responsible for keeping exactly one channel
			/// focused.
			/// </summary>
			public bool IsKeyFocused
			{
				get {return this.isKeyFocused;}
				set
				{
					this.isKeyFocused = value;
					return;
				}
			}

			public bool IsDC
			{
				get {return this.isDC;}
				set {this.isDC = value;}
			}
			
			public bool IsInverted
			{
				get {return this.isInverted;}
				set {this.isInverted = value;}
			}
			
			public int RangeIndex
			{
				get {return this.rangeIndex;}
				set {this.rangeIndex = value;}
			}

			public SignalMode SignalMode
			{
				get {return this.signalMode;}
				set {this.signalMode = value;}
			}


			/// <summary>
			/// The index selects the title letter and the drawing colour. Any value outside 0 to 3
			/// falls back to A.
			/// </summary>
			public ChannelPanel(int index)
			{
				// When this first assignment runs, BoundActivePath is still null, so the setter
				// leaves BoundPath null. It is repaired after the path is built.
				this.IsActive = true;
				this.IsKeyFocused = false;
				this.IsDC = true;
				this.IsInverted = false;
				this.RangeIndex = 0;
				this.SignalMode = SignalMode.Voltage1;
				this.BoundActivePath = new GraphicsPath();
				this.BoundInactivePath = new GraphicsPath();
				this.ButtonDown = new Button();
				this.ButtonUp = new Button();
				this.ButtonACDC = new Button();
				this.ButtonInvert = new Button();
				this.LabelValue = new Label();
				this.CbSignal = new ComboBox();
				this.BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
				this.BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
				ToolTip toolTip = new ToolTip();
				
				
				// Range labels for each signal type, selected by the signal mode's integer value.
				this.LabelValueStrings = new string[][] {new string[] {"±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", "±0.2 V", "±0.1 V"}, 
					new string[] {"±200 V", "±100 V", "±50 V", "±20 V", "±10 V", "±5 V", "±2 V", "±1 V"}, 
					new string[] {"±400 V", "±200 V", "±100 V", "±40 V", "±20 V", "±10 V", "±4 V", "±2 V"}, 
					new string[] {"±20 A", "±10 A", "±5 A", "±2 A", "±1 A"}, 
					new string[] {"±100 A", "±50 A", "±20 A", "±10 A"}, 
					new string[] {"±1 kA", "±500 A", "±200 A", "±100 A"}};
				
				this.ChannelIndex = index;
				switch (this.ChannelIndex)
				{
					case 0: { this.Title = "A"; break; }
					case 1: { this.Title = "B"; break; }
					case 2: { this.Title = "C"; break; }
					case 3: { this.Title = "D"; break; }
					default: { this.Title = "A"; break; }
				}
				


				// Traces the expanded outline: down the left side, a rounded bottom-left corner,
				// the bottom edge, a rounded bottom-right corner, up the right side, a rounded
				// top-right corner and the top edge. The path stops at x=30, leaving the title
				// letter uncovered in the top-left corner.
				this.BoundActivePath.AddLine(10, 32, 10, 85);
				this.BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
				this.BoundActivePath.AddLine(15, 90, 293, 90);
				this.BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
				this.BoundActivePath.AddLine(298, 85, 298, 21);
				this.BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				this.BoundActivePath.AddLine(293, 16, 30, 16);

				// Reassigned here because the earlier IsActive call ran before this path existed.
				this.BoundPath = this.BoundActivePath;
				
				// The collapsed outline is only the top edge, drawn at the same y=16 as the
				// expanded border.
				this.BoundInactivePath.AddLine(30, 16, 298, 16);
				
				
				this.ButtonDown.Name = "ButtonDown";
				this.ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
				this.ButtonDown.Size = new Size(56, 25);
				this.ButtonDown.Location = new Point(48, 28);
				this.ButtonDown.Click += new EventHandler(this.ButtonUpDown_Click);
				
				this.ButtonUp.Name = "ButtonUp";
				this.ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
				// Starts disabled because range index 0 is already the widest range, and Up moves
				// toward index 0.
				this.ButtonUp.Enabled = false;
				this.ButtonUp.Size = new Size(56, 25);
				this.ButtonUp.Location = new Point(187, 28);
				this.ButtonUp.Click += new EventHandler(this.ButtonUpDown_Click);
				
				
				this.LabelValue.Text = this.LabelValueStrings[0][0];
				this.LabelValue.BackColor = SystemColors.Window;
				this.LabelValue.BorderStyle = BorderStyle.FixedSingle;
				this.LabelValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this.LabelValue.AutoSize = false;
				this.LabelValue.Size = new System.Drawing.Size(71, 23);
				this.LabelValue.Location = new System.Drawing.Point(110, 29);
				
				
				this.ButtonACDC.Text = "DC";
				this.ButtonACDC.Size = new Size(36, 25);
				this.ButtonACDC.Location = new Point(254, 28);
				this.ButtonACDC.Font = new System.Drawing.Font("MS Sans Serif", 9F, FontStyle.Bold);
				this.ButtonACDC.Click += new EventHandler(this.ButtonACDC_Click);
				// One ToolTip instance serves both buttons. Its text is set on entering a button
				// and cleared on leaving it.
				this.ButtonACDC.MouseEnter += ((object sender, EventArgs e) => 
					{toolTip.SetToolTip(this.ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);});
				this.ButtonACDC.MouseLeave += ((object sender, EventArgs e) => 
					{toolTip.SetToolTip(this.ButtonACDC, null);});
				
				
				this.ButtonInvert.Image = this.BmpNoninv;
				this.ButtonInvert.Size = new Size(36, 25);
				this.ButtonInvert.Location = new Point(254, 58);
				this.ButtonInvert.Click += new EventHandler(this.ButtonInvert_Click);
				this.ButtonInvert.MouseEnter += ((object sender, EventArgs e) => 
					{toolTip.SetToolTip(this.ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);});
				this.ButtonInvert.MouseLeave += ((object sender, EventArgs e) => 
					{toolTip.SetToolTip(this.ButtonInvert, null);});
				
				
				
				this.CbSignal.Items.AddRange(AppStrings.ChannelPanelStandardCbSignalItemsText);
				this.CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
				// The selection is set before SelectedIndexChanged is subscribed below, so this
				// assignment does not run the handler during construction.
				this.CbSignal.SelectedIndex = 0;
				this.CbSignal.Size = new Size(220, 23);
				this.CbSignal.Location = new Point(22, 58);
				this.CbSignal.SelectedIndexChanged += new EventHandler(this.CbSignal_SelectedIndexChanged);
				
				
				// The 94-pixel height matches the expanded IsActive state set earlier.
				this.Size = new Size(302, 94);
				this.TitleLocation = new PointF(0, 0);
				this.DoubleBuffered = true;
				this.Controls.Add(this.ButtonDown);
				this.Controls.Add(this.LabelValue);
				this.Controls.Add(this.ButtonUp);
				this.Controls.Add(this.ButtonACDC);
				this.Controls.Add(this.CbSignal);
				this.Controls.Add(this.ButtonInvert);
				return;
			}
	
	
			public event ActiveChangedEventHandler ActiveChanged;

			public event CouplingChangedEventHandler CouplingChanged;
			
			public event InvertChangedEventHandler InvertChanged;
	
			public event SignalChangedEventHandler SignalChanged;
	
	
			/// <summary>
			/// Puts the controls back to their starting ranges and selections without raising any
			/// event. Unlike the constructor, Reset leaves coupling as AC, so IsDC is false and the
			/// button reads "AC".
			/// </summary>
			public void Reset()
			{
				this.IsActive = true;
				this.IsKeyFocused = false;
				this.IsDC = false;
				this.IsInverted = false;
				
				this.RangeIndex = 0;
				this.SignalMode = SignalMode.Voltage1;
				
				this.ButtonACDC.Text = "AC";
				this.ButtonInvert.Image = this.BmpNoninv;
				this.ButtonDown.Enabled = true;
				this.ButtonUp.Enabled = false;
				this.LabelValue.Text = this.LabelValueStrings[0][0];
				this.CbSignal.SelectedIndex = 0;
				
				this.TitleLocation = new PointF(0, 0);
				
				return;
			}
	
			/// <summary>
			/// Lets the outer panel drive the range buttons from the keyboard through the normal
			/// Click path, including clamping and event raising.
			/// </summary>
			public void ButtonUpPerformClick()
			{
				this.ButtonUp.PerformClick();
				return;
			}
			
			public void ButtonDownPerformClick()
			{
				this.ButtonDown.PerformClick();
				return;
			}
			
			
			/// <summary>
			/// Draws the title letter and the current outline in the channel's colour, which is
			/// read from AppMainForm on every paint.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				
				g.SmoothingMode = SmoothingMode.HighQuality;
				
				
				Color color;
				
				switch (this.ChannelIndex)
				{
					case 0: { color = AppMainForm.ColorA; break; }
					case 1: { color = AppMainForm.ColorB; break; }
					case 2: { color = AppMainForm.ColorC; break; }
					case 3: { color = AppMainForm.ColorD; break; }
					default: { color = AppMainForm.ColorA; break; }
				}

				g.DrawString(this.Title, new System.Drawing.Font("Arial Black", 18F, FontStyle.Bold), 
					new SolidBrush(color), this.TitleLocation);				
				g.DrawPath(new Pen(color, 3), this.BoundPath);
				return;
			}

			/// <summary>
			/// Moves the title letter down one pixel while the pointer is over the letter, in the 2
			/// to 26 by 6 to 30 box. Only that box is invalidated.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if ((e.X >= 2 && e.X <= 26) && (e.Y >= 6 && e.Y <= 30))
				{
					this.TitleLocation = new PointF(1, 1);
				}
				else
				{
					this.TitleLocation = new PointF(0, 0);
				}
				Rectangle r = new Rectangle(2, 6, 26, 26);
				this.Invalidate(r);
				return;
			}

			/// <summary>
			/// A click inside the same title box toggles the channel. The panel first applies the
			/// change locally, so IsActive already holds the new value when the outer panel's
			/// handler reads it.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e)
			{
				if ((e.X >= 2 && e.X <= 26) && (e.Y >= 6 && e.Y <= 30))
				{
					this.IsActive = !this.IsActive;
					this.OnActiveChanged(new ActiveChangedEventArgs(this.IsActive));
				}
				return;
			}

			
			private void OnActiveChanged(ActiveChangedEventArgs e)
			{
				if (this.ActiveChanged != null)
				{
					this.ActiveChanged.Invoke(this, e);
				}
				return;
			}
			
			private void OnCouplingChanged(CouplingChangedEventArgs e)
			{
				if (this.CouplingChanged != null)
				{
					this.CouplingChanged.Invoke(this, e);
				}
				return;
			}
			
			private void OnInvertChanged(InvertChangedEventArgs e)
			{
				if (this.InvertChanged != null)
				{
					this.InvertChanged.Invoke(this, e);
				}
				return;
			}
			
			private void OnSignalChanged(SignalChangedEventArgs e)
			{
				if (this.SignalChanged != null)
				{
					this.SignalChanged.Invoke(this, e);
				}
				return;
			}


			/// <summary>
			/// Toggles between DC and AC, updates the button text to match, and reports the new
			/// coupling.
			/// </summary>
			private void ButtonACDC_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					this.IsDC = !this.IsDC;
					button.Text = this.IsDC ? "DC" : "AC";
					this.OnCouplingChanged(new CouplingChangedEventArgs(this.IsDC));
				}
				return;
			}
			
			/// <summary>
			/// Toggles inversion, swaps the button image between the inverted and non-inverted
			/// bitmaps, and reports the new state.
			/// </summary>
			private void ButtonInvert_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					this.IsInverted = !this.IsInverted;
					button.Image = this.IsInverted ? this.BmpInv : this.BmpNoninv;
					this.OnInvertChanged(new InvertChangedEventArgs(this.IsInverted));
				}
				return;
			}

			/// <summary>
			/// Shared handler for both range buttons; the button's Name decides the direction. Down
			/// increases the index, toward narrower ranges, and Up decreases it.
			/// </summary>
			private void ButtonUpDown_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					switch (button.Name)
					{
						case "ButtonDown": {this.RangeIndex++; break;}
						case "ButtonUp": {this.RangeIndex--; break;}
					}
					// Clamps the index to the current row. For example, in the row with 4 entries,
					// an index that would become 4 stays at 3.
					if (this.RangeIndex > (this.LabelValueStrings[(int)this.SignalMode].Length - 1))
					{
						this.RangeIndex = (this.LabelValueStrings[(int)this.SignalMode].Length - 1);
					}
					if (this.RangeIndex < 0)
					{
						this.RangeIndex = 0;
					}
					
					// Each button is disabled at its end of the row. At index 3 of a 4-entry row,
					// Down is disabled and Up is enabled.
					this.ButtonDown.Enabled = (this.RangeIndex == (this.LabelValueStrings[(int)this.SignalMode].Length - 1)) 
						? false : true;
					this.ButtonUp.Enabled = (this.RangeIndex == 0) ? false : true;
					this.LabelValue.Text = this.LabelValueStrings[(int)this.SignalMode][this.RangeIndex];
					this.OnSignalChanged(new SignalChangedEventArgs(this.RangeIndex, this.SignalMode));
				}
				return;
			}

			/// <summary>
			/// Changing the signal type resets the range to the widest entry, index 0, of the newly
			/// selected row. The button states are reset to match.
			/// </summary>
			private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
			{
				ComboBox control = sender as ComboBox;
				if (control != null)
				{
					this.RangeIndex = 0;
					// The row is chosen by the combo box position here, while the button handler
					// chooses it by the signal mode's integer value.
					this.LabelValue.Text = this.LabelValueStrings[control.SelectedIndex][this.RangeIndex];
					this.ButtonDown.Enabled = true;
					this.ButtonUp.Enabled = false;
					switch (control.SelectedIndex)
					{
						case 0: {this.SignalMode = SignalMode.Voltage1; break;}
						case 1: {this.SignalMode = SignalMode.Voltage10; break;}
						case 2: {this.SignalMode = SignalMode.Voltage20; break;}
						case 3: {this.SignalMode = SignalMode.Current20; break;}
						case 4: {this.SignalMode = SignalMode.Current60; break;}
						case 5: {this.SignalMode = SignalMode.Current600; break;}
						default: {this.SignalMode = SignalMode.Voltage1; break;}
					}
					this.OnSignalChanged(new SignalChangedEventArgs(this.RangeIndex, this.SignalMode));
				}
				return;
			}
	
			
			/// <summary>
			/// Event data classes for one channel, each holding the single value that changed.
			/// </summary>
			public class ActiveChangedEventArgs : EventArgs
			{
				public readonly bool IsActive;
				
				public ActiveChangedEventArgs(bool isActive)
				{
					this.IsActive = isActive;
				}
			}
			
			public class CouplingChangedEventArgs : EventArgs
			{
				public readonly bool IsDC;
				
				public CouplingChangedEventArgs(bool isDC)
				{
					this.IsDC = isDC;
				}
			}

			public class InvertChangedEventArgs : EventArgs
			{
				public readonly bool IsInverted;
				
				public InvertChangedEventArgs(bool isInverted)
				{
					this.IsInverted = isInverted;
				}
			}
	
			/// <summary>
			/// Holds the new range index together with the signal mode, because the index means
			/// nothing without the row it belongs to.
			/// </summary>
			public class SignalChangedEventArgs : EventArgs
			{
				public readonly int Index;
				
				public readonly SignalMode Mode;
				
				public SignalChangedEventArgs(int index, SignalMode mode)
				{
					this.Index = index;
					this.Mode = mode;
				}
			}
	
	
			/// <summary>
			/// Delegate types for the per-channel events. The outer panel subscribes to these
			/// events by their nested names.
			/// </summary>
			public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);
			
			public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);
	
			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
			
			public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);
		}




		/// <summary>
		/// Slow measurement parameters for the time.
		/// </summary>
		private class TimePanel : Panel
		{
			/// <summary>
			/// Position in LabelValueStrings, ranging from 0 to 7.
			/// </summary>
			private int Index;

			private Button ButtonLeft;
			private Button ButtonRight;
			private Label LabelValue;
			
			private string[] LabelValueStrings;
			
			
			/// <summary>
			/// Places the left and right buttons and the value label inside a group box. The panel
			/// height is taken from the group box's bottom edge.
			/// </summary>
			public TimePanel()
			{
				GroupBox groupbox = new GroupBox();
				this.ButtonLeft = new Button();
				this.ButtonRight = new Button();
				this.LabelValue = new Label();
				
				this.Index = 0;

				// Eight time settings in increasing order, where Right steps forward and Left
				// steps back.
				this.LabelValueStrings = new string[] {"30 s", "60 s", "120 s", "5 min", "10 min", "20 min", "50 min", "100 min"};


				groupbox.Text = AppStrings.TimePanelTitleText;
				groupbox.Size = new Size(288, 60);
				groupbox.Location = new Point(10, 0);
				groupbox.Controls.Add(this.ButtonLeft);
				groupbox.Controls.Add(this.ButtonRight);
				groupbox.Controls.Add(this.LabelValue);
				
				this.ButtonLeft.Name = "ButtonLeft";
				this.ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
				// Starts disabled because index 0 is the first setting.
				this.ButtonLeft.Enabled = false;
				this.ButtonLeft.Size = new Size(80, 25);
				this.ButtonLeft.Location = new Point(12, 26);
				this.ButtonLeft.Click += new EventHandler(this.ButtonLeftRight_Click);
				
				this.ButtonRight.Name = "ButtonRight";
				this.ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
				this.ButtonRight.Size = new Size(80, 25);
				this.ButtonRight.Location = new Point(200, 26);
				this.ButtonRight.Click += new EventHandler(this.ButtonLeftRight_Click);
				
				this.LabelValue.Text = this.LabelValueStrings[this.Index];
				this.LabelValue.BackColor = SystemColors.Window;
				this.LabelValue.BorderStyle = BorderStyle.FixedSingle;
				this.LabelValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this.LabelValue.AutoSize = false;
				this.LabelValue.Size = new System.Drawing.Size(96, 23);
				this.LabelValue.Location = new System.Drawing.Point(98, 27);
				
				
				
				this.Size = new Size(302, groupbox.Bottom);
				this.Controls.Add(groupbox);
				return;
			}
	
	
			public event TimeChangedEventHandler TimeChanged;


			/// <summary>
			/// Returns to the first setting without raising TimeChanged, so the outer panel's
			/// cached TimeIndex keeps its old value.
			/// </summary>
			public void Reset()
			{
				this.ButtonLeft.Enabled = false;
				this.ButtonRight.Enabled = true;
				this.Index = 0;
				this.LabelValue.Text = this.LabelValueStrings[this.Index];
				return;
			}
	
			/// <summary>
			/// Re-enables only the buttons that can still move the index. At index 7, for example,
			/// only Left comes back; at index 0, only Right.
			/// </summary>
			public void EnableButtons()
			{
				if (this.Index != 0)  this.ButtonLeft.Enabled = true;
				if (this.Index != (this.LabelValueStrings.Length - 1))  this.ButtonRight.Enabled = true;
				return;
			}
	
			/// <summary>
			/// Disables both buttons regardless of the index. EnableButtons later restores them
			/// based on the index.
			/// </summary>
			public void DisableButtons()
			{
				this.ButtonLeft.Enabled = false;
				this.ButtonRight.Enabled = false;
				return;
			}

			public void ButtonLeftPerformClick()
			{
				this.ButtonLeft.PerformClick();
				return;
			}
			
			public void ButtonRightPerformClick()
			{
				this.ButtonRight.PerformClick();
				return;
			}
			
			
			private void OnTimeChanged(TimeChangedEventArgs e)
			{
				if (this.TimeChanged != null)
				{
					this.TimeChanged.Invoke(this, e);
				}
				return;
			}

			/// <summary>
			/// Steps the index according to the clicked button's Name. It then clamps the index to
			/// the range 0 to 7, updates the label and button states, and reports the new index.
			/// </summary>
			private void ButtonLeftRight_Click(object sender, EventArgs e)
			{
				Button button = sender as Button;
				if (button != null)
				{
					switch (button.Name)
					{
						case "ButtonLeft": {this.Index--; break;}
						case "ButtonRight": {this.Index++; break;}
					}
					// The clamps matter when the handler runs with a button at its limit. For
					// example, an index of -1 from Left at 0 is raised back to 0.
					if (this.Index < 0)  this.Index = 0;
					if (this.Index > (this.LabelValueStrings.Length - 1))  this.Index = (this.LabelValueStrings.Length - 1);
					
					this.LabelValue.Text = this.LabelValueStrings[this.Index];
					this.ButtonLeft.Enabled = (this.Index == 0) ? false : true;
					this.ButtonRight.Enabled = (this.Index == (this.LabelValueStrings.Length - 1)) ? false : true;
					this.OnTimeChanged(new TimeChangedEventArgs(this.Index));
				}
				return;
			}


			/// <summary>
			/// Carries the new position in the time list, not a duration.
			/// </summary>
			public class TimeChangedEventArgs : EventArgs
			{
				public readonly int TimeIndex;
				
				public TimeChangedEventArgs(int timeIndex)
				{
					this.TimeIndex = timeIndex;
				}
			}
	
			/// <summary>
			/// Delegate type for TimeChanged. The outer panel subscribes to it by its nested name.
			/// </summary>
			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
		}
	}
}
