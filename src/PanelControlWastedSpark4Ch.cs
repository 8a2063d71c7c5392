/*
 * Builds a WinForms control panel with four channel strips labelled A to D, a range selector, a
 * time selector and a trigger-edge selector, all stacked in one column. Each child panel raises
 * its own event, and this panel turns that event into one of its four public events. Channel
 * inversion is always reported for all four channels at once, and the single range index and edge
 * are copied to all four channels. Attaching the panel to a parent publishes the current state
 * through all four events and enables arrow-key control. Detaching disables arrow-key control.
 * Arrow keys from the static EventManager press the range and time buttons as if clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX {

  public class PanelControlWastedSpark4Ch : Panel {

    /// <summary>
    /// Gates EventManager_MainFormKeyCommand. It is true only while the panel has a parent, because
    /// the static EventManager subscription stays attached for the panel's whole life.
    /// </summary>
    private bool IsEventHandlersEnabled;

    /// <summary>
    /// These copies of child state start at the same values the children use (RangePanel 2,
    /// TimePanel 3, front edge). ParentChanged can then rebroadcast them without querying the
    /// children.
    /// </summary>
    private bool IsFront;
    private int RangeIndex;
    private int TimeIndex;

    private Label TitleLabel;
    private ChannelPanel ChannelPanelA;
    private ChannelPanel ChannelPanelB;
    private ChannelPanel ChannelPanelC;
    private ChannelPanel ChannelPanelD;
    private Bitmap BmpNoninv;
    private Bitmap BmpInv;
    private RangePanel RangePan;
    private TimePanel TimePan;
    private SynchroPanel SynchroPan;

    /// <summary>
    /// Each event carries values for all four channels, even though this panel has only one range,
    /// time and edge control.
    /// </summary>
    public event InvertChangedEventHandler      InvertChanged;
    public event SignalChangedEventHandler      SignalChanged;
    public event TimeChangedEventHandler        TimeChanged;
    public event SynchroChangedEventHandler     SynchroChanged;

    /// <summary>
    /// Layout order matters here. Each child's Location uses the Bottom of the control placed just
    /// before it, and that only works because every child fixes its Size in its own constructor.
    /// Worked through: the title ends at y=24, so A starts at y=30 and each 64-pixel channel
    /// follows. D ends at 286, RangePan sits at 294 and ends at 354, TimePan sits at 364, and
    /// SynchroPan sits at 434.
    /// </summary>
    public PanelControlWastedSpark4Ch() {
      IsEventHandlersEnabled = false;
      IsFront = true;
      RangeIndex = 2;
      TimeIndex = 3;
      this.TitleLabel = new Label();
      this.ChannelPanelA = new ChannelPanel(0);
      this.ChannelPanelB = new ChannelPanel(1);
      this.ChannelPanelC = new ChannelPanel(2);
      this.ChannelPanelD = new ChannelPanel(3);
      this.RangePan = new RangePanel();
      this.TimePan = new TimePanel();
      this.SynchroPan = new SynchroPanel();
      ToolTip tt = new ToolTip();
      // Loads the image from the assembly's manifest resources, located relative to this type's
      // namespace, then copies it at 22x10 pixels.
      this.BmpNoninv = new Bitmap(new Bitmap(typeof(PanelControlWastedSpark4Ch), "Pictures.Noninv.png"), new Size(22, 10));
      this.BmpInv = new Bitmap(new Bitmap(typeof(PanelControlWastedSpark4Ch), "Pictures.Inv.png"), new Size(22, 10));
      //
      // TitleLabel
      //
      this.TitleLabel.Text = AppStrings.PanelControlWastedSparkTitleText;
      this.TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
      this.TitleLabel.Font = new Font("MS Sans Serif", 9f, FontStyle.Bold);
      this.TitleLabel.Size = new Size(250, 22);
      this.TitleLabel.Location = new Point(36, 2);
      //
      // ChannelPanelA
      //
      this.ChannelPanelA.Location = new Point(4, TitleLabel.Bottom + 6);
      //
      // ChannelPanelB
      //
      this.ChannelPanelB.Location = new Point(4, ChannelPanelA.Bottom);
      //
      // ChannelPanelC
      //
      this.ChannelPanelC.Location = new Point(4, ChannelPanelB.Bottom);
      //
      // ChannelPanelD
      //
      this.ChannelPanelD.Location = new Point(4, ChannelPanelC.Bottom);
      this.ChannelPanelA.InvertChanged += new ChannelPanel.InvertChangedEventHandler(this.ChannelPanel_InvertChanged);
      this.ChannelPanelB.InvertChanged += new ChannelPanel.InvertChangedEventHandler(this.ChannelPanel_InvertChanged);
      this.ChannelPanelC.InvertChanged += new ChannelPanel.InvertChangedEventHandler(this.ChannelPanel_InvertChanged);
      this.ChannelPanelD.InvertChanged += new ChannelPanel.InvertChangedEventHandler(this.ChannelPanel_InvertChanged);
      //
      // RangePan
      //
      this.RangePan.Location = new Point(4, ChannelPanelD.Bottom + 8);
      this.RangePan.RangeChanged += new RangePanel.RangeChangedEventHandler(this.RangePan_RangeChanged);
      //
      // TimePan
      //
      this.TimePan.Location = new Point(4, RangePan.Bottom + 10);
      this.TimePan.TimeChanged += new TimePanel.TimeChangedEventHandler(this.TimePan_TimeChanged);
      //
      // SynchroPan
      //
      this.SynchroPan.Location = new Point(4, TimePan.Bottom + 10);
      this.SynchroPan.EdgeChanged += new SynchroPanel.EdgeChangedEventHandler(this.SynchroPan_EdgeChanged);
      //
      // this
      //
      this.Dock = DockStyle.Fill;
      this.BorderStyle = BorderStyle.FixedSingle;
      this.DoubleBuffered = true;
      this.ParentChanged += new EventHandler(this.PanelControlWastedSpark_ParentChanged);
      // EventManager's events are static, so this subscription keeps the panel reachable.
      EventManager.MainFormKeyCommand += new KeyEventHandler(this.EventManager_MainFormKeyCommand);
      EventManager.MainFormPreferencesChanged += new EventHandler(this.EventManager_MainFormPreferencesChanged);
      this.Controls.Add(this.TitleLabel);
      this.Controls.Add(this.ChannelPanelA);
      this.Controls.Add(this.ChannelPanelB);
      this.Controls.Add(this.ChannelPanelC);
      this.Controls.Add(this.ChannelPanelD);
      this.Controls.Add(this.RangePan);
      this.Controls.Add(this.TimePan);
      this.Controls.Add(this.SynchroPan);
    }

    /// <summary>
    /// Draws a 3-pixel separator at y=24, right under the title label. The gradient fades from
    /// ControlDarkDark at x=4 to Control at the right edge.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      Graphics g = e.Graphics;
      g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      System.Drawing.Drawing2D.LinearGradientBrush gb = new System.Drawing.Drawing2D.LinearGradientBrush(
                        new Point(4, 0), new Point(this.ClientSize.Width - 4, 0), SystemColors.ControlDarkDark, SystemColors.Control);
      g.FillRectangle(gb, 4, 24, this.ClientSize.Width - 9, 3);
    }

    /// <summary>
    /// The null check lets the panel raise events safely when nothing has subscribed. The same
    /// pattern is used by the other On methods.
    /// </summary>
    private void OnInvertChanged(InvertChangedEventArgs e) {
      if (InvertChanged != null) InvertChanged(this, e);
    }

    private void OnSignalChanged(SignalChangedEventArgs e) {
      if (SignalChanged != null) SignalChanged(this, e);
    }

    private void OnTimeChanged(TimeChangedEventArgs e) {
      if (TimeChanged != null) TimeChanged(this, e);
    }

    private void OnSynchroChanged(SynchroChangedEventArgs e) {
      if (SynchroChanged != null) SynchroChanged(this, e);
    }

    /// <summary>
    /// The child's own event args are ignored. All four IsInverted flags are read again so
    /// subscribers always get a full snapshot.
    /// </summary>
    private void ChannelPanel_InvertChanged(object sender, ChannelPanel.InvertChangedEventArgs e) {
      this.OnInvertChanged(new InvertChangedEventArgs(this.ChannelPanelA.IsInverted,
                                                      this.ChannelPanelB.IsInverted,
                                                      this.ChannelPanelC.IsInverted,
                                                      this.ChannelPanelD.IsInverted));
    }

    /// <summary>
    /// One range index is applied to all four channels, each with the same fixed SignalMode.
    /// </summary>
    private void RangePan_RangeChanged(object sender, RangePanel.RangeChangedEventArgs e) {
      this.RangeIndex = e.RangeIndex;
      this.OnSignalChanged(new SignalChangedEventArgs(e.RangeIndex, e.RangeIndex, e.RangeIndex, e.RangeIndex,
                                                      SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
    }

    private void TimePan_TimeChanged(object sender, TimePanel.TimeChangedEventArgs e) {
      this.TimeIndex = e.TimeIndex;
      this.OnTimeChanged(new TimeChangedEventArgs(e.TimeIndex));
    }

    /// <summary>
    /// The edge choice is copied to all four channels. Mode, channel and the two trailing numbers
    /// are fixed constants.
    /// </summary>
    private void SynchroPan_EdgeChanged(object sender, SynchroPanel.EdgeChangedEventArgs e) {
      this.IsFront = e.IsFront;
      this.OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A,
                                                        e.IsFront, e.IsFront, e.IsFront, e.IsFront, 0, 0));
    }

    /// <summary>
    /// When attached, this fires invert, signal, time and synchro events in that order, so
    /// subscribers that registered before the panel was parented get initial values. Subscribers
    /// added later miss this broadcast until the next change.
    /// </summary>
    private void PanelControlWastedSpark_ParentChanged(object sender, EventArgs e) {
      if (this.Parent != null) {
        this.IsEventHandlersEnabled = true;
        this.OnInvertChanged(new InvertChangedEventArgs(this.ChannelPanelA.IsInverted,
                                                        this.ChannelPanelB.IsInverted,
                                                        this.ChannelPanelC.IsInverted,
                                                        this.ChannelPanelD.IsInverted));
        this.OnSignalChanged(new SignalChangedEventArgs(this.RangeIndex, this.RangeIndex, this.RangeIndex, this.RangeIndex,
                                                        SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000, SignalMode.Voltage10000));
        this.OnTimeChanged(new TimeChangedEventArgs(this.TimeIndex));
        this.OnSynchroChanged(new SynchroChangedEventArgs(SynchroMode.Auto, SynchroChannel.A, this.IsFront, this.IsFront, this.IsFront, this.IsFront, 0, 0));
      }
      else {
        this.IsEventHandlersEnabled = false;
      }
    }

    /// <summary>
    /// KeyData is compared for exact equality, so an arrow pressed with Shift or Ctrl matches none
    /// of these branches. Up lowers the range index toward "±100 kV". Left lowers the time index
    /// toward "1 ms".
    /// </summary>
    private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e) {
      if (!this.IsEventHandlersEnabled) return;
      if (e.KeyData == Keys.Up) {
        this.RangePan.ButtonUpPerformClick();
      }
      if (e.KeyData == Keys.Down) {
        this.RangePan.ButtonDownPerformClick();
      }
      if (e.KeyData == Keys.Left) {
        this.TimePan.ButtonLeftPerformClick();
      }
      if (e.KeyData == Keys.Right) {
        this.TimePan.ButtonRightPerformClick();
      }
    }

    /// <summary>
    /// Forces each ChannelPanel to repaint, so its OnPaint reads AppMainForm.ColorA to ColorD
    /// again.
    /// </summary>
    private void EventManager_MainFormPreferencesChanged(object sender, EventArgs e) {
      this.ChannelPanelA.Refresh();
      this.ChannelPanelB.Refresh();
      this.ChannelPanelC.Refresh();
      this.ChannelPanelD.Refresh();
    }

    /// <summary>
    /// Channel strip that draws a coloured letter and outline and holds one invert toggle. Its
    /// IsInverted flag is read directly by the outer panel.
    /// </summary>
    private class ChannelPanel : Panel {

      private bool isInverted;

      private int ChannelIndex;
      private System.Drawing.Drawing2D.GraphicsPath BoundPath;
      private System.Drawing.Drawing2D.GraphicsPath BoundActivePath;
      private System.Drawing.Drawing2D.GraphicsPath BoundInactivePath;
      private string Title;
      private PointF TitleLocation;
      private Label SignalLabel;
      private Button ButtonInvert;
      private Bitmap BmpNoninv;
      private Bitmap BmpInv;

      public bool IsInverted {
        get { return this.isInverted; }
        set { this.isInverted = value; }
      }

      /// <summary>
      /// The index picks the letter A to D. Any value outside 0 to 3 falls back to "A".
      /// </summary>
      public ChannelPanel(int index) {
        {
          this.IsInverted = false;
          this.BoundActivePath = new System.Drawing.Drawing2D.GraphicsPath();
          this.BoundInactivePath = new System.Drawing.Drawing2D.GraphicsPath();
          this.ButtonInvert = new Button();
          this.SignalLabel = new Label();
          this.BmpNoninv = new Bitmap(new Bitmap(GetType(), "Pictures.Noninv.png"));
          this.BmpInv = new Bitmap(new Bitmap(GetType(), "Pictures.Inv.png"));
          ToolTip tt = new ToolTip();
          this.ChannelIndex = index;
          switch (this.ChannelIndex) {
            case 0:
              this.Title = "A";
              break;
            case 1:
              this.Title = "B";
              break;
            case 2:
              this.Title = "C";
              break;
            case 3:
              this.Title = "D";
              break;
            default:
              this.Title = "A";
              break;
          }
          // Traces the outline clockwise from the left edge: down the left side, bottom-left arc,
          // bottom edge, up the right side and arcs, then along the top back to x=30. The top-left
          // corner is left open where the letter is drawn at (0,0).
          this.BoundActivePath.AddLine(10, 32, 10, 55);
          this.BoundActivePath.AddArc(new Rectangle(10, 50, 10, 10), 180, -90);
          this.BoundActivePath.AddLine(15, 60, 293, 60);
          this.BoundActivePath.AddArc(new Rectangle(288, 50, 10, 10), 90, -90);
          this.BoundActivePath.AddLine(298, 55, 298, 21);
          this.BoundActivePath.AddArc(new Rectangle(288, 16, 10, 10), 0, -90);
          this.BoundActivePath.AddLine(293, 16, 30, 16);
          // BoundPath points at the same GraphicsPath object as BoundActivePath, not at a copy.
          this.BoundPath = this.BoundActivePath;
          this.BoundInactivePath.AddLine(30, 16, 298, 16);
          this.SignalLabel.Text = AppStrings.PanelControlIgnitionSignalLabelText;
          this.SignalLabel.TextAlign = ContentAlignment.MiddleRight;
          this.SignalLabel.AutoSize = false;
          this.SignalLabel.Size = new Size(212, 21);
          this.SignalLabel.Location = new Point(34, 30);
          this.ButtonInvert.Image = this.BmpNoninv;
          this.ButtonInvert.Size = new Size(36, 25);
          this.ButtonInvert.Location = new Point(254, 28);
          this.ButtonInvert.Click += new EventHandler(this.ButtonInvert_Click);
          // The tooltip text is set on mouse enter and cleared on mouse leave, so it only shows
          // while hovering over the button.
          this.ButtonInvert.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(this.ButtonInvert, AppStrings.ChannelPanelButtonInvertTtText); });
          this.ButtonInvert.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(this.ButtonInvert, null); });
        }
        this.Size = new Size(302, 64);
        this.TitleLocation = new PointF(0, 0);
        this.DoubleBuffered = true;
        this.Controls.Add(this.SignalLabel);
        this.Controls.Add(this.ButtonInvert);
      }

      /// <summary>
      /// Restores state and the button image but raises no InvertChanged, so the outer panel's
      /// subscribers are not told about the change.
      /// </summary>
      public void Reset() {
        this.IsInverted = false;
        this.ButtonInvert.Image = this.BmpNoninv;
        this.TitleLocation = new PointF(0, 0);
      }

      /// <summary>
      /// The colour is chosen again on every paint, which is how preference changes reach the strip
      /// after a Refresh.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e) {
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        Color c;
        switch (ChannelIndex) {
          case 0:
            c = AppMainForm.ColorA;
            break;
          case 1:
            c = AppMainForm.ColorB;
            break;
          case 2:
            c = AppMainForm.ColorC;
            break;
          case 3:
            c = AppMainForm.ColorD;
            break;
          default:
            c = AppMainForm.ColorA;
            break;
        }
        g.DrawString(Title, new Font("Arial Black", 18, FontStyle.Bold), new SolidBrush(c), this.TitleLocation);
        g.DrawPath(new Pen(c, 3), BoundPath);
      }

      public class InvertChangedEventArgs : EventArgs {
        public readonly bool IsInverted;
        public InvertChangedEventArgs(bool isInverted) {
          this.IsInverted = isInverted;
        }
      }
      public delegate void InvertChangedEventHandler(object sender, InvertChangedEventArgs e);
      public event InvertChangedEventHandler InvertChanged;

      private void OnInvertChanged(InvertChangedEventArgs e) {
        if (InvertChanged != null) InvertChanged(this, e);
      }

      /// <summary>
      /// Flips the flag, swaps the button image to match, then raises the event carrying only this
      /// channel's new value.
      /// </summary>
      private void ButtonInvert_Click(object sender, EventArgs e) {
        Button b = sender as Button;
        if (b != null) {
          IsInverted = !IsInverted;
          b.Image = IsInverted ? BmpInv : BmpNoninv;
          OnInvertChanged(new InvertChangedEventArgs(IsInverted));
        }
      }
    }

    /// <summary>
    /// Range selector whose Index points into LabelValueStrings. Index 0 is the widest span and the
    /// last index is the narrowest.
    /// </summary>
    private class RangePanel : Panel {

      private int Index;
      private Button ButtonDown;
      private Button ButtonUp;
      private Label LabelValue;
      private string[] LabelValueStrings;

      public RangePanel() {
        Index = 2;
        // Five entries, so the valid Index range is 0 to 4. The starting index 2 shows "±20 kV".
        LabelValueStrings = new string[] { "±100 kV", "±50 kV", "±20 kV", "±10 kV", "±5 kV" };
        GroupBox g = new GroupBox();
        g.Text = AppStrings.RangePanelTitleText;
        g.Size = new Size(288, 60);
        g.Location = new Point(10, 0);
        g.Controls.Add(ButtonDown = new Button());
        g.Controls.Add(ButtonUp = new Button());
        g.Controls.Add(LabelValue = new Label());
        ButtonDown.Name = "ButtonDown";
        ButtonDown.Image = new Bitmap(new Bitmap(GetType(), "Pictures.DownArrow.png"));
        ButtonDown.Size = new Size(80, 25);
        ButtonDown.Location = new Point(12, 26);
        ButtonDown.Click += new EventHandler(this.ButtonUpDown_Click);
        ButtonUp.Name = "ButtonUp";
        ButtonUp.Image = new Bitmap(new Bitmap(GetType(), "Pictures.UpArrow.png"));
        ButtonUp.Size = new Size(80, 25);
        ButtonUp.Location = new Point(200, 26);
        ButtonUp.Click += new EventHandler(this.ButtonUpDown_Click);
        LabelValue.Text = LabelValueStrings[Index];
        LabelValue.BackColor = SystemColors.Window;
        LabelValue.BorderStyle = BorderStyle.FixedSingle;
        LabelValue.TextAlign = ContentAlignment.MiddleCenter;
        LabelValue.AutoSize = false;
        LabelValue.Size = new Size(92, 23);
        LabelValue.Location = new Point(100, 27);
        // The panel height equals the GroupBox's Bottom (0 + 60), so the outer layout stacks the
        // next panel right below.
        this.Size = new Size(302, g.Bottom);
        this.Controls.Add(g);
      }

      /// <summary>
      /// Re-enables both buttons and returns to index 2 without raising RangeChanged.
      /// </summary>
      public void Reset() {
        this.ButtonDown.Enabled = true;
        this.ButtonUp.Enabled = true;
        Index = 2;
        LabelValue.Text = LabelValueStrings[Index];
      }

      /// <summary>
      /// These methods let the outer panel's arrow-key handler reuse the click path, with its
      /// clamping and event raising.
      /// </summary>
      public void ButtonDownPerformClick() {
        ButtonDown.PerformClick();
      }
      public void ButtonUpPerformClick() {
        ButtonUp.PerformClick();
      }

      public class RangeChangedEventArgs : EventArgs {
        public readonly int RangeIndex;
        public RangeChangedEventArgs(int rangeIndex) {
          this.RangeIndex = rangeIndex;
        }
      }
      public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
      public event RangeChangedEventHandler RangeChanged;

      private void OnRangeChanged(RangeChangedEventArgs e) {
        if (RangeChanged != null) RangeChanged(this, e);
      }

      /// <summary>
      /// Down raises Index and Up lowers it, then the value is clamped to 0 to 4. Buttons at an end
      /// are disabled. Example: at index 3, Down gives 4 ("±5 kV"), ButtonDown becomes disabled,
      /// and RangeChanged fires with 4. The event fires even if clamping left Index unchanged.
      /// </summary>
      private void ButtonUpDown_Click(object sender, EventArgs e) {
        Button b = sender as Button;
        if (b != null) {
          switch (b.Name) {
            case "ButtonDown":
              Index++;
              break;
            case "ButtonUp":
              Index--;
              break;
          }
          if (Index < 0) Index = 0;
          if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;
          LabelValue.Text = LabelValueStrings[Index];
          // Each button's Enabled state is worked out again after every click, so both are
          // re-enabled once the index moves off an end.
          ButtonDown.Enabled = (Index != LabelValueStrings.Length - 1) ? true : false;
          ButtonUp.Enabled = (Index != 0) ? true : false;
          this.OnRangeChanged(new RangeChangedEventArgs(Index));
        }
      }
    }

    /// <summary>
    /// Time selector with the same structure as RangePanel, but Left lowers Index and Right raises
    /// it.
    /// </summary>
    private class TimePanel : Panel {

      private int Index;
      private Button ButtonLeft;
      private Button ButtonRight;
      private Label LabelValue;
      private string[] LabelValueStrings;

      public TimePanel() {
        Index = 3;
        // Six entries, so Index runs from 0 to 5. The starting index 3 shows "10 ms".
        LabelValueStrings = new string[] { "1 ms", "2 ms", "5 ms", "10 ms", "20 ms", "50 ms" };
        GroupBox g = new GroupBox();
        g.Text = AppStrings.TimePanelTitleText;
        g.Size = new Size(288, 60);
        g.Location = new Point(10, 0);
        g.Controls.Add(ButtonLeft = new Button());
        g.Controls.Add(ButtonRight = new Button());
        g.Controls.Add(LabelValue = new Label());
        ButtonLeft.Name = "ButtonLeft";
        ButtonLeft.Image = new Bitmap(new Bitmap(GetType(), "Pictures.LeftArrow.png"));
        ButtonLeft.Size = new Size(80, 25);
        ButtonLeft.Location = new Point(12, 26);
        ButtonLeft.Click += new EventHandler(this.ButtonLeftRight_Click);
        ButtonRight.Name = "ButtonRight";
        ButtonRight.Image = new Bitmap(new Bitmap(GetType(), "Pictures.RightArrow.png"));
        ButtonRight.Size = new Size(80, 25);
        ButtonRight.Location = new Point(200, 26);
        ButtonRight.Click += new EventHandler(this.ButtonLeftRight_Click);
        LabelValue.Text = LabelValueStrings[Index];
        LabelValue.BackColor = SystemColors.Window;
        LabelValue.BorderStyle = BorderStyle.FixedSingle;
        LabelValue.TextAlign = ContentAlignment.MiddleCenter;
        LabelValue.AutoSize = false;
        LabelValue.Size = new Size(92, 23);
        LabelValue.Location = new Point(100, 27);
        this.Size = new Size(302, g.Bottom);
        this.Controls.Add(g);
      }

      /// <summary>
      /// Re-enables both buttons and returns to index 3 without raising TimeChanged.
      /// </summary>
      public void Reset() {
        this.ButtonLeft.Enabled = true;
        this.ButtonRight.Enabled = true;
        Index = 3;
        LabelValue.Text = LabelValueStrings[Index];
      }

      public void ButtonLeftPerformClick() {
        ButtonLeft.PerformClick();
      }
      public void ButtonRightPerformClick() {
        ButtonRight.PerformClick();
      }

      public class TimeChangedEventArgs : EventArgs {
        public readonly int TimeIndex;
        public TimeChangedEventArgs(int timeIndex) {
          this.TimeIndex = timeIndex;
        }
      }
      public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
      public event TimeChangedEventHandler TimeChanged;

      private void OnTimeChanged(TimeChangedEventArgs e) {
        if (TimeChanged != null) TimeChanged(this, e);
      }

      /// <summary>
      /// Example: at index 4, Right gives 5 ("50 ms"), ButtonRight becomes disabled, and
      /// TimeChanged fires with 5. Pressing Left at index 0 is clamped back to 0 and still fires
      /// the event.
      /// </summary>
      private void ButtonLeftRight_Click(object sender, EventArgs e) {
        Button b = sender as Button;
        if (b != null) {
          switch (b.Name) {
            case "ButtonLeft":
              Index--;
              break;
            case "ButtonRight":
              Index++;
              break;
          }
          if (Index < 0) Index = 0;
          if (Index > LabelValueStrings.Length - 1) Index = LabelValueStrings.Length - 1;
          LabelValue.Text = LabelValueStrings[Index];
          ButtonLeft.Enabled = (Index != 0) ? true : false;
          ButtonRight.Enabled = (Index != LabelValueStrings.Length - 1) ? true : false;
          this.OnTimeChanged(new TimeChangedEventArgs(Index));
        }
      }
    }

    /// <summary>
    /// Edge selector. The two combo boxes each hold a single fixed item and are not wired to any
    /// handler, so only the radio pair changes state.
    /// </summary>
    private class SynchroPanel : Panel {

      private bool IsFront;
      private RadioButton RbFront;
      private RadioButton RbBack;

      public SynchroPanel() {
        this.IsFront = true;
        GroupBox g = new GroupBox();
        g.Text = AppStrings.SynchroPanelTitleText;
        g.Size = new Size(288, 60);
        g.Location = new Point(10, 0);
        ComboBox cb1, cb2;
        g.Controls.Add(cb1 = new ComboBox());
        g.Controls.Add(cb2 = new ComboBox());
        // Both radio buttons share the same GroupBox parent, which makes WinForms keep them
        // mutually exclusive.
        g.Controls.Add(this.RbFront = new RadioButton());
        g.Controls.Add(this.RbBack = new RadioButton());
        cb1.Items.AddRange(new object[] { AppStrings.SynchroPanelCbSyncModeText[0] });
        cb1.DropDownStyle = ComboBoxStyle.DropDownList;
        cb1.SelectedIndex = 0;
        cb1.Size = new Size(90, 24);
        cb1.Location = new Point(12, 26);
        cb2.Items.AddRange(new object[] { "AD-BC" });
        cb2.DropDownStyle = ComboBoxStyle.DropDownList;
        cb2.SelectedIndex = 0;
        cb2.Size = new Size(84, 24);
        cb2.Location = new Point(cb1.Right + 5, 26);
        ToolTip tt = new ToolTip();
        this.RbFront.Name = "RbFront";
        this.RbFront.Image = new Bitmap(GetType(), "Pictures.Front.png");
        // Appearance.Button draws each radio as a toggle button that shows its image.
        this.RbFront.Appearance = Appearance.Button;
        // This is set before the CheckedChanged handler is attached, so the initial selection
        // raises no EdgeChanged.
        this.RbFront.Checked = true;
        this.RbFront.Size = new Size(36, 25);
        this.RbFront.Location = new Point(204, 26);
        this.RbFront.CheckedChanged += new EventHandler(this.RbFrontBack_CheckedChanged);
        this.RbFront.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(this.RbFront, AppStrings.SynchroPanelFrontTtText); });
        this.RbFront.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(this.RbFront, null); });
        this.RbBack.Name = "RbBack";
        this.RbBack.Image = new Bitmap(GetType(), "Pictures.Back.png");
        this.RbBack.Appearance = Appearance.Button;
        this.RbBack.Size = new Size(36, 25);
        this.RbBack.Location = new Point(RbFront.Right + 4, 26);
        this.RbBack.CheckedChanged += new EventHandler(this.RbFrontBack_CheckedChanged);
        this.RbBack.MouseEnter += new EventHandler((sender, e) => { tt.SetToolTip(this.RbBack, AppStrings.SynchroPanelBackTtText); });
        this.RbBack.MouseLeave += new EventHandler((sender, e) => { tt.SetToolTip(this.RbBack, null); });
        this.Size = new Size(302, g.Bottom);
        this.Controls.Add(g);
      }

      /// <summary>
      /// If the back edge was selected, checking RbFront fires CheckedChanged and so raises
      /// EdgeChanged with true. If the front edge was already selected, nothing is raised.
      /// </summary>
      public void Reset() {
        this.IsFront = true;
        this.RbFront.Checked = true;
      }

      public class EdgeChangedEventArgs : EventArgs {
        public readonly bool IsFront;
        public EdgeChangedEventArgs(bool isFront) {
          this.IsFront = isFront;
        }
      }
      public delegate void EdgeChangedEventHandler(object sender, EdgeChangedEventArgs e);
      public event EdgeChangedEventHandler EdgeChanged;

      private void OnEdgeChanged(EdgeChangedEventArgs e) {
        if (EdgeChanged != null) EdgeChanged(this, e);
      }

      /// <summary>
      /// CheckedChanged fires on the button losing its check as well as on the one gaining it.
      /// Filtering on Checked gives exactly one EdgeChanged per switch. An unknown name counts as
      /// front.
      /// </summary>
      private void RbFrontBack_CheckedChanged(object sender, EventArgs e) {
        RadioButton radio = sender as RadioButton;
        if (radio != null) {
          if (radio.Checked) {
            switch (radio.Name) {
              case "RbFront":
                this.IsFront = true;
                break;
              case "RbBack":
                this.IsFront = false;
                break;
              default:
                this.IsFront = true;
                break;
            }
            this.OnEdgeChanged(new EdgeChangedEventArgs(this.IsFront));
          }
        }
      }
    }
  }
}
