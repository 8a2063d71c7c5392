/*
 * Builds a control panel for a four-channel scope, made of a title, four collapsible channel
 * panels, a time-base panel and a trigger ("synchro") panel. Each nested panel keeps its own state
 * and raises its own change event. The outer class relays each change as a snapshot of all four
 * channels, or of the full time or synchro settings. It lays the channel panels out again whenever
 * one collapses or expands. Once the control gets a parent, it replays every setting to listeners
 * and starts reacting to key commands from EventManager. Detaching it switches the key commands
 * off again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace IXVOTIX {

	/// <summary>
	/// The outer panel relays changes from its children. Channel state is always read live from the
	/// four ChannelPanel instances, while time and synchro settings are cached in fields here so
	/// that PanelControlSparkscope_ParentChanged can replay them.
	/// </summary>
	public class PanelControlSparkscope4Ch : Panel {

		private Label TitleLabel;
		private ChannelPanel ChannelPanelA;
		private ChannelPanel ChannelPanelB;
		private ChannelPanel ChannelPanelC;
		private ChannelPanel ChannelPanelD;
		private TimePanel TimePan;
		private SynchroPanel SynchroPan;

		/// <summary>
		/// This flag gates only EventManager_MainFormKeyCommand. It is true while the control has a
		/// parent and false before the first attach or after a detach; child-panel events are
		/// relayed regardless.
		/// </summary>
		private bool IsEventHandlersEnabled;

		/// <summary>
		/// These fields hold copies of the last SynchroChanged values from SynchroPan, kept so the
		/// full synchro state can be raised again on parent change. Their initial values match
		/// SynchroPanel's constructor defaults.
		/// </summary>
		private bool IsFrontA;
		private bool IsFrontB;
		private bool IsFrontC;
		private bool IsFrontD;
		/// <summary>
		/// This is the last time-base index reported by TimePan, an index into TimePanel's label
		/// table.
		/// </summary>
		private int TimeIndex;
		private double Holdoff;
		private double Wait;
		private SynchroMode SynchroMode;
		private SynchroChannel SynchroChannel;

		/// <summary>
		/// The constructor creates and wires the children but raises nothing. The first outgoing
		/// events are raised when the control is given a parent.
		/// </summary>
		public PanelControlSparkscope4Ch() {

			IsEventHandlersEnabled = false;

			IsFrontA = true;
			IsFrontB = true;
			IsFrontC = true;
			IsFrontD = true;
			// The value 3 matches TimePanel's own starting Index, so the cached value and the
			// displayed label agree before any click.
			TimeIndex = 3;
			Holdoff = 0;
			Wait = 0;
			SynchroMode = SynchroMode.Auto;
			SynchroChannel = SynchroChannel.A;

			TitleLabel = new Label();
			// The index passed in selects the panel's title letter and its paint colour, where
			// 0..3 give A..D. Any other value falls back to A in both switches.
			ChannelPanelA = new ChannelPanel(0);
			ChannelPanelB = new ChannelPanel(1);
			ChannelPanelC = new ChannelPanel(2);
			ChannelPanelD = new ChannelPanel(3);
			TimePan = new TimePanel();
			SynchroPan = new SynchroPanel();

			// Title label
			TitleLabel.Text = AppStrings.PanelControlSparkscopeTitleText;
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Font = new Font("MS Sans Serif", 9f, FontStyle.Bold);
			TitleLabel.Size = new Size(250, 22);
			TitleLabel.Location = new Point(36, 2);

			// Channel panels
			ChannelPanelA.IsActive = true;
			// Channels A and B start expanded and C and D start collapsed. The IsActive setter
			// also sets each panel's height (94 or 35), which OnResize uses for stacking.
			ChannelPanelB.IsActive = true;
			ChannelPanelC.IsActive = false;
			ChannelPanelD.IsActive = false;
			// Only A gets keyboard focus, so Up/Down key commands act on channel A until a
			// Ctrl+letter command moves the focus.
			ChannelPanelA.IsKeyFocused = true;
			
			// Channel panel events
			ChannelPanelA.ActiveChanged += ChannelPanel_ActiveChanged;
			// All four panels share one handler per event kind. Each handler ignores the sender
			// and the per-channel args, and rebuilds a four-channel snapshot instead.
			ChannelPanelB.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelC.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelD.ActiveChanged += ChannelPanel_ActiveChanged;
			ChannelPanelA.CouplingChanged += ChannelPanel_CouplingChanged;
			ChannelPanelB.CouplingChanged += ChannelPanel_CouplingChanged;
			ChannelPanelC.CouplingChanged += ChannelPanel_CouplingChanged;
			ChannelPanelD.CouplingChanged += ChannelPanel_CouplingChanged;
			ChannelPanelA.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelB.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelC.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelD.InvertChanged += ChannelPanel_InvertChanged;
			ChannelPanelA.SignalChanged += ChannelPanel_SignalChanged;
			ChannelPanelB.SignalChanged += ChannelPanel_SignalChanged;
			ChannelPanelC.SignalChanged += ChannelPanel_SignalChanged;
			ChannelPanelD.SignalChanged += ChannelPanel_SignalChanged;

			// Time panel events
			TimePan.TimeChanged += TimePan_TimeChanged;
			
			// Synchro panel events
			SynchroPan.SynchroChanged += SynchroPan_SynchroChanged;

			// This panel
			Dock = DockStyle.Fill;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.DoubleBuffered = true;

			// Events
			ParentChanged += PanelControlSparkscope_ParentChanged;
			// These are static events. The handlers are attached for the lifetime of this
			// instance, but the key handler does nothing while IsEventHandlersEnabled is false.
			EventManager.MainFormPreferencesChanged += EventManager_MainFormPreferencesChanged;
			EventManager.MainFormKeyCommand += EventManager_MainFormKeyCommand;

			// Controls
			Controls.Add(TitleLabel);
			// Positions of the channel, time and synchro panels are not set here. They are
			// assigned in OnResize, which runs when docking sizes the control.
			Controls.Add(ChannelPanelA);
			Controls.Add(ChannelPanelB);
			Controls.Add(ChannelPanelC);
			Controls.Add(ChannelPanelD);
			Controls.Add(TimePan);
			Controls.Add(SynchroPan);

		}

		/// <summary>
		/// These outer events carry all-channel snapshots. Their arg types take four or more
		/// values, unlike the single-value args nested inside ChannelPanel.
		/// </summary>
		public event ActiveChangedEventHandler ActiveChanged;
		public event CouplingChangedEventHandler CouplingChanged;
		public event InvertChangedEventHandler InvertChanged;
		public event SignalChangedEventHandler SignalChanged;
		public event TimeChangedEventHandler TimeChanged;
		public event SynchroChangedEventHandler SynchroChanged;

		/// <summary>
		/// This paints a thin horizontal gradient bar just under the title label, whose bottom is
		/// at y = 2 + 22 = 24. The bar fades from the dark system colour at the left to the normal
		/// control colour at the right.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {

			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;

			// The gradient runs horizontally from x=4 to four pixels short of the right edge. The
			// filled strip is 3 pixels tall at y=24 and ClientSize.Width - 9 wide.
			LinearGradientBrush brush = new LinearGradientBrush(new Point(4, 0), new Point(this.ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
			g.FillRectangle(brush, 4, 24, this.ClientSize.Width - 9, 3);

		}		
		/// <summary>
		/// The child panels are stacked top to bottom using each one's current Bottom, so the
		/// layout follows the channel heights of 94 when active and 35 when collapsed. It is also
		/// called directly after any activity toggle so the stack closes or opens gaps.
		/// </summary>
		protected override void OnResize(EventArgs e) {

			base.OnResize(e);

			// Channel panel locations
			ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
			// As an example, A sits at y = 24 + 6 = 30. With A active, B goes to 30 + 94 = 124,
			// and if B is collapsed C goes to 124 + 35 = 159. The time panel then follows 8 pixels
			// below D, and the synchro panel 10 pixels below the time panel.
			ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
			ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
			ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);

			// Time panel location
			TimePan.Location = new Point(4, ChannelPanelD.Bottom + 8);

			// Synchro panel location
			SynchroPan.Location = new Point(4, TimePan.Bottom + 10);

		}

		/// <summary>
		/// The six private raise helpers each invoke their event only when it has subscribers, with
		/// this control as the sender.
		/// </summary>
		private void OnActiveChanged(ActiveChangedEventArgs e) {

			if(ActiveChanged != null) {
				ActiveChanged(this, e);
			}

		}
		private void OnCouplingChanged(CouplingChangedEventArgs e) {

			if(CouplingChanged != null) {
				CouplingChanged(this, e);
			}

		}
		private void OnInvertChanged(InvertChangedEventArgs e) {

			if(InvertChanged != null) {
				InvertChanged(this, e);
			}

		}
		private void OnSignalChanged(SignalChangedEventArgs e) {

			if(SignalChanged != null) {
				SignalChanged(this, e);
			}

		}
		private void OnTimeChanged(TimeChangedEventArgs e) {

			if(TimeChanged != null) {
				TimeChanged(this, e);
			}

		}
		private void OnSynchroChanged(SynchroChangedEventArgs e) {

			if(SynchroChanged != null) {
				SynchroChanged(this, e);
			}

		}

		/// <summary>
		/// This handler is reached when a channel's title is clicked. The channel has already
		/// flipped its own IsActive, so the snapshot reflects the new state, and the layout is
		/// redone because that panel's height just changed.
		/// </summary>
		private void ChannelPanel_ActiveChanged(object sender, ChannelPanel.ActiveChangedEventArgs e) {

			OnActiveChanged(
				new ActiveChangedEventArgs(
					ChannelPanelA.IsActive, 
					ChannelPanelB.IsActive, 
					ChannelPanelC.IsActive, 
					ChannelPanelD.IsActive
				)
			);

			// Refresh channel panel locations
			OnResize(new EventArgs());

		}
		/// <summary>
		/// This relays an AC/DC toggle as the DC flags of all four channels, read after the clicked
		/// panel has updated its own IsDC.
		/// </summary>
		private void ChannelPanel_CouplingChanged(object sender, ChannelPanel.CouplingChangedEventArgs e) {

			OnCouplingChanged(
				new CouplingChangedEventArgs(
					ChannelPanelA.IsDC, 
					ChannelPanelB.IsDC,
					ChannelPanelC.IsDC,
					ChannelPanelD.IsDC
				)
			);

		}
		/// <summary>
		/// This relays an invert toggle as the IsInverted flags of all four channels, read after
		/// the clicked panel has updated its own flag.
		/// </summary>
		private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e) {

			OnInvertChanged(
				new InvertChangedEventArgs(
					ChannelPanelA.IsInverted, 
					ChannelPanelB.IsInverted,
					ChannelPanelC.IsInverted,
					ChannelPanelD.IsInverted
				)
			);

		}
		/// <summary>
		/// This relays a range or signal-type change as all four range indices followed by all four
		/// signal modes. The order of the constructor arguments is ranges A..D, then modes A..D.
		/// </summary>
		private void ChannelPanel_SignalChanged(object sender, ChannelPanel.SignalChangedEventArgs e) {

			OnSignalChanged(
				new SignalChangedEventArgs(
					ChannelPanelA.RangeIndex, 
					ChannelPanelB.RangeIndex,
					ChannelPanelC.RangeIndex,
					ChannelPanelD.RangeIndex,
					ChannelPanelA.SignalMode, 
					ChannelPanelB.SignalMode,
					ChannelPanelC.SignalMode,
					ChannelPanelD.SignalMode
				)
			);

		}
		/// <summary>
		/// The index is cached before relaying it, so a later parent change replays the most recent
		/// time base.
		/// </summary>
		private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e) {

			TimeIndex = e.TimeIndex;
			OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));

		}
		/// <summary>
		/// Every synchro field is cached before relaying, for the same replay reason. The outgoing
		/// args are a fresh copy of the incoming ones.
		/// </summary>
		private void SynchroPan_SynchroChanged(object sender, SynchroPanel.SynchroChangedEventArgs e) {

			SynchroMode = e.Mode;
			SynchroChannel = e.Channel;
			IsFrontA = e.IsFrontA;
			IsFrontB = e.IsFrontB;
			IsFrontC = e.IsFrontC;
			IsFrontD = e.IsFrontD;
			Holdoff = e.Holdoff;
			Wait = e.Wait;
			OnSynchroChanged(new SynchroChangedEventArgs(e.Mode, e.Channel, e.IsFrontA, e.IsFrontB, e.IsFrontC, e.IsFrontD, e.Holdoff, e.Wait));

		}
		/// <summary>
		/// On attach, this enables key commands and raises all six events once in a fixed order
		/// (active, coupling, invert, signal, time, synchro). A listener that subscribed earlier
		/// thereby receives the complete current state.
		/// </summary>
		private void PanelControlSparkscope_ParentChanged(object sender, EventArgs e) {

			// Enable/disable event handlers
			if(Parent != null) {

				IsEventHandlersEnabled = true;

				OnActiveChanged(
					new ActiveChangedEventArgs(
						ChannelPanelA.IsActive, 
						ChannelPanelB.IsActive, 
						ChannelPanelC.IsActive, 
						ChannelPanelD.IsActive
					)
				);
				OnCouplingChanged(
					new CouplingChangedEventArgs(
						ChannelPanelA.IsDC, 
						ChannelPanelB.IsDC,
						ChannelPanelC.IsDC,
						ChannelPanelD.IsDC
					)
				);
				OnInvertChanged(
					new InvertChangedEventArgs(
						ChannelPanelA.IsInverted, 
						ChannelPanelB.IsInverted,
						ChannelPanelC.IsInverted,
						ChannelPanelD.IsInverted
					)
				);
				OnSignalChanged(
					new SignalChangedEventArgs(
						ChannelPanelA.RangeIndex, 
						ChannelPanelB.RangeIndex,
						ChannelPanelC.RangeIndex,
						ChannelPanelD.RangeIndex,
						ChannelPanelA.SignalMode, 
						ChannelPanelB.SignalMode,
						ChannelPanelC.SignalMode,
						ChannelPanelD.SignalMode
					)
				);
				// Time and synchro come from the cached fields rather than the child panels,
				// because those panels expose no getters.
				OnTimeChanged(new TimeChangedEventArgs(TimeIndex));
				OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode, SynchroChannel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));

			} else {

				// After a detach, key commands are ignored until the control is attached again.
				IsEventHandlersEnabled = false;

			}

		}
		/// <summary>
		/// This maps main-form keys to panel actions. Plain A–D toggle a channel, Ctrl+A–D move
		/// keyboard focus, Up/Down step the focused channel's range, and Left/Right step the time
		/// base. Each check is independent, but KeyData includes modifiers, so a single key event
		/// matches at most one of them.
		/// </summary>
		private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e) {

			if(!IsEventHandlersEnabled) {
				return;
			}

			// Keys.A only equals a press of A with no modifiers, so Ctrl+A falls through to the
			// focus checks below instead. Toggling IsActive directly does not make the channel
			// raise its own ActiveChanged, which is why the snapshot is raised here.
			if(e.KeyData.Equals(Keys.A)) {
				ChannelPanelA.IsActive = !ChannelPanelA.IsActive;
				OnActiveChanged(
					new ActiveChangedEventArgs(
						ChannelPanelA.IsActive, 
						ChannelPanelB.IsActive, 
						ChannelPanelC.IsActive, 
						ChannelPanelD.IsActive
					)
				);
				// The layout is redone because the toggled panel's height changed between 94 and
				// 35.
				OnResize(new EventArgs());
			}
			if(e.KeyData.Equals(Keys.B)) {
				ChannelPanelB.IsActive = !ChannelPanelB.IsActive;
				OnActiveChanged(
					new ActiveChangedEventArgs(
						ChannelPanelA.IsActive, 
						ChannelPanelB.IsActive, 
						ChannelPanelC.IsActive, 
						ChannelPanelD.IsActive
					)
				);
				OnResize(new EventArgs());
			}
			if(e.KeyData.Equals(Keys.C)) {
				ChannelPanelC.IsActive = !ChannelPanelC.IsActive;
				OnActiveChanged(
					new ActiveChangedEventArgs(
						ChannelPanelA.IsActive, 
						ChannelPanelB.IsActive, 
						ChannelPanelC.IsActive, 
						ChannelPanelD.IsActive
					)
				);
				OnResize(new EventArgs());
			}
			if(e.KeyData.Equals(Keys.D)) {
				ChannelPanelD.IsActive = !ChannelPanelD.IsActive;
				OnActiveChanged(
					new ActiveChangedEventArgs(
						ChannelPanelA.IsActive, 
						ChannelPanelB.IsActive, 
						ChannelPanelC.IsActive, 
						ChannelPanelD.IsActive
					)
				);
				OnResize(new EventArgs());
			}

			// Focus moves only to an active channel. Ctrl+letter on a collapsed channel leaves the
			// current focus unchanged.
			if(e.KeyData.Equals(Keys.A | Keys.Control) && ChannelPanelA.IsActive) {
				ChannelPanelA.IsKeyFocused = true;
				ChannelPanelB.IsKeyFocused = false;
				ChannelPanelC.IsKeyFocused = false;
				ChannelPanelD.IsKeyFocused = false;
			}
			if(e.KeyData.Equals(Keys.B | Keys.Control) && ChannelPanelB.IsActive) {
				ChannelPanelA.IsKeyFocused = false;
				ChannelPanelB.IsKeyFocused = true;
				ChannelPanelC.IsKeyFocused = false;
				ChannelPanelD.IsKeyFocused = false;
			}
			if(e.KeyData.Equals(Keys.C | Keys.Control) && ChannelPanelC.IsActive) {
				ChannelPanelA.IsKeyFocused = false;
				ChannelPanelB.IsKeyFocused = false;
				ChannelPanelC.IsKeyFocused = true;
				ChannelPanelD.IsKeyFocused = false;
			}
			if(e.KeyData.Equals(Keys.D | Keys.Control) && ChannelPanelD.IsActive) {
				ChannelPanelA.IsKeyFocused = false;
				ChannelPanelB.IsKeyFocused = false;
				ChannelPanelC.IsKeyFocused = false;
				ChannelPanelD.IsKeyFocused = true;
			}

			// When more than one panel has IsKeyFocused set, the first one in A..D order wins. The
			// simulated click goes through ButtonUpDown_Click, so clamping and the SignalChanged
			// relay happen just as for a mouse click.
			if(e.KeyData.Equals(Keys.Up)) {
				if(ChannelPanelA.IsKeyFocused) {
					ChannelPanelA.ButtonUpPerformClick();
				} else if(ChannelPanelB.IsKeyFocused) {
					ChannelPanelB.ButtonUpPerformClick();
				} else if(ChannelPanelC.IsKeyFocused) {
					ChannelPanelC.ButtonUpPerformClick();
				} else if(ChannelPanelD.IsKeyFocused) {
					ChannelPanelD.ButtonUpPerformClick();
				}
			}
			if(e.KeyData.Equals(Keys.Down)) {
				if(ChannelPanelA.IsKeyFocused) {
					ChannelPanelA.ButtonDownPerformClick();
				} else if(ChannelPanelB.IsKeyFocused) {
					ChannelPanelB.ButtonDownPerformClick();
				} else if(ChannelPanelC.IsKeyFocused) {
					ChannelPanelC.ButtonDownPerformClick();
				} else if(ChannelPanelD.IsKeyFocused) {
					ChannelPanelD.ButtonDownPerformClick();
				}
			}
			// These step the time base through TimePanel's own click handler, so clamping and the
			// TimeChanged relay behave as for the mouse.
			if(e.KeyData.Equals(Keys.Left)) {
				TimePan.ButtonLeftPerformClick();
			}
			if(e.KeyData.Equals(Keys.Right)) {
				TimePan.ButtonRightPerformClick();
			}

		}
		/// <summary>
		/// The channel and synchro panels read their colours from AppMainForm each time they paint,
		/// so a repaint is enough to apply changed preferences.
		/// </summary>
		private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e) {

			ChannelPanelA.Refresh();
			ChannelPanelB.Refresh();
			ChannelPanelC.Refresh();
			ChannelPanelD.Refresh();
			SynchroPan.Refresh();

		}

		/// <summary>
		/// One channel's controls are a range stepper with a value label, AC/DC and invert buttons,
		/// and a signal-type combo. The channel is drawn as a coloured title letter with a rounded
		/// border. Clicking the letter collapses or expands the panel, and each user action raises
		/// a single-channel event.
		/// </summary>
		private class ChannelPanel : Panel {

			private bool isActive;
			private bool isKeyFocused;
			private bool isDC;
			private bool isInverted;
			private int ChannelIndex;
			private int rangeIndex;
			/// <summary>
			/// BoundPath points at whichever of the two prebuilt paths matches the current
			/// activity. OnPaint draws whatever BoundPath refers to.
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
			/// There is one row of range labels per signal type, indexed by (int)SignalMode, and
			/// within a row by RangeIndex. The rows have 8, 8, 8, 5, 4, 4 and 5 entries, so the
			/// largest valid RangeIndex depends on the current mode.
			/// </summary>
			private string[][] LabelValueStrings;
     
			private SignalMode signalMode;

			public ChannelPanel(int index) {

				// These property setters run before the controls and paths below exist. That is
				// why the IsActive and SignalMode setters check for null, and why BoundPath is
				// assigned again once the active path is built.
				IsActive = true;
				IsKeyFocused = false;
				IsDC = false;
				IsInverted = false;
				RangeIndex = 0;
				SignalMode = SignalMode.Voltage1;

				BoundActivePath = new GraphicsPath();
				BoundInactivePath = new GraphicsPath();
				ButtonDown = new Button();
				ButtonUp = new Button();
				ButtonACDC = new Button();
				ButtonInvert = new Button();
				LabelValue = new Label();
				CbSignal = new ComboBox();
				// The inverted and non-inverted images are loaded from embedded resources once and
				// swapped onto ButtonInvert as the flag toggles.
				BmpNoninv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Noninv.png"));
				BmpInv = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.Inv.png"));
				ToolTip toolTip = new ToolTip();

				// The column order runs from widest to narrowest range. For example, in row 0
				// index 0 is "±20 V" and index 7 is "±0.1 V", so stepping "down" increases the
				// index.
				LabelValueStrings = new string[7][];
				LabelValueStrings[0] = new string[]{"±20 V", "±10 V", "±5 V", "±2 V", "±1 V", "±0.5 V", 
				"±0.2 V", "±0.1 V"};
				LabelValueStrings[1] = new string[]{"±200 V", "±100 V", "±50 V", "±20 V", "±10 V", 
				"±5 V", "±2 V", "±1 V"};
				LabelValueStrings[2] = new string[]{"±400 V", "±200 V", "±100 V", "±40 V", "±20 V", 
				"±10 V", "±4 V", "±2 V"};
				LabelValueStrings[3] = new string[]{"±20 A", "±10 A", "±5 A", "±2 A", "±1 A"};
				LabelValueStrings[4] = new string[]{"±100 A", "±50 A", "±20 A", "±10 A"};
				LabelValueStrings[5] = new string[]{"±1 kA", "±500 A", "±200 A", "±100 A"};
				LabelValueStrings[6] = new string[]{"±100 kV", "±50 kV", "±20 kV", "±10 kV", 
				"±5 kV"};

				// Channel name
				ChannelIndex = index;
				// The title letter is only drawn. Colour selection in OnPaint uses the same index
				// separately.
				switch(ChannelIndex) {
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

				// Border of a panel, active
				BoundActivePath.AddLine(10, 32, 10, 85);
				// The active outline goes down the left side from y=32 and has rounded corners
				// with a 10-pixel box. It runs along the bottom, up the right side, and back along
				// the top only to x=30. This leaves the top-left corner open for the title letter.
				BoundActivePath.AddArc(new Rectangle(10, 80, 10, 10), 180, -90);
				BoundActivePath.AddLine(15, 90, 293, 90);
				BoundActivePath.AddArc(new Rectangle(288, 80, 10, 10), 90, -90);
				BoundActivePath.AddLine(298, 85, 298, 21);
				BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
				BoundActivePath.AddLine(293, 16, 30, 16);
            // This assignment is needed because the IsActive setter ran earlier, while
            // BoundActivePath was still null.
            BoundPath = BoundActivePath;

				// Border of a panel, inactive
            BoundInactivePath.AddLine(30, 16, 298, 16);

				// ButtonDown
				ButtonDown.Name = "ButtonDown";
				// The Name strings set on the two range buttons are what ButtonUpDown_Click
				// switches on to choose between increment and decrement.
				ButtonDown.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.DownArrow.png"));
				ButtonDown.Size = new Size(56, 25);
				ButtonDown.Location = new Point(48, 28);
				ButtonDown.Click += ButtonUpDown_Click;

				// ButtonUp
				ButtonUp.Name = "ButtonUp";
				ButtonUp.Image = new Bitmap(new Bitmap(typeof(ChannelPanel), "Pictures.UpArrow.png"));
				// At RangeIndex 0 there is nothing above the first range, so Up starts disabled.
				ButtonUp.Enabled = false;
				ButtonUp.Size = new Size(56, 25);
				ButtonUp.Location = new Point(187, 28);
				ButtonUp.Click += ButtonUpDown_Click;

				// LabelValue
				LabelValue.Text = LabelValueStrings[0][0];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(71, 23);
				LabelValue.Location = new Point(110, 29);

				// ButtonAC/DC
				ButtonACDC.Text = "AC";
				ButtonACDC.Size = new Size(36, 25);
				ButtonACDC.Location = new Point(254, 28);
				ButtonACDC.Font = new Font("MS Sans Serif", 9f, FontStyle.Bold);
				ButtonACDC.Click += ButtonACDC_Click;
				// The tooltip text is set on mouse enter and cleared on mouse leave, sharing one
				// ToolTip among this panel's buttons.
				ButtonACDC.MouseEnter += delegate {
					toolTip.SetToolTip(ButtonACDC, AppStrings.ChannelPanelButtonACDCTtText);
				};
				ButtonACDC.MouseLeave += delegate {
					toolTip.SetToolTip(ButtonACDC, null);
				};

				// ButtonInvert
				ButtonInvert.Image = BmpNoninv;
				ButtonInvert.Size = new Size(36, 25);
				ButtonInvert.Location = new Point(254, 58);
				ButtonInvert.Click += ButtonInvert_Click;
				ButtonInvert.MouseEnter += delegate {
					toolTip.SetToolTip(ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText);
				};
				ButtonInvert.MouseLeave += delegate {
					toolTip.SetToolTip(ButtonInvert, null);
				};

				// CbSignal
				CbSignal.Items.AddRange(AppStrings.ChannelPanelSparkscopeCbSignalItemsText);
				CbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
				// The index is set before SelectedIndexChanged is attached, so this initial
				// selection raises no SignalChanged.
				CbSignal.SelectedIndex = 0;
				CbSignal.Size = new Size(220, 23);
				CbSignal.Location = new Point(22, 58);
				CbSignal.SelectedIndexChanged += CbSignal_SelectedIndexChanged;

				// This panel
				Size = new Size(302, 94);
				// The title is drawn at (0,0) normally and nudged to (1,1) while the mouse is over
				// it, which gives a pressed look.
				TitleLocation = new PointF(0, 0);
				DoubleBuffered = true;

				// Controls
				Controls.Add(ButtonDown);
				Controls.Add(LabelValue);
				Controls.Add(ButtonUp);
				Controls.Add(ButtonACDC);
				Controls.Add(CbSignal);
				Controls.Add(ButtonInvert);

			}

			public event ActiveChangedEventHandler ActiveChanged;
			public event CouplingChangedEventHandler CouplingChanged;
			public event InvertChangedEventHandler InvertChanged;
			public event SignalChangedEventHandler SignalChanged;

			/// <summary>
			/// Setting IsActive resizes the panel, swaps the border path, shows or hides every
			/// child control and repaints. It does not raise ActiveChanged; only a click on the
			/// title does that.
			/// </summary>
			public bool IsActive {
				
				get {
					return isActive;
				}
				
				set {

					isActive = value;
					// An active panel is 94 high and a collapsed one is 35 high. The parent's
					// OnResize stacks panels using these heights.
					if(value) {
						Height = 94;
						BoundPath = BoundActivePath;
					} else {
						Height = 35;
						BoundPath = BoundInactivePath;
					}

					// Visibility of controls
					if(ButtonDown != null) ButtonDown.Visible = value;
					if(ButtonUp != null) ButtonUp.Visible = value;
					if(LabelValue != null) LabelValue.Visible = value;
					if(ButtonACDC != null) ButtonACDC.Visible = value;
					if(ButtonInvert != null) ButtonInvert.Visible = value;
					if(CbSignal != null) CbSignal.Visible = value;

					Refresh();

				}

			}

			public bool IsKeyFocused {

				get {
					return isKeyFocused;
				}

				set {
					isKeyFocused = value;
				}

			}
			/// <summary>
			/// The setter only stores the flag. ButtonACDC's caption is updated by its click
			/// handler and by Reset, not here.
			/// </summary>
			public bool IsDC {
				
				get {
					return isDC;
				}
				
				set {
					isDC = value;
				}
				
			}
			public bool IsInverted {
				
				get {
					return isInverted;
				}
				
				set {
					isInverted = value;
				}
				
			}

			/// <summary>
			/// No clamping is done here. The range limits are enforced in ButtonUpDown_Click
			/// against the current mode's row length.
			/// </summary>
			public int RangeIndex {

				get {
					return rangeIndex;
				}

				set {
					rangeIndex = value;
				}

			}

			/// <summary>
			/// This keeps the combo in step with the mode, relying on SignalMode values matching
			/// the combo's item order 0..6. When the combo is present and the index actually
			/// changes, CbSignal_SelectedIndexChanged runs and raises SignalChanged.
			/// </summary>
			public SignalMode SignalMode {

				get {
					return signalMode;
				}

				set {
					signalMode = value;
					if(CbSignal != null) {
						CbSignal.SelectedIndex = (int)value;
					}
				}

			}

			/// <summary>
			/// Reset restores the constructor defaults and the matching button states. Because it
			/// sets the combo index, it can run CbSignal_SelectedIndexChanged and so raise
			/// SignalChanged.
			/// </summary>
			public void Reset() {

				IsActive = true;
				IsKeyFocused = false;
				IsDC = false;
				IsInverted = false;
				RangeIndex = 0;
				SignalMode = SignalMode.Voltage1;

				ButtonACDC.Text = "AC";
				ButtonInvert.Image = BmpNoninv;
				ButtonDown.Enabled = true;
				ButtonUp.Enabled = false;
				LabelValue.Text = LabelValueStrings[0][0];
				CbSignal.SelectedIndex = 0;
				TitleLocation = new PointF(0, 0);

			}
			/// <summary>
			/// These let the parent drive the range buttons from key commands. Going through
			/// PerformClick means a disabled or hidden button, at an end of the range or on a
			/// collapsed channel, does not step.
			/// </summary>
			public void ButtonUpPerformClick() {

				ButtonUp.PerformClick();

			}
			public void ButtonDownPerformClick() {

				ButtonDown.PerformClick();

			}

			/// <summary>
			/// The colour is chosen per paint from AppMainForm, so preference changes show up after
			/// a Refresh. The title and border share that colour, and the border uses a 3-pixel pen
			/// along BoundPath.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e) {

				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.HighQuality;

				Color color;
				switch(ChannelIndex) {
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

				// Title
				g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(color), TitleLocation);

				// Border
				Pen pen = new Pen(color, 3);
				g.DrawPath(pen, BoundPath);

			}
			/// <summary>
			/// The hit area for the title is x 2..26 and y 6..30. Only the title's 26×26 region is
			/// invalidated, so the hover nudge repaints without redrawing the whole panel.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs e) {

				if(e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30) {
					TitleLocation = new PointF(1, 1);
				} else {
					TitleLocation = new PointF(0, 0);
				}

				Rectangle ir = new Rectangle(2, 6, 26, 26);
				this.Invalidate(ir);

			}
			/// <summary>
			/// A click inside the same title area that OnMouseMove uses toggles activity. It then
			/// raises ActiveChanged so the parent can lay out again and relay the new state.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e) {

				if(e.X >= 2 && e.X <= 26 && e.Y >= 6 && e.Y <= 30) {
					IsActive = !IsActive;
					OnActiveChanged(new ActiveChangedEventArgs(IsActive));
				}

			}

			private void OnActiveChanged(ActiveChangedEventArgs e) {

				if(ActiveChanged != null) {
					ActiveChanged(this, e);
				}

			}
			private void OnCouplingChanged(CouplingChangedEventArgs e) {

				if(CouplingChanged != null) {
					CouplingChanged(this, e);
				}

			}
			private void OnInvertChanged(InvertChangedEventArgs e) {

				if(InvertChanged != null) {
					InvertChanged(this, e);
				}

			}
			private void OnSignalChanged(SignalChangedEventArgs e) {

				if(SignalChanged != null) {
					SignalChanged(this, e);
				}

			}

			/// <summary>
			/// Each click flips IsDC, relabels the button "DC" or "AC" to match, and reports the
			/// new value.
			/// </summary>
			private void ButtonACDC_Click(object sender, EventArgs e) {

				Button button = sender as Button;
				if(button != null) {
					IsDC = !IsDC;
					button.Text = IsDC ? "DC" : "AC";
					OnCouplingChanged(new CouplingChangedEventArgs(IsDC));
				}

			}
			/// <summary>
			/// Each click flips IsInverted, swaps in the matching preloaded image, and reports the
			/// new value.
			/// </summary>
			private void ButtonInvert_Click(object sender, EventArgs e) {

				Button button = sender as Button;
				if(button != null) {
					IsInverted = !IsInverted;
					button.Image = IsInverted ? BmpInv : BmpNoninv;
					OnInvertChanged(new InvertChangedEventArgs(IsInverted));
				}

			}
			/// <summary>
			/// Down increments RangeIndex and Up decrements it. The result is clamped to the
			/// current mode's row, the button enabled states and label are refreshed, and
			/// SignalChanged is always raised, even if clamping left the index unchanged.
			/// </summary>
			private void ButtonUpDown_Click(object sender, EventArgs e) {

				Button button = sender as Button;
				if(button != null) {

					switch(button.Name) {
					case "ButtonDown":
						RangeIndex++;
						break;
					case "ButtonUp":
						RangeIndex--;
						break;
					}

					// For example, in Current60 mode (row 4, four entries) at index 3, a Down
					// press gives 4. That is clamped back to 3, and then ButtonDown is disabled
					// because 3 equals Length - 1.
					if(RangeIndex > LabelValueStrings[(int)SignalMode].Length - 1) {
						RangeIndex = LabelValueStrings[(int)SignalMode].Length - 1;
					}
					if(RangeIndex < 0) {
						RangeIndex = 0;
					}

					// Each button is disabled exactly at its own end of the row. Up is disabled at
					// index 0 and Down at the last index.
					ButtonDown.Enabled = RangeIndex == LabelValueStrings[(int)SignalMode].Length - 1 ? false : true;
					ButtonUp.Enabled = RangeIndex == 0 ? false : true;
					LabelValue.Text = LabelValueStrings[(int)SignalMode][RangeIndex];

					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));

				}

			}
			/// <summary>
			/// Changing the signal type always restarts at the widest range (index 0). It
			/// re-enables Down, disables Up, and reports the new mode together with index 0.
			/// </summary>
			private void CbSignal_SelectedIndexChanged(object sender, EventArgs e) {

				ComboBox comboBox = sender as ComboBox;
				if(comboBox != null) {

					RangeIndex = 0;
					// The label row is read from the combo's raw index before the switch maps it
					// to a SignalMode. This relies on both orders agreeing.
					LabelValue.Text = LabelValueStrings[comboBox.SelectedIndex][RangeIndex];
					ButtonDown.Enabled = true;
					ButtonUp.Enabled = false;
					switch(comboBox.SelectedIndex) {
					case 0:
						SignalMode = SignalMode.Voltage1;
						break;
					case 1:
						SignalMode = SignalMode.Voltage10;
						break;
					case 2:
						SignalMode = SignalMode.Voltage20;
						break;
					case 3:
						SignalMode = SignalMode.Current20;
						break;
					case 4:
						SignalMode = SignalMode.Current60;
						break;
					case 5:
						SignalMode = SignalMode.Current600;
						break;
					case 6:
						SignalMode = SignalMode.Voltage10000;
						break;
					default:
						SignalMode = SignalMode.Voltage1;
						break;
					}

					OnSignalChanged(new SignalChangedEventArgs(RangeIndex, SignalMode));

				}

			}

			/// <summary>
			/// These delegates and args are per-channel. Each args object carries only the one
			/// value that changed, and the parent ignores them in favour of reading all four
			/// panels.
			/// </summary>
			public delegate void ActiveChangedEventHandler(object sender, ActiveChangedEventArgs e);
			public delegate void CouplingChangedEventHandler(object sender, CouplingChangedEventArgs e);
			public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
			public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

			public class ActiveChangedEventArgs : EventArgs {
				public readonly bool IsActive;
				public ActiveChangedEventArgs(bool isActive) {
					IsActive = isActive;
				}
			}
			public class CouplingChangedEventArgs : EventArgs {
				public readonly bool IsDC;
				public CouplingChangedEventArgs(bool isDC) {
					IsDC = isDC;
				}
			}
			public class InvertChangedEventArgs : EventArgs {
				public readonly bool IsInverted;
				public InvertChangedEventArgs(bool isInverted) {
					IsInverted = isInverted;
				}
			}
			public class SignalChangedEventArgs : EventArgs {
				public readonly int Index;
				public readonly SignalMode Mode;
				public SignalChangedEventArgs(int index, SignalMode mode) {
					Index = index;
					Mode = mode;
				}
			}

		}
		/// <summary>
		/// The time-base selector steps an index through eleven labels from "1 ms" to "2 s" with
		/// left/right buttons, and raises TimeChanged with the new index on every click.
		/// </summary>
		private class TimePanel : Panel {

			private int Index;
			private Button ButtonLeft;
			private Button ButtonRight;
			private Label LabelValue;
			private string[] LabelValueStrings;

			public TimePanel() {

				GroupBox groupbox = new GroupBox();
				ButtonLeft = new Button();
				ButtonRight = new Button();
				LabelValue = new Label();
				// Starting at index 3 shows "10 ms". The parent's cached TimeIndex uses the same
				// starting value.
				Index = 3;
				LabelValueStrings = new string[]{
					"1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms", "100 ms", "200 ms", "500 ms", "1 s", "2 s"
				};

				// Groupbox
				groupbox.Text = AppStrings.TimePanelTitleText;
				groupbox.Size = new Size(288, 60);
				groupbox.Location = new Point(10, 0);
				groupbox.Controls.Add(ButtonLeft);
				groupbox.Controls.Add(ButtonRight);
				groupbox.Controls.Add(LabelValue);

				// ButtonLeft
				ButtonLeft.Name = "ButtonLeft";
				ButtonLeft.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.LeftArrow.png"));
				ButtonLeft.Size = new Size(80, 25);
				ButtonLeft.Location = new Point(12, 26);
				ButtonLeft.Click += ButtonLeftRight_Click;

				// ButtonRight
				ButtonRight.Name = "ButtonRight";
				ButtonRight.Image = new Bitmap(new Bitmap(typeof(TimePanel), "Pictures.RightArrow.png"));
				ButtonRight.Size = new Size(80, 25);
				ButtonRight.Location = new Point(200, 26);
				ButtonRight.Click += ButtonLeftRight_Click;

				// LabelValue
				LabelValue.Text = LabelValueStrings[Index];
				LabelValue.BackColor = SystemColors.Window;
				LabelValue.BorderStyle = BorderStyle.FixedSingle;
				LabelValue.TextAlign = ContentAlignment.MiddleCenter;
				LabelValue.AutoSize = false;
				LabelValue.Size = new Size(96, 23);
				LabelValue.Location = new Point(98, 27);

				// This panel
				Size = new Size(302, groupbox.Bottom);
				// The panel's height is taken from the group box's bottom, which is 0 + 60, so the
				// parent can place the synchro panel right below it.
				Controls.Add(groupbox);

			}

			public event TimeChangedEventHandler TimeChanged;

			/// <summary>
			/// Reset returns to index 3 and enables both buttons, since 3 is at neither end of the
			/// table. It raises no TimeChanged.
			/// </summary>
			public void Reset() {
				ButtonLeft.Enabled = true;
				ButtonRight.Enabled = true;
				Index = 3;
				LabelValue.Text = LabelValueStrings[Index];
			}
			public void ButtonLeftPerformClick() {
				ButtonLeft.PerformClick();
			}
			public void ButtonRightPerformClick() {
				ButtonRight.PerformClick();
			}

			private void OnTimeChanged(TimeChangedEventArgs e) {
				if(TimeChanged != null) {
					TimeChanged(this, e);
				}
			}

			/// <summary>
			/// Left decrements the index and Right increments it. The result is clamped to 0..10,
			/// the label and button enabled states are refreshed, and TimeChanged is raised even
			/// when clamping left the index unchanged.
			/// </summary>
			private void ButtonLeftRight_Click(object sender, EventArgs e) {

				Button button = sender as Button;
				if(button != null) {

					switch(button.Name) {
					case "ButtonLeft":
						Index--;
						break;
					case "ButtonRight":
						Index++;
						break;
					}

					// For example, at index 1 a Left press gives 0, which is in range. ButtonLeft
					// is then disabled, and a further Left is a no-op for a disabled button.
					if(Index < 0) {
						Index = 0;
					}
					if(Index > LabelValueStrings.Length - 1) {
						Index = LabelValueStrings.Length - 1;
					}

					LabelValue.Text = LabelValueStrings[Index];
					ButtonLeft.Enabled = Index == 0 ? false : true;
					ButtonRight.Enabled = Index == LabelValueStrings.Length - 1 ? false : true;

					OnTimeChanged(new TimeChangedEventArgs(Index));

				}

			}

			public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);

			public class TimeChangedEventArgs : EventArgs {
				public readonly int TimeIndex;
				public TimeChangedEventArgs(int timeIndex) {
					TimeIndex = timeIndex;
				}
			}
		}
		/// <summary>
		/// The trigger settings are sync mode, sync channel, a rising/falling choice per channel,
		/// and holdoff and wait sliders. Every change raises SynchroChanged carrying the complete
		/// current settings, not just the field that changed.
		/// </summary>
		private class SynchroPanel : Panel {

			private ComboBox CbSyncMode;
			private ComboBox CbSyncChannel;
			private RadioButton RbFrontA;
			private RadioButton RbFrontB;
			private RadioButton RbFrontC;
			private RadioButton RbFrontD;
			private RadioButton RbBackA;
			private RadioButton RbBackB;
			private RadioButton RbBackC;
			private RadioButton RbBackD;
			private TransparentTrackBar TrbHoldoff;
			private TransparentTrackBar TrbWait;

			/// <summary>
			/// These mirror the controls and are the source of every SynchroChanged args. Each
			/// handler updates one field and then sends all eight.
			/// </summary>
			private SynchroMode Mode;
			private SynchroChannel Channel;
			private bool IsFrontA;
			private bool IsFrontB;
			private bool IsFrontC;
			private bool IsFrontD;
			private double Holdoff;
			private double Wait;
			
			public SynchroPanel() {

				GroupBox groupbox = new GroupBox();
				CbSyncMode = new ComboBox();
				CbSyncChannel = new ComboBox();
				// Each channel's Front/Back radio pair sits in its own small panel. WinForms
				// groups radio buttons by container, so each pair is mutually exclusive
				// independently of the other channels.
				Panel panelA = new Panel();
				Panel panelB = new Panel();
				Panel panelC = new Panel();
				Panel panelD = new Panel();
				RbFrontA = new RadioButton();
				RbFrontB = new RadioButton();
				RbFrontC = new RadioButton();
				RbFrontD = new RadioButton();
				RbBackA = new RadioButton();
				RbBackB = new RadioButton();
				RbBackC = new RadioButton();
				RbBackD = new RadioButton();
				Label labelHoldoff = new Label();
				Label labelWait = new Label();
				TrbHoldoff = new TransparentTrackBar();
				TrbWait = new TransparentTrackBar();
				ToolTip toolTip = new ToolTip();

				Mode = SynchroMode.Auto;
				Channel = SynchroChannel.A;
				IsFrontA = true;
				IsFrontB = true;
				IsFrontC = true;
				IsFrontD = true;
				Holdoff = 0;
				Wait = 0;

				// Groupbox
				groupbox.Text = AppStrings.SynchroPanelTitleText;
				groupbox.Size = new Size(288, 158);
				groupbox.Location = new Point(10, 0);
				groupbox.Controls.Add(CbSyncMode);
				groupbox.Controls.Add(CbSyncChannel);
				groupbox.Controls.Add(panelA);
				groupbox.Controls.Add(panelB);
				groupbox.Controls.Add(panelC);
				groupbox.Controls.Add(panelD);
				groupbox.Controls.Add(labelHoldoff);
				groupbox.Controls.Add(TrbHoldoff);
				groupbox.Controls.Add(labelWait);
				groupbox.Controls.Add(TrbWait);

				// CbSyncMode
				CbSyncMode.Items.AddRange(AppStrings.SynchroPanelCbSyncModeText);
				CbSyncMode.DropDownStyle = ComboBoxStyle.DropDownList;
				// The index is set before the handler is attached, so this default selection
				// raises nothing.
				CbSyncMode.SelectedIndex = 0;
				CbSyncMode.Size = new Size(94, 24);
				CbSyncMode.Location = new Point(12, 26);
				CbSyncMode.SelectedIndexChanged += CbSyncMode_SelectedIndexChanged;

				// CbSyncChannel
				CbSyncChannel.Items.AddRange(new string[]{"A", "B", "C", "D"});
				CbSyncChannel.DropDownStyle = ComboBoxStyle.DropDownList;
				CbSyncChannel.SelectedIndex = 0;
				CbSyncChannel.Size = new Size(94, 24);
				CbSyncChannel.Location = new Point(12, CbSyncMode.Bottom + 10);
				CbSyncChannel.SelectedIndexChanged += CbSyncChannel_SelectedIndexChanged;
			
				// panelA
				panelA.Size = new Size(76, 25);
				panelA.Location = new Point(120, 26);
				// This paints a small bar in the channel's colour between the Front and Back
				// buttons, at x 35..41. Its colour is read at paint time, so a Refresh picks up
				// changed preferences.
				panelA.Paint += delegate(object sender, PaintEventArgs e){
					Graphics g = e.Graphics;
					g.FillRectangle(new SolidBrush(AppMainForm.ColorA), 35, 3, 6, 19);
				};
				panelA.Controls.Add(RbFrontA);
				panelA.Controls.Add(RbBackA);

				// panelB
				panelB.Size = new Size(76, 25);
				panelB.Location = new Point(204, 26);
				panelB.Paint += delegate(object sender, PaintEventArgs e){
					Graphics g = e.Graphics;
					g.FillRectangle(new SolidBrush(AppMainForm.ColorB), 35, 3, 6, 19);
				};
				panelB.Controls.Add(RbFrontB);
				panelB.Controls.Add(RbBackB);

				// panelC
				panelC.Size = new Size(76, 25);
				panelC.Location = new Point(120, panelA.Bottom + 6);
				panelC.Paint += delegate(object sender, PaintEventArgs e){
					Graphics g = e.Graphics;
					g.FillRectangle(new SolidBrush(AppMainForm.ColorC), 35, 3, 6, 19);
				};
				panelC.Controls.Add(RbFrontC);
				panelC.Controls.Add(RbBackC);

				// panelD
				panelD.Size = new Size(76, 25);
				panelD.Location = new Point(204, panelB.Bottom + 6);
				panelD.Paint += delegate(object sender, PaintEventArgs e){
					Graphics g = e.Graphics;
					g.FillRectangle(new SolidBrush(AppMainForm.ColorD), 35, 3, 6, 19);
				};
				panelD.Controls.Add(RbFrontD);
				panelD.Controls.Add(RbBackD);

				// RbFrontA
				RbFrontA.Name = "RbFrontA";
				RbFrontA.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFrontA.Appearance = Appearance.Button;
				// Front starts checked for every channel, which matches the IsFront fields being
				// true.
				RbFrontA.Checked = true;
				RbFrontA.Size = new Size(36, 25);
				RbFrontA.Location = new Point(0, 0);
				RbFrontA.CheckedChanged += RbFrontBackA_CheckedChanged;
				RbFrontA.MouseEnter += delegate {
					toolTip.SetToolTip(RbFrontA, AppStrings.SynchroPanelFrontTtText);
				};
				RbFrontA.MouseLeave += delegate {
					toolTip.SetToolTip(RbFrontA, null);
				};

				// RbBackA
				RbBackA.Name = "RbBackA";
				RbBackA.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBackA.Appearance = Appearance.Button;
				RbBackA.Size = new Size(36, 25);
				// Back sits 4 pixels to the right of Front, at x = 36 + 4 = 40, inside the same
				// 76-wide panel.
				RbBackA.Location = new Point(RbFrontA.Right + 4, 0);
				RbBackA.CheckedChanged += RbFrontBackA_CheckedChanged;
				RbBackA.MouseEnter += delegate {
					toolTip.SetToolTip(RbBackA, AppStrings.SynchroPanelBackTtText);
				};
				RbBackA.MouseLeave += delegate {
					toolTip.SetToolTip(RbBackA, null);
				};

				// RbFrontB
				RbFrontB.Name = "RbFrontB";
				RbFrontB.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFrontB.Appearance = Appearance.Button;
				RbFrontB.Checked = true;
				RbFrontB.Size = new Size(36, 25);
				RbFrontB.Location = new Point(0, 0);
				RbFrontB.CheckedChanged += RbFrontBackB_CheckedChanged;
				RbFrontB.MouseEnter += delegate {
					toolTip.SetToolTip(RbFrontB, AppStrings.SynchroPanelFrontTtText);
				};
				RbFrontB.MouseLeave += delegate {
					toolTip.SetToolTip(RbFrontB, null);
				};

				// RbBackB
				RbBackB.Name = "RbBackB";
				RbBackB.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBackB.Appearance = Appearance.Button;
				RbBackB.Size = new Size(36, 25);
				RbBackB.Location = new Point(RbFrontB.Right + 4, 0);
				RbBackB.CheckedChanged += RbFrontBackB_CheckedChanged;
				RbBackB.MouseEnter += delegate {
					toolTip.SetToolTip(RbBackB, AppStrings.SynchroPanelBackTtText);
				};
				RbBackB.MouseLeave += delegate {
					toolTip.SetToolTip(RbBackB, null);
				};

				// RbFrontC
				RbFrontC.Name = "RbFrontC";
				RbFrontC.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFrontC.Appearance = Appearance.Button;
				RbFrontC.Checked = true;
				RbFrontC.Size = new Size(36, 25);
				RbFrontC.Location = new Point(0, 0);
				RbFrontC.CheckedChanged += RbFrontBackC_CheckedChanged;
				RbFrontC.MouseEnter += delegate {
					toolTip.SetToolTip(RbFrontC, AppStrings.SynchroPanelFrontTtText);
				};
				RbFrontC.MouseLeave += delegate {
					toolTip.SetToolTip(RbFrontC, null);
				};

				// RbBackC
				RbBackC.Name = "RbBackC";
				RbBackC.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBackC.Appearance = Appearance.Button;
				RbBackC.Size = new Size(36, 25);
				RbBackC.Location = new Point(RbFrontC.Right + 4, 0);
				RbBackC.CheckedChanged += RbFrontBackC_CheckedChanged;
				RbBackC.MouseEnter += delegate {
					toolTip.SetToolTip(RbBackC, AppStrings.SynchroPanelBackTtText);
				};
				RbBackC.MouseLeave += delegate {
					toolTip.SetToolTip(RbBackC, null);
				};

				// RbFrontD
				RbFrontD.Name = "RbFrontD";
				RbFrontD.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Front.png");
				RbFrontD.Appearance = Appearance.Button;
				RbFrontD.Checked = true;
				RbFrontD.Size = new Size(36, 25);
				RbFrontD.Location = new Point(0, 0);
				RbFrontD.CheckedChanged += RbFrontBackD_CheckedChanged;
				RbFrontD.MouseEnter += delegate {
					toolTip.SetToolTip(RbFrontD, AppStrings.SynchroPanelFrontTtText);
				};
				RbFrontD.MouseLeave += delegate {
					toolTip.SetToolTip(RbFrontD, null);
				};

				// RbBackD
				RbBackD.Name = "RbBackD";
				RbBackD.Image = new Bitmap(typeof(SynchroPanel), "Pictures.Back.png");
				RbBackD.Appearance = Appearance.Button;
				RbBackD.Size = new Size(36, 25);
				RbBackD.Location = new Point(RbFrontD.Right + 4, 0);
				RbBackD.CheckedChanged += RbFrontBackD_CheckedChanged;
				RbBackD.MouseEnter += delegate {
					toolTip.SetToolTip(RbBackD, AppStrings.SynchroPanelBackTtText);
				};
				RbBackD.MouseLeave += delegate {
					toolTip.SetToolTip(RbBackD, null);
				};

				// The label heights and the slider positions are chained off the combo boxes'
				// Bottom values, so the rows stack without fixed y values.
				labelHoldoff.Text = AppStrings.SynchroPanelHoldoffText;
				labelHoldoff.Size = new Size(110, labelHoldoff.Font.Height + 3);
				labelHoldoff.Location = new Point(16, CbSyncChannel.Bottom + 18);

				// TrbHoldoff
				TrbHoldoff.Value = 0;
				TrbHoldoff.Size = new Size(125, 29);
				TrbHoldoff.Location = new Point(160, CbSyncChannel.Bottom + 12);
				TrbHoldoff.TickCount = 5;
				TrbHoldoff.StickValue = 0;
				TrbHoldoff.ValueChanged += TrbHoldoff_ValueChanged;

				labelWait.Text = AppStrings.SynchroPanelWaitText;
				labelWait.AutoSize = true;
				labelWait.Location = new Point(16, labelHoldoff.Bottom + 14);

				// TrbWait
				TrbWait.Value = 0;
				TrbWait.Size = new Size(125, 29);
				TrbWait.Location = new Point(160, labelHoldoff.Bottom + 8);
				TrbWait.TickCount = 5;
				TrbWait.StickValue = 0;
				TrbWait.ValueChanged += TrbWait_ValueChanged;

				// This panel
				Size = new Size(302, groupbox.Bottom);
				Controls.Add(groupbox);

			}

			public event SynchroChangedEventHandler SynchroChanged;

			/// <summary>
			/// The fields are reset first. Setting the combo and radio controls afterwards can run
			/// their handlers, which then raise SynchroChanged with the already-reset values,
			/// possibly more than once.
			/// </summary>
			public void Reset() {

				Mode = SynchroMode.Auto;
				Channel = SynchroChannel.A;
				IsFrontA = true;
				IsFrontB = true;
				IsFrontC = true;
				IsFrontD = true;
				Holdoff = 0;
				Wait = 0;

				CbSyncMode.SelectedIndex = 0;
				CbSyncChannel.SelectedIndex = 0;
				RbFrontA.Checked = true;
				RbFrontB.Checked = true;
				RbFrontC.Checked = true;
				RbFrontD.Checked = true;
				TrbHoldoff.Value = 0;
				TrbWait.Value = 0;

			}

			private void OnSynchroChanged(SynchroChangedEventArgs e) {
				if(SynchroChanged != null) {
					SynchroChanged(this, e);
				}
			}

			/// <summary>
			/// Combo indices 0, 1 and 2 map to Auto, Free and Single. Any other index falls back to
			/// Auto.
			/// </summary>
			private void CbSyncMode_SelectedIndexChanged(object sender, EventArgs e) {

				ComboBox comboBox = sender as ComboBox;
				if(comboBox != null) {

					switch(comboBox.SelectedIndex) {
					case 0:
						Mode = SynchroMode.Auto;
						break;
					case 1:
						Mode = SynchroMode.Free;
						break;
					case 2:
						Mode = SynchroMode.Single;
						break;
					default:
						Mode = SynchroMode.Auto;
						break;
					}

					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));

				}

			}
			/// <summary>
			/// Combo indices 0..3 map to channels A..D, and any other index falls back to A.
			/// </summary>
			private void CbSyncChannel_SelectedIndexChanged(object sender, EventArgs e) {

				ComboBox comboBox = sender as ComboBox;
				if(comboBox != null) {

					switch(comboBox.SelectedIndex) {
					case 0:
						Channel = SynchroChannel.A;
						break;
					case 1:
						Channel = SynchroChannel.B;
						break;
					case 2:
						Channel = SynchroChannel.C;
						break;
					case 3:
						Channel = SynchroChannel.D;
						break;
					default:
						Channel = SynchroChannel.A;
						break;
					}

					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));

				}

			}
			/// <summary>
			/// One handler serves both buttons of channel A's pair and tells them apart by Name.
			/// Front sets the flag true and Back sets it false; an unknown name also sets it true.
			/// </summary>
			private void RbFrontBackA_CheckedChanged(object sender, EventArgs e) {

				RadioButton button = sender as RadioButton;
				// Switching a pair fires CheckedChanged on both buttons, once for the one being
				// unchecked and once for the one being checked. Acting only when Checked is true
				// means one SynchroChanged per switch.
				if(button != null && button.Checked == true) {

					switch(button.Name) {
					case "RbFrontA":
						IsFrontA = true;
						break;
					case "RbBackA":
						IsFrontA = false;
						break;
					default:
						IsFrontA = true;
						break;
					}

					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));

				}

			}
			private void RbFrontBackB_CheckedChanged(object sender, EventArgs e) {

				RadioButton button = sender as RadioButton;
				if(button != null && button.Checked == true) {

					switch(button.Name) {
					case "RbFrontB":
						IsFrontB = true;
						break;
					case "RbBackB":
						IsFrontB = false;
						break;
					default:
						IsFrontB = true;
						break;
					}

					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));

				}

			}
			private void RbFrontBackC_CheckedChanged(object sender, EventArgs e) {

				RadioButton button = sender as RadioButton;
				if(button != null && button.Checked == true) {

					switch(button.Name) {
					case "RbFrontC":
						IsFrontC = true;
						break;
					case "RbBackC":
						IsFrontC = false;
						break;
					default:
						IsFrontC = true;
						break;
					}

					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));

				}

			}
			private void RbFrontBackD_CheckedChanged(object sender, EventArgs e) {

				RadioButton button = sender as RadioButton;
				if(button != null && button.Checked == true) {

					switch(button.Name) {
					case "RbFrontD":
						IsFrontD = true;
						break;
					case "RbBackD":
						IsFrontD = false;
						break;
					default:
						IsFrontD = true;
						break;
					}

					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));

				}

			}
			/// <summary>
			/// The slider value is stored as a double and sent with the full synchro settings.
			/// </summary>
			private void TrbHoldoff_ValueChanged(object sender, EventArgs e) {

				TransparentTrackBar trackBar = sender as TransparentTrackBar;
				if(trackBar != null) {
					Holdoff = trackBar.Value;
					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
				}

			}
			/// <summary>
			/// This mirrors the holdoff handler for the wait slider.
			/// </summary>
			private void TrbWait_ValueChanged(object sender, EventArgs e) {

				TransparentTrackBar trackBar = sender as TransparentTrackBar;
				if(trackBar != null) {
					Wait = trackBar.Value;
					OnSynchroChanged(new SynchroChangedEventArgs(Mode, Channel, IsFrontA, IsFrontB, IsFrontC, IsFrontD, Holdoff, Wait));
				}

			}

			public delegate void SynchroChangedEventHandler(object sender, SynchroChangedEventArgs e);

			/// <summary>
			/// This is an immutable snapshot of all eight synchro settings. The parent copies it
			/// field by field into its cache and into its own outgoing args.
			/// </summary>
			public class SynchroChangedEventArgs : EventArgs {
				public readonly SynchroMode Mode;
				public readonly SynchroChannel Channel;
				public readonly bool IsFrontA;
				public readonly bool IsFrontB;
				public readonly bool IsFrontC;
				public readonly bool IsFrontD;
				public readonly double Holdoff;
				public readonly double Wait;
				public SynchroChangedEventArgs(SynchroMode mode, SynchroChannel channel, bool isFrontA, bool isFrontB, bool isFrontC, bool isFrontD, double holdoff, double wait) {
					Mode = mode;
					Channel = channel;
					IsFrontA = isFrontA;
					IsFrontB = isFrontB;
					IsFrontC = isFrontC;
					IsFrontD = isFrontD;
					Holdoff = holdoff;
					Wait = wait;
				}
			}

		}

	}

}
