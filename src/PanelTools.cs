using System;
using System.Windows.Forms;

// Class that implements the tools panel
namespace IXVOTIX
  {
  /// <summary>
  /// Bottom tools area that holds exactly one tools panel at a time, chosen by the selected mode,
  /// the hardware modification and demo mode.
  /// </summary>
  public class PanelTools : Panel
    {
    // Basic constructor for this class
    public PanelTools()
      {
      // Create tools panels
      pto = new PanelToolsOscilloscope();
      // Every tools panel is created once up front and swapped in and out later, so each keeps its
      // state while hidden.
      ptoDemo = new PanelToolsOscilloscopeDemo();
      pts = new PanelToolsStream();
      ptsDemo = new PanelToolsStreamDemo();
      ptv = new PanelToolsSlowVariable();
      ptvDemo = new PanelToolsSlowVariableDemo();
      ptm = new PanelToolsMultimeter();
      ptmDemo = new PanelToolsMultimeterDemo();
      ptp = new PanelToolsSparkscope();
      ptpDemo = new PanelToolsSparkscopeDemo();
      ptd = new PanelToolsDistributor();
      ptdDemo = new PanelToolsDistributorDemo();
      ptw2ch = new PanelToolsWastedSpark2Ch();
      ptw4ch = new PanelToolsWastedSpark4Ch();
      ptwDemo = new PanelToolsWastedSparkDemo();
      ptc2ch = new PanelToolsCoilOnPlug2Ch();
      ptc4ch = new PanelToolsCoilOnPlug4Ch();
      ptcDemo = new PanelToolsCoilOnPlugDemo();

      // Add tools panels to event manager
      EventManager.PanelToolsOscilloscope = pto;
      // The event manager receives every tools panel, including those not currently shown.
      EventManager.PanelToolsOscilloscopeDemo = ptoDemo;
      EventManager.PanelToolsStream = pts;
      EventManager.PanelToolsStreamDemo = ptsDemo;
      EventManager.PanelToolsSlowVariable = ptv;
      EventManager.PanelToolsSlowVariableDemo = ptvDemo;
      EventManager.PanelToolsMultimeter = ptm;
      EventManager.PanelToolsMultimeterDemo = ptmDemo;
      EventManager.PanelToolsSparkscope = ptp;
      EventManager.PanelToolsSparkscopeDemo = ptpDemo;
      EventManager.PanelToolsDistributor = ptd;
      EventManager.PanelToolsDistributorDemo = ptdDemo;
      EventManager.PanelToolsWastedSpark2Ch = ptw2ch;
      EventManager.PanelToolsWastedSpark4Ch = ptw4ch;
      EventManager.PanelToolsWastedSparkDemo = ptwDemo;
      EventManager.PanelToolsCoilOnPlug2Ch = ptc2ch;
      EventManager.PanelToolsCoilOnPlug4Ch = ptc4ch;
      EventManager.PanelToolsCoilOnPlugDemo = ptcDemo;

      // Add panel into client panel
      Controls.Add(pto);
      // addedControl always tracks the one panel in Controls, and every swap must update it, or
      // the next removal takes out the wrong panel.
      addedControl = pto;

      // Attach static event handlers
      EventManager.MainMenuModesClick += new EventHandler(EventManager_MainMenuModeClicked);
      EventManager.MainMenuAutomotiveClick += new EventHandler(EventManager_MainMenuAutomotiveClicked);
      // Device changes move the shown panel between demo, 2 channel and 4 channel versions without
      // a menu click.
      EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
      }

    // Private event handler to exhibit new main menu sub-item
    private void EventManager_MainMenuModeClicked(object sender, EventArgs e)
      {
      // Sub-item clicked?
      ToolStripMenuItem item = sender as ToolStripMenuItem;

      // Was cast successful and is proper item?
      if (item != null)
        {
        // Only the names listed here are handled, and other items leave the shown panel unchanged.
        switch (item.Name)
          {
          // Assign panels for oscilloscope mode
          case "miModesOscilloscope":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              // The identity check skips the swap when this panel is already shown, which avoids
              // adding it twice and removing it.
              if (addedControl != ptoDemo)
                {
                // Add new panels and remove old panel
                Controls.Add(ptoDemo);
                // The new panel is added before the old one is removed, so the container is never
                // empty during the swap.
                Controls.Remove(addedControl);
                addedControl = ptoDemo;
                }
              }
            // Otherwise, in normal mode
            else
              {
              if (addedControl != pto)
                {
                // Add new panels and remove old panel
                Controls.Add(pto);
                Controls.Remove(addedControl);
                addedControl = pto;
                }
              }
            break;

          // Assign panels for stream mode
          case "miModesStream":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              if (addedControl != ptsDemo)
                {
                // Add new panel and remove old panel
                Controls.Add(ptsDemo);
                Controls.Remove(addedControl);
                addedControl = ptsDemo;
                }
              }
            // Otherwise, in normal mode
            else
              {
              if (addedControl != pts)
                {
                // Add new panel and remove old panel
                Controls.Add(pts);
                Controls.Remove(addedControl);
                addedControl = pts;
                }
              }
            break;

          // Assign panels for slow variable mode
          case "miModesSlowVariable":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              if (addedControl != ptvDemo)
                {
                // Add new panel and remove old panel
                Controls.Add(ptvDemo);
                Controls.Remove(addedControl);
                addedControl = ptvDemo;
                }
              }
            // Otherwise, in normal mode
            else
              {
              if (addedControl != ptv)
                {
                // Add new panel and remove old panel
                Controls.Add(ptv);
                Controls.Remove(addedControl);
                addedControl = ptv;
                }
              }
            break;

          // Assign panels for multimeter mode
          case "miModesMultimeter":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              if (addedControl != ptmDemo)
                {
                // Add new panel and remove old panel
                Controls.Add(ptmDemo);
                Controls.Remove(addedControl);
                addedControl = ptmDemo;
                }
              }
            // Otherwise, in normal mode
            else
              {
              if (addedControl != ptm)
                {
                // Add new panel and remove old panel
                Controls.Add(ptm);
                Controls.Remove(addedControl);
                addedControl = ptm;
                }
              }
            break;
          }
        }
      }

    // Private event handler to exhibit new main menu sub-item
    private void EventManager_MainMenuAutomotiveClicked(object sender, EventArgs e)
      {
      // Sub-item clicked?
      ToolStripMenuItem item = sender as ToolStripMenuItem;

      // Was cast successful and is proper item?
      if (item != null)
        {
        // Ignition modes have demo panels, and the two DIS modes also have separate 2 channel and
        // 4 channel panels.
        switch (item.Name)
          {
          // Assign panels for sparkscope mode
          case "miAutomotiveSparkscope":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              if (addedControl != ptpDemo)
                {
                // Add new panels and remove old panel
                Controls.Add(ptpDemo);
                Controls.Remove(addedControl);
                addedControl = ptpDemo;
                }
              }
            // Otherwise, in normal mode
            else
              {
              if (addedControl != ptp)
                {
                // Add new panels and remove old panel
                Controls.Add(ptp);
                Controls.Remove(addedControl);
                addedControl = ptp;
                }
              }
            break;

          // Assign panels for distributor mode
          case "miAutomotiveDistributor":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              if (addedControl != ptdDemo)
                {
                // Add new panels and remove old panel
                Controls.Add(ptdDemo);
                Controls.Remove(addedControl);
                addedControl = ptdDemo;
                }
              }
            // Otherwise, in normal mode
            else
              {
              if (addedControl != ptd)
                {
                // Add new panels and remove old panel
                Controls.Add(ptd);
                Controls.Remove(addedControl);
                addedControl = ptd;
                }
              }
            break;

          // Assign panels for Direct Ignition System with Wasted Spark mode
          case "miAutomotiveDIS_WS":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              if (addedControl != ptwDemo)
                {
                // Add new panels and remove old panel
                Controls.Add(ptwDemo);
                Controls.Remove(addedControl);
                addedControl = ptwDemo;
                }
              }
            // Otherwise, switch modification
            else
              {
              // With a modification other than 2 channel or 4 channel, no case matches and the
              // current panel stays.
              switch (AppMainForm.AppModification)
                {
                // Assign panels for Direct Ignition System with Wasted Spark 2 channel mode
                case Modification.Modification2Ch:
                  if (addedControl != ptw2ch)
                    {
                    // Add new panels and remove old panel
                    Controls.Add(ptw2ch);
                    Controls.Remove(addedControl);
                    addedControl = ptw2ch;
                    }
                  break;

                // Assign panels for Direct Ignition System with Wasted Spark 4 channel mode
                case Modification.Modification4Ch:
                  if (addedControl != ptw4ch)
                    {
                    // Add new panels and remove old panel
                    Controls.Add(ptw4ch);
                    Controls.Remove(addedControl);
                    addedControl = ptw4ch;
                    }
                  break;
                }
              }
            break;

          // Assign panels for Direct Ignition with Coil-On-Plug mode
          case "miAutomotiveDI_COP":

            // In demo mode?
            if (AppMainForm.IsDemoMode)
              {
              if (addedControl != ptcDemo)
                {
                // Add new panels and remove old panel
                Controls.Add(ptcDemo);
                Controls.Remove(addedControl);
                addedControl = ptcDemo;
                }
              }
            // Otherwise, switch modification
            else
              {
              switch (AppMainForm.AppModification)
                {
                // Assign panels for Direct Ignition System with Coil-On-Plug 2 channel mode
                case Modification.Modification2Ch:
                  if (addedControl != ptc2ch)
                    {
                    // Add new panels and remove old panel
                    Controls.Add(ptc2ch);
                    Controls.Remove(addedControl);
                    addedControl = ptc2ch;
                    }
                  break;

                // Assign panels for Direct Ignition System with Coil-On-Plug 4 channel mode
                case Modification.Modification4Ch:
                  if (addedControl != ptc4ch)
                    {
                    // Add new panels and remove old panel
                    Controls.Add(ptc4ch);
                    Controls.Remove(addedControl);
                    addedControl = ptc4ch;
                    }
                  break;
                }
              }
            break;
          }
        }
      }

    // Private event handler to detect device changes
    private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
      {
      // Switch modification
      switch (e.Status)
        {
        // Device with 2 channel modification found
        case DeviceStatus.Device2Ch:

          // Switch oscilloscopes
          if (addedControl == ptoDemo)
            {
            Controls.Add(pto);
            Controls.Remove(addedControl);
            addedControl = pto;
            }

          // Switch streams
          if (addedControl == ptsDemo)
            {
            Controls.Add(pts);
            Controls.Remove(addedControl);
            addedControl = pts;
            }

          // Switch slow variables
          if (addedControl == ptvDemo)
            {
            Controls.Add(ptv);
            Controls.Remove(addedControl);
            addedControl = ptv;
            }

          // Switch multimeters
          if (addedControl == ptmDemo)
            {
            Controls.Add(ptm);
            Controls.Remove(addedControl);
            addedControl = ptm;
            }

          // Switch sparkscopes
          if (addedControl == ptpDemo)
            {
            Controls.Add(ptp);
            Controls.Remove(addedControl);
            addedControl = ptp;
            }

          // Switch distributors
          if (addedControl == ptdDemo)
            {
            Controls.Add(ptd);
            Controls.Remove(addedControl);
            addedControl = ptd;
            }

          // Switch Direct Ignition System with Wasted Spark 4 channel
          if ((addedControl == ptw4ch) ||
              (addedControl == ptwDemo))
            {
            // A 2 channel device replaces both the 4 channel and the demo wasted spark panels with
            // the 2 channel panel.
            Controls.Add(ptw2ch);
            Controls.Remove(addedControl);
            addedControl = ptw2ch;
            }

          // Switch Direct Ignition System with Coil-On-Plug 4 channel
          if ((addedControl == ptc4ch) ||
              (addedControl == ptcDemo))
            {
            Controls.Add(ptc2ch);
            Controls.Remove(addedControl);
            addedControl = ptc2ch;
            }
          break;

        // Device with 4 channel modification found
        case DeviceStatus.Device4Ch:

          // Switch oscilloscopes
          if (addedControl == ptoDemo)
            {
            Controls.Add(pto);
            Controls.Remove(addedControl);
            addedControl = pto;
            }

          // Switch streams
          if (addedControl == ptsDemo)
            {
            Controls.Add(pts);
            Controls.Remove(addedControl);
            addedControl = pts;
            }

          // Switch slow variables
          if (addedControl == ptvDemo)
            {
            Controls.Add(ptv);
            Controls.Remove(addedControl);
            addedControl = ptv;
            }

          // Switch multimeters
          if (addedControl == ptmDemo)
            {
            Controls.Add(ptm);
            Controls.Remove(addedControl);
            addedControl = ptm;
            }

          // Switch sparkscopes
          if (addedControl == ptpDemo)
            {
            Controls.Add(ptp);
            Controls.Remove(addedControl);
            addedControl = ptp;
            }

          // Switch distributors
          if (addedControl == ptdDemo)
            {
            Controls.Add(ptd);
            Controls.Remove(addedControl);
            addedControl = ptd;
            }

          // Switch Direct Ignition System with Wasted Spark 2 channel
          if ((addedControl == ptw2ch) ||
              (addedControl == ptwDemo))
            {
            // A 4 channel device replaces both the 2 channel and the demo wasted spark panels with
            // the 4 channel panel.
            Controls.Add(ptw4ch);
            Controls.Remove(addedControl);
            addedControl = ptw4ch;
            }

          // Switch Direct Ignition System with Coil-On-Plug 2 channel
          if ((addedControl == ptc2ch) ||
              (addedControl == ptcDemo))
            {
            Controls.Add(ptc4ch);
            Controls.Remove(addedControl);
            addedControl = ptc4ch;
            }
          break;

        // Simulation demo mode
        case DeviceStatus.DeviceDemo:

          // Switch oscilloscopes
          if (addedControl == pto)
            {
            // Demo status moves each live panel to its demo counterpart, and both channel variants
            // map to one demo panel.
            Controls.Add(ptoDemo);
            Controls.Remove(addedControl);
            addedControl = ptoDemo;
            }

          // Switch streams
          if (addedControl == pts)
            {
            Controls.Add(ptsDemo);
            Controls.Remove(addedControl);
            addedControl = ptsDemo;
            }

          // Switch slow variables
          if (addedControl == ptv)
            {
            Controls.Add(ptvDemo);
            Controls.Remove(addedControl);
            addedControl = ptvDemo;
            }

          // Switch multimeters
          if (addedControl == ptm)
            {
            Controls.Add(ptmDemo);
            Controls.Remove(addedControl);
            addedControl = ptmDemo;
            }

          // Switch sparkscopes
          if (addedControl == ptp)
            {
            Controls.Add(ptpDemo);
            Controls.Remove(addedControl);
            addedControl = ptpDemo;
            }

          // Switch distributors
          if (addedControl == ptd)
            {
            Controls.Add(ptdDemo);
            Controls.Remove(addedControl);
            addedControl = ptdDemo;
            }

          // Switch Direct Ignition System with Wasted Spark
          if ((addedControl == ptw2ch) ||
              (addedControl == ptw4ch))
            {
            Controls.Add(ptwDemo);
            Controls.Remove(addedControl);
            addedControl = ptwDemo;
            }

          // Switch Direct Ignition System with Coil-On-Plug
          if ((addedControl == ptc2ch) ||
              (addedControl == ptc4ch))
            {
            Controls.Add(ptcDemo);
            Controls.Remove(addedControl);
            addedControl = ptcDemo;
            }
          break;

        // No device found
        case DeviceStatus.None:

          // Switch modification
          switch (AppMainForm.AppModification)
            {
            // Switch to 2 channel equipment
            case Modification.Modification2Ch:

              // Switch oscilloscopes
              if (addedControl == ptoDemo)
                {
                Controls.Add(pto);
                Controls.Remove(addedControl);
                addedControl = pto;
                }

              // Switch streams
              if (addedControl == ptsDemo)
                {
                Controls.Add(pts);
                Controls.Remove(addedControl);
                addedControl = pts;
                }

              // Switch slow variables
              if (addedControl == ptvDemo)
                {
                Controls.Add(ptv);
                Controls.Remove(addedControl);
                addedControl = ptv;
                }

              // Switch multimeters
              if (addedControl == ptmDemo)
                {
                Controls.Add(ptm);
                Controls.Remove(addedControl);
                addedControl = ptm;
                }

              // Switch sparkscopes
              if (addedControl == ptpDemo)
                {
                Controls.Add(ptp);
                Controls.Remove(addedControl);
                addedControl = ptp;
                }

              // Switch distributors
              if (addedControl == ptdDemo)
                {
                Controls.Add(ptd);
                Controls.Remove(addedControl);
                addedControl = ptd;
                }

              // Switch Direct Ignition System with Wasted Spark
              if ((addedControl == ptw4ch) ||
                  (addedControl == ptwDemo))
                {
                Controls.Add(ptw2ch);
                Controls.Remove(addedControl);
                addedControl = ptw2ch;
                }

              // Switch Direct Ignition System with Coil-On-Plug
              if ((addedControl == ptc4ch) ||
                  (addedControl == ptcDemo))
                {
                Controls.Add(ptc2ch);
                Controls.Remove(addedControl);
                addedControl = ptc2ch;
                }
              break;

            // Switch to 4 channel equipment
            case Modification.Modification4Ch:

              // Switch oscilloscopes
              if (addedControl == ptoDemo)
                {
                Controls.Add(pto);
                Controls.Remove(addedControl);
                addedControl = pto;
                }

              // Switch streams
              if (addedControl == ptsDemo)
                {
                Controls.Add(pts);
                Controls.Remove(addedControl);
                addedControl = pts;
                }

              // Switch slow variables
              if (addedControl == ptvDemo)
                {
                Controls.Add(ptv);
                Controls.Remove(addedControl);
                addedControl = ptv;
                }

              // Switch multimeters
              if (addedControl == ptmDemo)
                {
                Controls.Add(ptm);
                Controls.Remove(addedControl);
                addedControl = ptm;
                }

              // Switch sparkscopes
              if (addedControl == ptpDemo)
                {
                Controls.Add(ptp);
                Controls.Remove(addedControl);
                addedControl = ptp;
                }

              // Switch distributors
              if (addedControl == ptdDemo)
                {
                Controls.Add(ptd);
                Controls.Remove(addedControl);
                addedControl = ptd;
                }

              // Switch Direct Ignition System with Wasted Spark
              if ((addedControl == ptw2ch) ||
                  (addedControl == ptwDemo))
                {
                Controls.Add(ptw4ch);
                Controls.Remove(addedControl);
                addedControl = ptw4ch;
                }

              // Switch Direct Ignition System with Coil-On-Plug
              if ((addedControl == ptc2ch) ||
                  (addedControl == ptcDemo))
                {
                Controls.Add(ptc4ch);
                Controls.Remove(addedControl);
                addedControl = ptc4ch;
                }
              break;
            }
          break;
        }
      }

    // Member instances
    private PanelToolsOscilloscope pto;            // The oscilloscope tools object
    private PanelToolsOscilloscopeDemo ptoDemo;    // The oscilloscope tools object for demo mode
    private PanelToolsStream pts;                  // The stream tools object
    private PanelToolsStreamDemo ptsDemo;          // The stream tools object for demo mode
    private PanelToolsSlowVariable ptv;            // The slow variable tools object
    private PanelToolsSlowVariableDemo ptvDemo;    // The slow variable tools object for demo mode
    private PanelToolsMultimeter ptm;              // The multimeter tools object
    private PanelToolsMultimeterDemo ptmDemo;      // The multimeter tools object for demo mode
    private PanelToolsSparkscope ptp;              // The sparkscope tools object
    private PanelToolsSparkscopeDemo ptpDemo;      // The sparkscope tools object for demo mode
    private PanelToolsDistributor ptd;             // The distributor tools object
    private PanelToolsDistributorDemo ptdDemo;     // The distributor tools object for demo mode
    private PanelToolsWastedSpark2Ch ptw2ch;       // The Direct Ignition System with Wasted Spark tools object 2 channel
    private PanelToolsWastedSpark4Ch ptw4ch;       // The Direct Ignition System with Wasted Spark tools object 4 channel
    private PanelToolsWastedSparkDemo ptwDemo;     // The Direct Ignition System with Wasted Spark tools object for demo mode
    private PanelToolsCoilOnPlug2Ch ptc2ch;        // The Direct Ignition System with Coil-On-Plug tools object 2 channel
    private PanelToolsCoilOnPlug4Ch ptc4ch;        // The Direct Ignition System with Coil-On-Plug tools object 4 channel
    private PanelToolsCoilOnPlugDemo ptcDemo;      // The Direct Ignition System with Coil-On-Plug tools object for demo mode
    /// <summary>
    /// Declared as Control so one field can hold any of the eighteen panel types.
    /// </summary>
    private System.Windows.Forms.Control addedControl;  // The active control in the client panel
    }
  }
