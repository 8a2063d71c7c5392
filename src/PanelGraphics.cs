/*
 * Shows one graphics view at a time inside a panel and swaps it when menu items are clicked or the
 * device changes. The constructor builds every view once, hands each instance to EventManager,
 * shows the oscilloscope view for AppMainForm.AppModification, and then subscribes to three
 * EventManager events. The two menu handlers pick a view from the clicked item's Name, and
 * AppMainForm.IsDemoMode takes precedence over the 2Ch/4Ch modification. The device handler keeps
 * the current instrument family but moves to the 2Ch, 4Ch or demo variant that fits the reported
 * DeviceStatus. All three handlers share the addedControl field, which has to name the child
 * currently shown, and each swap adds the new view before removing the old one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// A Panel whose Controls collection, after each handler returns, holds at most one of the
    /// views below. The code tracks which view is shown in addedControl and does not read it back
    /// from Controls.
    /// </summary>
    public class PanelGraphics : Panel
    {
        /// <summary>
        /// Oscilloscope views, one for each hardware modification (2Ch, 4Ch) plus a demo variant.
        /// Each field holds a single instance created in the constructor and reused for every later
        /// switch. Every family below follows this trio pattern except the distributor.
        /// </summary>
        PanelGraphicsOscilloscope2Ch pgo2ch;
        PanelGraphicsOscilloscope4Ch pgo4ch;
        PanelGraphicsOscilloscopeDemo pgoDemo;

        /// <summary>
        /// Stream views, reached through the miModesStream menu item and mapped across variants by
        /// the device handler.
        /// </summary>
        PanelGraphicsStream2Ch pgs2ch;
        PanelGraphicsStream4Ch pgs4ch;
        PanelGraphicsStreamDemo pgsDemo;

        /// <summary>
        /// Slow-variable views, reached through the miModesSlowVariable menu item.
        /// </summary>
        PanelGraphicsSlowVariable2Ch pgv2ch;
        PanelGraphicsSlowVariable4Ch pgv4ch;
        PanelGraphicsSlowVariableDemo pgvDemo;

        /// <summary>
        /// Multimeter views, reached through the miModesMultimeter menu item.
        /// </summary>
        PanelGraphicsMultimeter2Ch pgm2ch;
        PanelGraphicsMultimeter4Ch pgm4ch;
        PanelGraphicsMultimeterDemo pgmDemo;

        /// <summary>
        /// Sparkscope views, reached from the Automotive menu through miAutomotiveSparkscope rather
        /// than from the Modes menu.
        /// </summary>
        PanelGraphicsSparkscope2Ch pgp2ch;
        PanelGraphicsSparkscope4Ch pgp4ch;
        PanelGraphicsSparkscopeDemo pgpDemo;

        /// <summary>
        /// Distributor views have no 2Ch/4Ch split. pgd serves both modifications, so the handlers
        /// only ever move between pgd and pgdDemo.
        /// </summary>
        PanelGraphicsDistributor pgd;
        PanelGraphicsDistributorDemo pgdDemo;

        /// <summary>
        /// Wasted-spark views, reached through the miAutomotiveDIS_WS menu item.
        /// </summary>
        PanelGraphicsWastedSpark2Ch pgw2ch;
        PanelGraphicsWastedSpark4Ch pgw4ch;
        PanelGraphicsWastedSparkDemo pgwDemo;

        /// <summary>
        /// Coil-on-plug views, reached through the miAutomotiveDI_COP menu item.
        /// </summary>
        PanelGraphicsCoilOnPlug2Ch pgc2ch;
        PanelGraphicsCoilOnPlug4Ch pgc4ch;
        PanelGraphicsCoilOnPlugDemo pgcDemo;

        /// <summary>
        /// The view currently shown in this panel. Every handler compares against it to skip
        /// switches to the view already shown, and passes it to Controls.Remove, so it has to be
        /// updated together with each Add/Remove pair. It stays null if the constructor's switch
        /// matches no modification.
        /// </summary>
        Control addedControl;

        /// <summary>
        /// Initializes a new instance of the PanelGraphics class.
        /// </summary>
        public PanelGraphics() : base()
        {
            // All views are created up front, before any is shown, so a later switch only moves
            // existing instances in and out of Controls. The reference comparisons in the handlers
            // rely on each field keeping the instance assigned here.
            pgo2ch = new PanelGraphicsOscilloscope2Ch();
            pgo4ch = new PanelGraphicsOscilloscope4Ch();
            pgoDemo = new PanelGraphicsOscilloscopeDemo();

            pgs2ch = new PanelGraphicsStream2Ch();
            pgs4ch = new PanelGraphicsStream4Ch();
            pgsDemo = new PanelGraphicsStreamDemo();

            pgv2ch = new PanelGraphicsSlowVariable2Ch();
            pgv4ch = new PanelGraphicsSlowVariable4Ch();
            pgvDemo = new PanelGraphicsSlowVariableDemo();

            pgm2ch = new PanelGraphicsMultimeter2Ch();
            pgm4ch = new PanelGraphicsMultimeter4Ch();
            pgmDemo = new PanelGraphicsMultimeterDemo();

            pgp2ch = new PanelGraphicsSparkscope2Ch();
            pgp4ch = new PanelGraphicsSparkscope4Ch();
            pgpDemo = new PanelGraphicsSparkscopeDemo();

            pgd = new PanelGraphicsDistributor();
            pgdDemo = new PanelGraphicsDistributorDemo();

            pgw2ch = new PanelGraphicsWastedSpark2Ch();
            pgw4ch = new PanelGraphicsWastedSpark4Ch();
            pgwDemo = new PanelGraphicsWastedSparkDemo();

            pgc2ch = new PanelGraphicsCoilOnPlug2Ch();
            pgc4ch = new PanelGraphicsCoilOnPlug4Ch();
            pgcDemo = new PanelGraphicsCoilOnPlugDemo();

            // Each instance is published through EventManager, so other code reaches the very
            // objects this panel swaps, whether or not they are shown at the time. These
            // assignments have to come after the creation above, or they would store null.
            EventManager.PanelGraphicsOscilloscope2Ch = pgo2ch;
            EventManager.PanelGraphicsOscilloscope4Ch = pgo4ch;
            EventManager.PanelGraphicsOscilloscopeDemo = pgoDemo;

            EventManager.PanelGraphicsStream2Ch = pgs2ch;
            EventManager.PanelGraphicsStream4Ch = pgs4ch;
            EventManager.PanelGraphicsStreamDemo = pgsDemo;

            EventManager.PanelGraphicsSlowVariable2Ch = pgv2ch;
            EventManager.PanelGraphicsSlowVariable4Ch = pgv4ch;
            EventManager.PanelGraphicsSlowVariableDemo = pgvDemo;

            EventManager.PanelGraphicsMultimeter2Ch = pgm2ch;
            EventManager.PanelGraphicsMultimeter4Ch = pgm4ch;
            EventManager.PanelGraphicsMultimeterDemo = pgmDemo;

            EventManager.PanelGraphicsSparkscope2Ch = pgp2ch;
            EventManager.PanelGraphicsSparkscope4Ch = pgp4ch;
            EventManager.PanelGraphicsSparkscopeDemo = pgpDemo;

            EventManager.PanelGraphicsDistributor = pgd;
            EventManager.PanelGraphicsDistributorDemo = pgdDemo;

            EventManager.PanelGraphicsWastedSpark2Ch = pgw2ch;
            EventManager.PanelGraphicsWastedSpark4Ch = pgw4ch;
            EventManager.PanelGraphicsWastedSparkDemo = pgwDemo;

            EventManager.PanelGraphicsCoilOnPlug2Ch = pgc2ch;
            EventManager.PanelGraphicsCoilOnPlug4Ch = pgc4ch;
            EventManager.PanelGraphicsCoilOnPlugDemo = pgcDemo;

            // The first view is the oscilloscope for the hardware modification, and IsDemoMode is
            // not consulted here. If AppModification is neither Modification2Ch nor
            // Modification4Ch, no child is added and addedControl stays null until a handler sets
            // it.
            switch (AppMainForm.AppModification)
            {
                case Modification.Modification2Ch:
                    this.Controls.Add(pgo2ch);
                    addedControl = pgo2ch;
                    break;
                case Modification.Modification4Ch:
                    this.Controls.Add(pgo4ch);
                    addedControl = pgo4ch;
                    break;
            }

            // The subscriptions come last, once every view field is set, so a handler that runs
            // afterward finds the views it compares against.
            EventManager.MainMenuModesClick += new System.EventHandler(EventManager_MainMenuModeClicked);
            EventManager.MainMenuAutomotiveClick += new System.EventHandler(EventManager_MainMenuAutomotiveClicked);
            // Device changes use their own delegate carrying DeviceChangedEventArgs, and its
            // Status drives the third handler.
            EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
        }

        /// <summary>
        /// Handles the Modes menu. The clicked item's Name selects an instrument family; IsDemoMode
        /// selects that family's demo view, and otherwise AppModification selects its 2Ch or 4Ch
        /// view. Example: clicking miModesStream in demo mode while pgo2ch is shown adds pgsDemo,
        /// removes pgo2ch and stores pgsDemo in addedControl.
        /// </summary>
        private void EventManager_MainMenuModeClicked(object sender, System.EventArgs e)
        {
            // The sender is expected to be the clicked menu item. A sender of any other type casts
            // to null and the click is ignored.
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                // Dispatch uses the item's Name string with ordinal comparison, so a case matches
                // only if the designer name is identical, case included. Names not listed here
                // change nothing.
                switch (menuItem.Name)
                {
                    // Returns to the oscilloscope view the constructor starts with, or to pgoDemo
                    // in demo mode.
                    case "miModesOscilloscope":
                        {
                            // Demo mode is checked before the modification, so while it is set the
                            // live views of this family cannot be reached from the menu.
                            if (AppMainForm.IsDemoMode)
                            {
                                // This guard matters. Without it, clicking the active mode again
                                // would add the view that is already present and then remove
                                // addedControl, which is that same view, leaving the panel empty.
                                if (addedControl != pgoDemo)
                                {
                                    // The new view is added before the old one is removed, so for
                                    // a moment both are children. addedControl is updated only
                                    // after both calls, because Remove needs the old reference.
                                    this.Controls.Add(pgoDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgoDemo;
                                }
                            }
                            else
                            {
                                // If AppModification matches neither case, nothing changes and the
                                // previous view stays shown.
                                switch (AppMainForm.AppModification)
                                {
                                    case Modification.Modification2Ch:
                                        if (addedControl != pgo2ch)
                                        {
                                            this.Controls.Add(pgo2ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgo2ch;
                                        }
                                        break;
                                    case Modification.Modification4Ch:
                                        if (addedControl != pgo4ch)
                                        {
                                            this.Controls.Add(pgo4ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgo4ch;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    // Stream follows the same pattern: the demo view first, then the view for the
                    // modification, each guarded against adding the view already shown.
                    case "miModesStream":
                        {
                            if (AppMainForm.IsDemoMode)
                            {
                                if (addedControl != pgsDemo)
                                {
                                    this.Controls.Add(pgsDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgsDemo;
                                }
                            }
                            else
                            {
                                switch (AppMainForm.AppModification)
                                {
                                    case Modification.Modification2Ch:
                                        if (addedControl != pgs2ch)
                                        {
                                            this.Controls.Add(pgs2ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgs2ch;
                                        }
                                        break;
                                    case Modification.Modification4Ch:
                                        if (addedControl != pgs4ch)
                                        {
                                            this.Controls.Add(pgs4ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgs4ch;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    // Slow variable follows the same three-way choice and the same guard against
                    // adding the view already shown.
                    case "miModesSlowVariable":
                        {
                            if (AppMainForm.IsDemoMode)
                            {
                                if (addedControl != pgvDemo)
                                {
                                    this.Controls.Add(pgvDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgvDemo;
                                }
                            }
                            else
                            {
                                switch (AppMainForm.AppModification)
                                {
                                    case Modification.Modification2Ch:
                                        if (addedControl != pgv2ch)
                                        {
                                            this.Controls.Add(pgv2ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgv2ch;
                                        }
                                        break;
                                    case Modification.Modification4Ch:
                                        if (addedControl != pgv4ch)
                                        {
                                            this.Controls.Add(pgv4ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgv4ch;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    // Multimeter follows the same pattern. It is the last case the Modes handler
                    // handles; any other Modes item name falls through the switch unchanged.
                    case "miModesMultimeter":
                        {
                            if (AppMainForm.IsDemoMode)
                            {
                                if (addedControl != pgmDemo)
                                {
                                    this.Controls.Add(pgmDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgmDemo;
                                }
                            }
                            else
                            {
                                switch (AppMainForm.AppModification)
                                {
                                    case Modification.Modification2Ch:
                                        if (addedControl != pgm2ch)
                                        {
                                            this.Controls.Add(pgm2ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgm2ch;
                                        }
                                        break;
                                    case Modification.Modification4Ch:
                                        if (addedControl != pgm4ch)
                                        {
                                            this.Controls.Add(pgm4ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgm4ch;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the Automotive menu with the same pattern as the Modes handler. The clicked
        /// item's Name selects a family, IsDemoMode selects its demo view, and otherwise
        /// AppModification selects the 2Ch or 4Ch view. A sender that is not a menu item, or a name
        /// not listed, leaves the view unchanged.
        /// </summary>
        private void EventManager_MainMenuAutomotiveClicked(object sender, System.EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                switch (menuItem.Name)
                {
                    // Sparkscope makes the same three-way choice as the Modes families. Example:
                    // with pgp2ch shown, selecting it again hits the guard and does nothing.
                    case "miAutomotiveSparkscope":
                        {
                            if (AppMainForm.IsDemoMode)
                            {
                                if (addedControl != pgpDemo)
                                {
                                    this.Controls.Add(pgpDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgpDemo;
                                }
                            }
                            else
                            {
                                switch (AppMainForm.AppModification)
                                {
                                    case Modification.Modification2Ch:
                                        if (addedControl != pgp2ch)
                                        {
                                            this.Controls.Add(pgp2ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgp2ch;
                                        }
                                        break;
                                    case Modification.Modification4Ch:
                                        if (addedControl != pgp4ch)
                                        {
                                            this.Controls.Add(pgp4ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgp4ch;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    // Distributor has only two targets, so AppModification is not consulted here
                    // and both 2Ch and 4Ch show pgd.
                    case "miAutomotiveDistributor":
                        {
                            if (AppMainForm.IsDemoMode)
                            {
                                if (addedControl != pgdDemo)
                                {
                                    this.Controls.Add(pgdDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgdDemo;
                                }
                            }
                            else
                            {
                                // Guards against selecting pgd again, which would otherwise add it
                                // and then remove it, leaving the panel empty.
                                if (addedControl != pgd)
                                {
                                    this.Controls.Add(pgd);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgd;
                                }
                            }
                        }
                        break;
                    // Wasted spark makes the same choice between the demo, 2Ch and 4Ch views.
                    case "miAutomotiveDIS_WS":
                        {
                            if (AppMainForm.IsDemoMode)
                            {
                                if (addedControl != pgwDemo)
                                {
                                    this.Controls.Add(pgwDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgwDemo;
                                }
                            }
                            else
                            {
                                switch (AppMainForm.AppModification)
                                {
                                    case Modification.Modification2Ch:
                                        if (addedControl != pgw2ch)
                                        {
                                            this.Controls.Add(pgw2ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgw2ch;
                                        }
                                        break;
                                    case Modification.Modification4Ch:
                                        if (addedControl != pgw4ch)
                                        {
                                            this.Controls.Add(pgw4ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgw4ch;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    // Coil-on-plug makes the same choice. As in the other cases, an unmatched
                    // modification outside demo mode keeps the current view.
                    case "miAutomotiveDI_COP":
                        {
                            if (AppMainForm.IsDemoMode)
                            {
                                if (addedControl != pgcDemo)
                                {
                                    this.Controls.Add(pgcDemo);
                                    this.Controls.Remove(addedControl);
                                    addedControl = pgcDemo;
                                }
                            }
                            else
                            {
                                switch (AppMainForm.AppModification)
                                {
                                    case Modification.Modification2Ch:
                                        if (addedControl != pgc2ch)
                                        {
                                            this.Controls.Add(pgc2ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgc2ch;
                                        }
                                        break;
                                    case Modification.Modification4Ch:
                                        if (addedControl != pgc4ch)
                                        {
                                            this.Controls.Add(pgc4ch);
                                            this.Controls.Remove(addedControl);
                                            addedControl = pgc4ch;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps the current instrument family but swaps to the variant the reported device calls
        /// for. The if statements run one after another without else, yet at most one fires per
        /// call: once addedControl is set to one family's target, no later condition in the same
        /// case tests for that instance. A view that already fits the status, such as pgo2ch on
        /// Device2Ch, matches no condition and stays.
        /// </summary>
        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            // Statuses other than the four listed here leave the view unchanged.
            switch (e.Status)
            {
                // Device2Ch moves every 4Ch or demo view to its 2Ch counterpart. Trace: with
                // pgs4ch shown, the oscilloscope test fails and the stream test matches. pgs2ch is
                // added and pgs4ch removed, and the remaining tests compare against pgs2ch and all
                // fail.
                case DeviceStatus.Device2Ch:
                    // Each test leaves out the target itself, so Remove never takes out the view
                    // just added.
                    if ((addedControl == pgo4ch) || (addedControl == pgoDemo))
                    {
                        this.Controls.Add(pgo2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgo2ch;
                    }
                    if ((addedControl == pgs4ch) || (addedControl == pgsDemo))
                    {
                        this.Controls.Add(pgs2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgs2ch;
                    }
                    if ((addedControl == pgv4ch) || (addedControl == pgvDemo))
                    {
                        this.Controls.Add(pgv2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgv2ch;
                    }
                    if ((addedControl == pgm4ch) || (addedControl == pgmDemo))
                    {
                        this.Controls.Add(pgm2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgm2ch;
                    }
                    if ((addedControl == pgp4ch) || (addedControl == pgpDemo))
                    {
                        this.Controls.Add(pgp2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgp2ch;
                    }
                    // The distributor has no 4Ch view, so only pgdDemo moves, to pgd. A pgd that
                    // is already shown is left as it is.
                    if (addedControl == pgdDemo)
                    {
                        this.Controls.Add(pgd);
                        this.Controls.Remove(addedControl);
                        addedControl = pgd;
                    }
                    if ((addedControl == pgw4ch) || (addedControl == pgwDemo))
                    {
                        this.Controls.Add(pgw2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgw2ch;
                    }
                    if ((addedControl == pgc4ch) || (addedControl == pgcDemo))
                    {
                        this.Controls.Add(pgc2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgc2ch;
                    }
                    break;
                // Device4Ch mirrors Device2Ch with the 2Ch and 4Ch views swapped. For example, a
                // shown pgmDemo becomes pgm4ch.
                case DeviceStatus.Device4Ch:
                    if ((addedControl == pgo2ch) || (addedControl == pgoDemo))
                    {
                        this.Controls.Add(pgo4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgo4ch;
                    }
                    if ((addedControl == pgs2ch) || (addedControl == pgsDemo))
                    {
                        this.Controls.Add(pgs4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgs4ch;
                    }
                    if ((addedControl == pgv2ch) || (addedControl == pgvDemo))
                    {
                        this.Controls.Add(pgv4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgv4ch;
                    }
                    if ((addedControl == pgm2ch) || (addedControl == pgmDemo))
                    {
                        this.Controls.Add(pgm4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgm4ch;
                    }
                    if ((addedControl == pgp2ch) || (addedControl == pgpDemo))
                    {
                        this.Controls.Add(pgp4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgp4ch;
                    }
                    // pgd also serves the 4Ch device, so again only the demo distributor is
                    // replaced.
                    if (addedControl == pgdDemo)
                    {
                        this.Controls.Add(pgd);
                        this.Controls.Remove(addedControl);
                        addedControl = pgd;
                    }
                    if ((addedControl == pgw2ch) || (addedControl == pgwDemo))
                    {
                        this.Controls.Add(pgw4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgw4ch;
                    }
                    if ((addedControl == pgc2ch) || (addedControl == pgcDemo))
                    {
                        this.Controls.Add(pgc4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pgc4ch;
                    }
                    break;
                // DeviceDemo moves any live view, 2Ch or 4Ch, to its family's demo view. A demo
                // view that is already shown matches no condition.
                case DeviceStatus.DeviceDemo:
                    if ((addedControl == pgo2ch) || (addedControl == pgo4ch))
                    {
                        this.Controls.Add(pgoDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgoDemo;
                    }
                    if ((addedControl == pgs2ch) || (addedControl == pgs4ch))
                    {
                        this.Controls.Add(pgsDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgsDemo;
                    }
                    if ((addedControl == pgv2ch) || (addedControl == pgv4ch))
                    {
                        this.Controls.Add(pgvDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgvDemo;
                    }
                    if ((addedControl == pgm2ch) || (addedControl == pgm4ch))
                    {
                        this.Controls.Add(pgmDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgmDemo;
                    }
                    if ((addedControl == pgp2ch) || (addedControl == pgp4ch))
                    {
                        this.Controls.Add(pgpDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgpDemo;
                    }
                    // Both modifications share pgd, so it is the only live distributor view to
                    // replace.
                    if (addedControl == pgd)
                    {
                        this.Controls.Add(pgdDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgdDemo;
                    }
                    if ((addedControl == pgw2ch) || (addedControl == pgw4ch))
                    {
                        this.Controls.Add(pgwDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgwDemo;
                    }
                    if ((addedControl == pgc2ch) || (addedControl == pgc4ch))
                    {
                        this.Controls.Add(pgcDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pgcDemo;
                    }
                    break;
                // With no device reported, the view follows AppMainForm.AppModification instead of
                // a device status. This also takes a shown demo view back to the live variant, for
                // example pgwDemo to pgw2ch on a 2Ch modification.
                case DeviceStatus.None:
                    // These two blocks repeat the Device2Ch and Device4Ch mappings above, so a
                    // change to one mapping has to be made in both places. Any other modification
                    // leaves the view unchanged.
                    switch (AppMainForm.AppModification)
                    {
                        // This block uses the same family-by-family tests as the Device2Ch case,
                        // and at most one of them fires.
                        case Modification.Modification2Ch:
                            if ((addedControl == pgo4ch) || (addedControl == pgoDemo))
                            {
                                this.Controls.Add(pgo2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgo2ch;
                            }
                            if ((addedControl == pgs4ch) || (addedControl == pgsDemo))
                            {
                                this.Controls.Add(pgs2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgs2ch;
                            }
                            if ((addedControl == pgv4ch) || (addedControl == pgvDemo))
                            {
                                this.Controls.Add(pgv2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgv2ch;
                            }
                            if ((addedControl == pgm4ch) || (addedControl == pgmDemo))
                            {
                                this.Controls.Add(pgm2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgm2ch;
                            }
                            if ((addedControl == pgp4ch) || (addedControl == pgpDemo))
                            {
                                this.Controls.Add(pgp2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgp2ch;
                            }
                            if (addedControl == pgdDemo)
                            {
                                this.Controls.Add(pgd);
                                this.Controls.Remove(addedControl);
                                addedControl = pgd;
                            }
                            if ((addedControl == pgw4ch) || (addedControl == pgwDemo))
                            {
                                this.Controls.Add(pgw2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgw2ch;
                            }
                            if ((addedControl == pgc4ch) || (addedControl == pgcDemo))
                            {
                                this.Controls.Add(pgc2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgc2ch;
                            }
                            break;
                        // This block uses the same mapping as the Device4Ch case, chosen here by
                        // the configured modification and not by a device report.
                        case Modification.Modification4Ch:
                            if ((addedControl == pgo2ch) || (addedControl == pgoDemo))
                            {
                                this.Controls.Add(pgo4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgo4ch;
                            }
                            if ((addedControl == pgs2ch) || (addedControl == pgsDemo))
                            {
                                this.Controls.Add(pgs4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgs4ch;
                            }
                            if ((addedControl == pgv2ch) || (addedControl == pgvDemo))
                            {
                                this.Controls.Add(pgv4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgv4ch;
                            }
                            if ((addedControl == pgm2ch) || (addedControl == pgmDemo))
                            {
                                this.Controls.Add(pgm4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgm4ch;
                            }
                            if ((addedControl == pgp2ch) || (addedControl == pgpDemo))
                            {
                                this.Controls.Add(pgp4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgp4ch;
                            }
                            if (addedControl == pgdDemo)
                            {
                                this.Controls.Add(pgd);
                                this.Controls.Remove(addedControl);
                                addedControl = pgd;
                            }
                            if ((addedControl == pgw2ch) || (addedControl == pgwDemo))
                            {
                                this.Controls.Add(pgw4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgw4ch;
                            }
                            if ((addedControl == pgc2ch) || (addedControl == pgcDemo))
                            {
                                this.Controls.Add(pgc4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pgc4ch;
                            }
                            break;
                    }
                    break;
            }
        }
    }
}
