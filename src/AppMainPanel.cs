using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

// Class that implements a panel in the main form
namespace IXVOTIX
  {
  // The panel within the application main form
  public class AppMainPanel : Panel
    {
    // Member variables
    private bool IsPanelControlVisible;  // Flag that indicates if control panel is visible or not

    // Member controls
    private Panel PanelGraphics;          // The graphics panel
    /// <summary>
    /// The tools panel and graphics panel share the width left of the control panel, and the tools
    /// panel keeps a fixed height of 50.
    /// </summary>
    private Panel PanelTools;             // The tools panel
    private Panel PanelControl;           // The control panel
    /// <summary>
    /// Small arrow button that collapses or expands the control panel.
    /// </summary>
    private CollapseMarker CollapseMarkerControl;  // The control marker

    // Basic constructor for this class
    public AppMainPanel()
      {
      // Setup basic attributes for this panel
      Dock = DockStyle.Fill;
      BorderStyle = BorderStyle.FixedSingle;

      // Initial setup
      IsPanelControlVisible = true;

      // Create controls
      PanelGraphics = new PanelGraphics();
      // Each field is declared as Panel but holds a derived panel type of the same name.
      PanelTools = new PanelTools();
      PanelControl = new PanelControl();
      CollapseMarkerControl = new CollapseMarker();

      // Attach local event handlers
      CollapseMarkerControl.Click += new EventHandler(CollapseMarkerControl_Click);

      // Attach static event handlers
      EventManager.MainFormKeyCommand += new KeyEventHandler(EventManager_MainFormKeyCommand);

      // Add child controls into client panel
      Controls.Add(CollapseMarkerControl);
      // The marker is added first, so it sits at the front of the z-order, above the control panel
      // it overlaps.
      Controls.Add(PanelGraphics);
      Controls.Add(PanelTools);
      Controls.Add(PanelControl);
      }

    // Protected method that fires when panel is resized
    protected override void OnResize(EventArgs e)
      {
      // Layout is recomputed on every resize from the visibility flag, and the same steps are
      // repeated in the collapse click handler, so both places must change together.
      base.OnResize(e);

      // Control panel visible?
      if (IsPanelControlVisible)
        {
        // Force control panel to right corner of panel
        PanelControl.Size = new Size(312, this.ClientSize.Height - 8);
        // The control panel is 312 wide with a 4 pixel margin, so with a client width of 1000 it
        // starts at x 684.
        PanelControl.Location = new Point(this.ClientSize.Width - PanelControl.Width - 4, 4);

        // Force tools panel to bottom corner of panel
        PanelTools.Size = new Size(this.ClientSize.Width - PanelControl.Width - 12, 50);
        // With the control panel shown, 12 pixels go to margins: 4 at the left, 4 between the
        // panels and 4 at the right, so a client width of 1000 leaves the tools panel 676 wide.
        PanelTools.Location = new Point(4, this.ClientSize.Height - PanelTools.Height - 4);

        // Force graphics panel right above tools panel and fill rest of panel
        PanelGraphics.Size = new Size(PanelTools.Width, PanelTools.Top - 8);
        // The graphics panel ends 8 pixels above the tools panel, which leaves a 4 pixel gap and a
        // 4 pixel top margin.
        PanelGraphics.Location = new Point(4, 4);

        // Set panel marker
        CollapseMarkerControl.Location = new Point(this.ClientSize.Width - 24, 9);
        }
      // Otherwise, hide control panel
      else
        {
        // Force empty control panel to right corner of panel
        PanelControl.Size = new Size(0, 0);

        // Force tools panel to bottom corner of panel
        PanelTools.Size = new Size(this.ClientSize.Width - PanelControl.Width - 8, 50);
        // The control panel is now zero width, so this is the client width minus the two 4 pixel
        // margins.
        PanelTools.Location = new Point(4, this.ClientSize.Height - PanelTools.Height - 4);

        // Force graphics panel right above tools panel and fill rest of panel
        PanelGraphics.Size = new Size(PanelTools.Width, PanelTools.Top - 8);
        PanelGraphics.Location = new Point(4, 4);

        // Set panel marker
        CollapseMarkerControl.Location = new Point(this.ClientSize.Width - 24, 9);
        }
      }

    // Private method to handle control panel expand/collapse
    private void CollapseMarkerControl_Click(object sender, EventArgs e)
      {
      // Toggle flag
      IsPanelControlVisible = !IsPanelControlVisible;

      // Show control panel?
      if (IsPanelControlVisible)
        {
        // Force control panel to right corner of panel
        PanelControl.Size = new Size(312, this.ClientSize.Height - 8);
        // The flag is toggled first, so this branch lays out the state that was just switched to.
        PanelControl.Location = new Point(this.ClientSize.Width - PanelControl.Width - 4, 4);

        // Force tools panel to bottom corner of panel
        PanelTools.Size = new Size(this.ClientSize.Width - PanelControl.Width - 12, 50);
        PanelTools.Location = new Point(4, this.ClientSize.Height - PanelTools.Height - 4);

        // Force graphics panel right above tools panel and fill rest of panel
        PanelGraphics.Size = new Size(PanelTools.Width, PanelTools.Top - 8);
        PanelGraphics.Location = new Point(4, 4);

        // Set panel marker
        CollapseMarkerControl.Location = new Point(this.ClientSize.Width - 24, 9);
        }
      // Otherwise, hide control panel
      else
        {
        // Force empty control panel to right corner of panel
        PanelControl.Size = new Size(0, 0);

        // Force tools panel to bottom corner of panel
        PanelTools.Size = new Size(this.ClientSize.Width - PanelControl.Width - 8, 50);
        PanelTools.Location = new Point(4, this.ClientSize.Height - PanelTools.Height - 4);

        // Force graphics panel right above tools panel and fill rest of panel
        PanelGraphics.Size = new Size(PanelTools.Width, PanelTools.Top - 8);
        PanelGraphics.Location = new Point(4, 4);

        // Set panel marker
        CollapseMarkerControl.Location = new Point(this.ClientSize.Width - 24, 9);
        }
      }

    // Private event handler that fires when this form traps a key command
    private void EventManager_MainFormKeyCommand(object sender, KeyEventArgs e)
      {
      // Set command focus
      switch (e.KeyData)
        {
        // Toggle panel collapse
        case Keys.F9:
          // Pressing F9 runs the same path as a left click, which toggles the layout and flips the
          // arrow.
          CollapseMarkerControl.PerformClick();
          break;
        }
      }

    // Nested class for visual panel collapse
    private class CollapseMarker : Panel
      {
      // Override constructor for this class to inherit base class
      public CollapseMarker()
        {
        // Initial setup
        IsRightArrow = true;
        // The arrow starts pointing right to match the control panel being visible at start.
        IsSelected = false;
        ArrowColor = SystemColors.ControlDark;

        // Setup basic attributes for this control
        this.Size = new Size(15, 15);
        // Double buffering avoids flicker when Refresh is called on every mouse enter, leave and
        // click.
        this.DoubleBuffered = true;
        // The triangles fit inside the 15 by 15 control: the right arrow points to x 11, and the
        // left arrow points to x 4.
        RightArrowPoints = new Point[] { new Point(6, 2), new Point(6, 12), new Point(11, 7) };
        LeftArrowPoints = new Point[] { new Point(4, 7), new Point(9, 2), new Point(9, 12) };
        }

      // Protected method that fires when this control needs updating
      protected override void OnPaint(PaintEventArgs e)
        {
        // Get Graphics device context
        Graphics g = e.Graphics;

        // Is cursor hovering over this control?
        if (IsSelected)
          {
          // Set background color and border style
          BackColor = Color.FromArgb(220, 220, 220);
          // The border is drawn one pixel in from width and height so its right and bottom edges
          // stay inside the control.
          g.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, (this.Width - 1), (this.Height - 1));
          }
        // Otherwise, render normal look
        else
          {
          // Set transparent background color
          BackColor = Color.Transparent;
          }

        // Draw arrow direction
        if (IsRightArrow)
          g.FillPolygon(SystemBrushes.ControlDarkDark, RightArrowPoints, FillMode.Alternate);
        else
          g.FillPolygon(SystemBrushes.ControlDarkDark, LeftArrowPoints, FillMode.Alternate);
        }

      // Private method that fires when cursor enters control region
      protected override void OnMouseEnter(EventArgs e)
        {
        // Change status
        IsSelected = true;
        // ArrowColor is set here, but painting always fills with ControlDarkDark.
        ArrowColor = SystemColors.ControlText;
        Refresh();

        // Create tooltip
        ToolTip tooltip = new ToolTip();
        // A new ToolTip is created on every mouse enter.
        tooltip.SetToolTip(this, AppStrings.MainPanelCollapseMarkerTtText);
        }

      // Private method that fires when cursor leaves control region
      protected override void OnMouseLeave(EventArgs e)
        {
        // Change status
        IsSelected = false;
        ArrowColor = SystemColors.ControlDark;
        Refresh();
        }

      // Private method that fires when a mouse click occurs on this control
      protected override void OnMouseClick(MouseEventArgs e)
        {
        // Was left mouse button clicked?
        if (e.Button == MouseButtons.Left)
          {
          // Perform click
          if (Click != null)
            Click(this, new EventArgs());

          // Swap arrow direction
          IsRightArrow = !IsRightArrow;
          // Handlers are raised before the arrow flips, so they see the old direction.
          Refresh();
          }
        }

      // Event handler
      public new event EventHandler Click;

      // Method to simulate a mouse click on this control
      public void PerformClick()
        {
        // Perform click
        if (Click != null)
          Click(this, new EventArgs());

        // Swap arrow direction
        IsRightArrow = !IsRightArrow;
        Refresh();
        }

      // Member variables
      private bool IsRightArrow;  // Flag that indicates if the arrow points to the right
      private bool IsSelected;  // Flag that indicates if this panel is selected by the mouse pointer
      private Color ArrowColor;  // The color of the symbol arrow
      private Point[] RightArrowPoints;  // Points to draw right arrow
      private Point[] LeftArrowPoints;  // Points to draw left arrow
      }
    }
  }
