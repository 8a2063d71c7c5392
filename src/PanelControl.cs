/*
 * Keeps exactly one measurement panel visible inside this panel at a time, out of a fixed set of
 * mode panels that each come in 2-channel, 4-channel and demo variants (the distributor panel has
 * just one live variant and a demo one). The constructor builds every variant once, stores each in
 * a static slot on EventManager, and shows the oscilloscope variant that matches
 * AppMainForm.AppModification. After that, three event handlers swap the shown child. The two menu
 * handlers pick a mode and then a variant based on IsDemoMode and AppModification. The device
 * handler keeps the current mode but switches to the variant for the new device status. The
 * addedControl field is the one shared piece of state: every swap adds the new panel, removes the
 * one addedControl points to, and then points addedControl at the new one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IXVOTIX
{
    public class PanelControl: Panel
    {
        /// <summary>
        /// Oscilloscope panels, one per variant. Like every panel field below, each is created once
        /// in the constructor and reused on every swap. Removing a panel from Controls does not
        /// dispose it, so whatever state a panel holds is still there when it is shown again.
        /// </summary>
        private PanelControlOscilloscope2Ch pco2ch;
        private PanelControlOscilloscope4Ch pco4ch;
        private PanelControlOscilloscopeDemo pcoDemo;

        /// <summary>
        /// Stream-mode panels, one per variant. They are swapped in by the "miModesStream" menu
        /// item and by device changes.
        /// </summary>
        private PanelControlStream2Ch pcs2ch;
        private PanelControlStream4Ch pcs4ch;
        private PanelControlStreamDemo pcsDemo;

        /// <summary>
        /// Slow-variable panels, one per variant. They are swapped in by the "miModesSlowVariable"
        /// menu item and by device changes.
        /// </summary>
        private PanelControlSlowVariable2Ch pcv2ch;
        private PanelControlSlowVariable4Ch pcv4ch;
        private PanelControlSlowVariableDemo pcvDemo;

        /// <summary>
        /// Multimeter panels, one per variant. They are swapped in by the "miModesMultimeter" menu
        /// item and by device changes.
        /// </summary>
        private PanelControlMultimeter2Ch pcm2ch;
        private PanelControlMultimeter4Ch pcm4ch;
        private PanelControlMultimeterDemo pcmDemo;

        /// <summary>
        /// Sparkscope panels, one per variant. They are swapped in by the "miAutomotiveSparkscope"
        /// menu item and by device changes.
        /// </summary>
        private PanelControlSparkscope2Ch pcp2ch;
        private PanelControlSparkscope4Ch pcp4ch;
        private PanelControlSparkscopeDemo pcpDemo;

        /// <summary>
        /// The distributor mode has one live panel and one demo panel, with no 2-channel or
        /// 4-channel split. For that reason, the handlers never check AppModification when they
        /// choose between these two.
        /// </summary>
        private PanelControlDistributor pcd;
        private PanelControlDistributorDemo pcdDemo;

        /// <summary>
        /// Wasted-spark panels, one per variant. They are swapped in by the "miAutomotiveDIS_WS"
        /// menu item and by device changes.
        /// </summary>
        private PanelControlWastedSpark2Ch pcw2ch;
        private PanelControlWastedSpark4Ch pcw4ch;
        private PanelControlWastedSparkDemo pcwDemo;

        /// <summary>
        /// Coil-on-plug panels, one per variant. They are swapped in by the "miAutomotiveDI_COP"
        /// menu item and by device changes.
        /// </summary>
        private PanelControlCoilOnPlug2Ch pcc2ch;
        private PanelControlCoilOnPlug4Ch pcc4ch;
        private PanelControlCoilOnPlugDemo pccDemo;

        /// <summary>
        /// The panel that is currently a child of this panel. Every swap uses it as the panel to
        /// remove, and every handler compares against it by reference. It stays null if the
        /// constructor's modification is neither Modification2Ch nor Modification4Ch, and it
        /// remains null until a handler assigns it.
        /// </summary>
        private Control addedControl;

        /// <summary>
        /// Builds all variants up front so that later swaps only move existing instances in and out
        /// of Controls. It then publishes them, adds the starting panel, and subscribes to events
        /// last, so every field is set before any handler can run.
        /// </summary>
        public PanelControl()
        {
            // Every panel is created here, including the ones that may never be shown for the
            // current modification. This way the handlers can compare and swap any of them without
            // null checks.
            pco2ch = new PanelControlOscilloscope2Ch();
            pco4ch = new PanelControlOscilloscope4Ch();
            pcoDemo = new PanelControlOscilloscopeDemo();

            pcs2ch = new PanelControlStream2Ch();
            pcs4ch = new PanelControlStream4Ch();
            pcsDemo = new PanelControlStreamDemo();

            pcv2ch = new PanelControlSlowVariable2Ch();
            pcv4ch = new PanelControlSlowVariable4Ch();
            pcvDemo = new PanelControlSlowVariableDemo();

            pcm2ch = new PanelControlMultimeter2Ch();
            pcm4ch = new PanelControlMultimeter4Ch();
            pcmDemo = new PanelControlMultimeterDemo();

            pcp2ch = new PanelControlSparkscope2Ch();
            pcp4ch = new PanelControlSparkscope4Ch();
            pcpDemo = new PanelControlSparkscopeDemo();

            pcd = new PanelControlDistributor();
            pcdDemo = new PanelControlDistributorDemo();

            pcw2ch = new PanelControlWastedSpark2Ch();
            pcw4ch = new PanelControlWastedSpark4Ch();
            pcwDemo = new PanelControlWastedSparkDemo();

            pcc2ch = new PanelControlCoilOnPlug2Ch();
            pcc4ch = new PanelControlCoilOnPlug4Ch();
            pccDemo = new PanelControlCoilOnPlugDemo();

            // These assignments go through the type name, so they fill static slots on
            // EventManager. Each slot gets the same instance this panel later adds and removes,
            // not a copy.
            EventManager.PanelControlOscilloscope2Ch = pco2ch;
            EventManager.PanelControlOscilloscope4Ch = pco4ch;
            EventManager.PanelControlOscilloscopeDemo = pcoDemo;

            EventManager.PanelControlStream2Ch = pcs2ch;
            EventManager.PanelControlStream4Ch = pcs4ch;
            EventManager.PanelControlStreamDemo = pcsDemo;

            EventManager.PanelControlSlowVariable2Ch = pcv2ch;
            EventManager.PanelControlSlowVariable4Ch = pcv4ch;
            EventManager.PanelControlSlowVariableDemo = pcvDemo;

            EventManager.PanelControlMultimeter2Ch = pcm2ch;
            EventManager.PanelControlMultimeter4Ch = pcm4ch;
            EventManager.PanelControlMultimeterDemo = pcmDemo;

            EventManager.PanelControlSparkscope2Ch = pcp2ch;
            EventManager.PanelControlSparkscope4Ch = pcp4ch;
            EventManager.PanelControlSparkscopeDemo = pcpDemo;

            EventManager.PanelControlDistributor = pcd;
            EventManager.PanelControlDistributorDemo = pcdDemo;

            EventManager.PanelControlWastedSpark2Ch = pcw2ch;
            EventManager.PanelControlWastedSpark4Ch = pcw4ch;
            EventManager.PanelControlWastedSparkDemo = pcwDemo;

            EventManager.PanelControlCoilOnPlug2Ch = pcc2ch;
            EventManager.PanelControlCoilOnPlug4Ch = pcc4ch;
            EventManager.PanelControlCoilOnPlugDemo = pccDemo;

            // The starting panel is always an oscilloscope variant, and it depends only on
            // AppModification. IsDemoMode is not consulted here, so the demo panel appears only
            // after a menu click or a device change. For any other modification, no child is added
            // and addedControl stays null.
            switch (AppMainForm.AppModification)
            {
                case Modification.Modification2Ch:
                    this.Controls.Add(pco2ch);
                    addedControl = pco2ch;
                    break;
                case Modification.Modification4Ch:
                    this.Controls.Add(pco4ch);
                    addedControl = pco4ch;
                    break;
                default: break;
            }

            // Subscribing after addedControl is set means the first handler call already sees the
            // starting panel. For example, in a 2Ch build, addedControl is pco2ch, and a device
            // change to DeviceDemo swaps it for pcoDemo.
            EventManager.MainMenuModesClick += EventManager_MainMenuModeClicked;
            EventManager.MainMenuAutomotiveClick += EventManager_MainMenuAutomotiveClicked;
            EventManager.SignalManagerDeviceChanged += EventManager_SignalManagerDeviceChanged;
        }

        /// <summary>
        /// Handles clicks in the modes menu. It finds the clicked item through the sender and shows
        /// the matching mode's panel. Inside each mode, IsDemoMode takes priority over
        /// AppModification, and the guard on addedControl makes clicking the mode that is already
        /// shown do nothing.
        /// </summary>
        private void EventManager_MainMenuModeClicked(object sender, EventArgs e)
        {
            // If the sender is not a ToolStripMenuItem, the as-cast yields null, the check below
            // fails, and the click is ignored.
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if (item != null)
            {
                // The choice depends on the item's Name string, so renaming a menu item in the
                // designer silently breaks this mapping. Names that match no case fall through and
                // leave the current panel in place.
                switch (item.Name)
                {
                    case "miModesOscilloscope":
                        // In demo mode, the demo variant is used whatever the hardware
                        // modification is.
                        if (AppMainForm.IsDemoMode)
                        {
                            // Without this guard, picking the mode already on screen would add and
                            // then remove the same control, and the panel would be left with no
                            // child.
                            if (addedControl != pcoDemo)
                            {
                                // The order matters. The new panel is added, then the old one is
                                // removed through addedControl, and only then is addedControl
                                // reassigned. Reassigning first would make the Remove call take
                                // away the panel that was just added.
                                this.Controls.Add(pcoDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pcoDemo;
                            }
                        }
                        else
                        {
                            // This switch has no default branch. When the modification is neither
                            // 2Ch nor 4Ch, the click does nothing outside demo mode.
                            switch (AppMainForm.AppModification)
                            {
                                case Modification.Modification2Ch:
                                    if (addedControl != pco2ch)
                                    {
                                        this.Controls.Add(pco2ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pco2ch;
                                    }
                                    break;
                                case Modification.Modification4Ch:
                                    if (addedControl != pco4ch)
                                    {
                                        this.Controls.Add(pco4ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pco4ch;
                                    }

                                    break;
                            }
                        }

                        break;
                    // Same pattern for stream mode: the demo variant when IsDemoMode is set,
                    // otherwise the 2Ch or 4Ch variant by modification. Each branch is guarded so
                    // the panel already shown is left alone.
                    case "miModesStream":
                        if (AppMainForm.IsDemoMode)
                        {
                            if (addedControl != pcsDemo)
                            {
                                this.Controls.Add(pcsDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pcsDemo;
                            }
                        }
                        else
                        {
                            switch (AppMainForm.AppModification)
                            {
                                case Modification.Modification2Ch:
                                    if (addedControl != pcs2ch)
                                    {
                                        this.Controls.Add(pcs2ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcs2ch;
                                    }
                                    break;
                                case Modification.Modification4Ch:
                                    if (addedControl != pcs4ch)
                                    {
                                        this.Controls.Add(pcs4ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcs4ch;
                                    }

                                    break;
                            }
                        }
                        break;
                    // Same pattern for slow-variable mode. For example, with IsDemoMode false,
                    // Modification4Ch, and pco4ch shown, a click adds pcv4ch, removes pco4ch, and
                    // sets addedControl to pcv4ch.
                    case "miModesSlowVariable":
                        if (AppMainForm.IsDemoMode)
                        {
                            if (addedControl != pcvDemo)
                            {
                                this.Controls.Add(pcvDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pcvDemo;
                            }
                        }
                        else
                        {
                            switch (AppMainForm.AppModification)
                            {
                                case Modification.Modification2Ch:
                                    if (addedControl != pcv2ch)
                                    {
                                        this.Controls.Add(pcv2ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcv2ch;
                                    }
                                    break;
                                case Modification.Modification4Ch:
                                    if (addedControl != pcv4ch)
                                    {
                                        this.Controls.Add(pcv4ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcv4ch;
                                    }

                                    break;
                            }
                        }
                        break;
                    // Same pattern for multimeter mode. This is the last mode this handler
                    // recognises.
                    case "miModesMultimeter":
                        if (AppMainForm.IsDemoMode)
                        {
                            if (addedControl != pcmDemo)
                            {
                                this.Controls.Add(pcmDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pcmDemo;
                            }
                        }
                        else
                        {
                            switch (AppMainForm.AppModification)
                            {
                                case Modification.Modification2Ch:
                                    if (addedControl != pcm2ch)
                                    {
                                        this.Controls.Add(pcm2ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcm2ch;
                                    }
                                    break;
                                case Modification.Modification4Ch:
                                    if (addedControl != pcm4ch)
                                    {
                                        this.Controls.Add(pcm4ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcm4ch;
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }

            return;
        }
        /// <summary>
        /// Handles clicks in the automotive menu with the same lookup-by-name approach as the modes
        /// handler. Sparkscope, wasted-spark and coil-on-plug pick a variant by IsDemoMode and then
        /// by AppModification. Distributor only chooses between its live and demo panels.
        /// </summary>
        private void EventManager_MainMenuAutomotiveClicked(object sender, EventArgs e)
        {
            // Senders that are not menu items are ignored, just as in the modes handler.
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if (item != null)
            {
                switch (item.Name)
                {
                    // Sparkscope: the demo variant when IsDemoMode is set, otherwise the variant
                    // for the current modification. The reference guard keeps a repeated click
                    // from emptying the panel.
                    case "miAutomotiveSparkscope":
                        if (AppMainForm.IsDemoMode)
                        {
                            if (addedControl != pcpDemo)
                            {
                                this.Controls.Add(pcpDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pcpDemo;
                            }
                        }
                        else
                        {
                            // Like the modes handler, this switch has no default. Other
                            // modifications leave the current panel in place when not in demo
                            // mode.
                            switch (AppMainForm.AppModification)
                            {
                                case Modification.Modification2Ch:
                                    if (addedControl != pcp2ch)
                                    {
                                        this.Controls.Add(pcp2ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcp2ch;
                                    }
                                    break;
                                case Modification.Modification4Ch:
                                    if (addedControl != pcp4ch)
                                    {
                                        this.Controls.Add(pcp4ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcp4ch;
                                    }

                                    break;
                            }
                        }
                        break;
                    // Distributor does not check AppModification. Outside demo mode it always
                    // shows the single pcd panel, on both 2Ch and 4Ch builds.
                    case "miAutomotiveDistributor":
                        if (AppMainForm.IsDemoMode)
                        {
                            if (addedControl != pcdDemo)
                            {
                                this.Controls.Add(pcdDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pcdDemo;
                            }
                        }
                        else
                        {
                            // The same guard as elsewhere: if pcd is already shown, adding and
                            // then removing it would leave the panel empty.
                            if (addedControl != pcd)
                            {
                                this.Controls.Add(pcd);
                                this.Controls.Remove(addedControl);
                                addedControl = pcd;
                            }
                        }
                        break;
                    // Wasted-spark mode follows the same three-way choice as sparkscope.
                    case "miAutomotiveDIS_WS":
                        if (AppMainForm.IsDemoMode)
                        {
                            if (addedControl != pcwDemo)
                            {
                                this.Controls.Add(pcwDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pcwDemo;
                            }
                        }
                        else
                        {
                            switch (AppMainForm.AppModification)
                            {
                                case Modification.Modification2Ch:
                                    if (addedControl != pcw2ch)
                                    {
                                        this.Controls.Add(pcw2ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcw2ch;
                                    }
                                    break;
                                case Modification.Modification4Ch:
                                    if (addedControl != pcw4ch)
                                    {
                                        this.Controls.Add(pcw4ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcw4ch;
                                    }

                                    break;
                            }
                        }
                        break;
                    // Coil-on-plug mode follows the same choice. It is the last item this handler
                    // recognises, and other names leave the panel unchanged.
                    case "miAutomotiveDI_COP":
                        if (AppMainForm.IsDemoMode)
                        {
                            if (addedControl != pccDemo)
                            {
                                this.Controls.Add(pccDemo);
                                this.Controls.Remove(addedControl);
                                addedControl = pccDemo;
                            }
                        }
                        else
                        {
                            switch (AppMainForm.AppModification)
                            {
                                case Modification.Modification2Ch:
                                    if (addedControl != pcc2ch)
                                    {
                                        this.Controls.Add(pcc2ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcc2ch;
                                    }
                                    break;
                                case Modification.Modification4Ch:
                                    if (addedControl != pcc4ch)
                                    {
                                        this.Controls.Add(pcc4ch);
                                        this.Controls.Remove(addedControl);
                                        addedControl = pcc4ch;
                                    }

                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reacts to a device status change by keeping the current mode and moving to the variant
        /// that fits the new device. It reads only e.Status, plus AppModification for None, and
        /// never IsDemoMode. The checks are separate ifs rather than else-ifs. This still swaps at
        /// most once per event, because the panel each branch switches to never matches a later
        /// condition in the same case.
        /// </summary>
        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            // Statuses that match none of these cases leave the shown panel unchanged.
            switch (e.Status)
            {
                // For a 2-channel device, any 4Ch or demo variant of the current mode is replaced
                // by its 2Ch variant. A panel that is already 2Ch matches no condition and stays.
                // For example, with pcsDemo shown, only the second if matches, and pcs2ch is added
                // in its place.
                case DeviceStatus.Device2Ch:
                    if (addedControl == pco4ch || addedControl == pcoDemo)
                    {
                        this.Controls.Add(pco2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pco2ch;
                    }
                    if (addedControl == pcs4ch || addedControl == pcsDemo)
                    {
                        this.Controls.Add(pcs2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcs2ch;
                    }
                    if (addedControl == pcv4ch || addedControl == pcvDemo)
                    {
                        this.Controls.Add(pcv2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcv2ch;
                    }
                    if (addedControl == pcm4ch || addedControl == pcmDemo)
                    {
                        this.Controls.Add(pcm2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcm2ch;
                    }
                    if (addedControl == pcp4ch || addedControl == pcpDemo)
                    {
                        this.Controls.Add(pcp2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcp2ch;
                    }
                    // Distributor has no 2Ch variant. Only the demo panel is swapped back to pcd,
                    // and pcd itself is left as it is.
                    if (addedControl == pcdDemo)
                    {
                        this.Controls.Add(pcd);
                        this.Controls.Remove(addedControl);
                        addedControl = pcd;
                    }
                    // Once the oscilloscope branch above has run, addedControl is pco2ch, which
                    // none of these later tests match. That is why the independent ifs cannot
                    // chain into a second swap.
                    if (addedControl == pcw4ch || addedControl == pcwDemo)
                    {
                        this.Controls.Add(pcw2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcw2ch;
                    }
                    if (addedControl == pcc4ch || addedControl == pccDemo)
                    {
                        this.Controls.Add(pcc2ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcc2ch;
                    }
                    break;
                // Mirror of the 2-channel case. Any 2Ch or demo variant becomes its 4Ch variant,
                // and panels already on 4Ch stay as they are.
                case DeviceStatus.Device4Ch:
                    if (addedControl == pco2ch || addedControl == pcoDemo)
                    {
                        this.Controls.Add(pco4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pco4ch;
                    }
                    if (addedControl == pcs2ch || addedControl == pcsDemo)
                    {
                        this.Controls.Add(pcs4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcs4ch;
                    }
                    if (addedControl == pcv2ch || addedControl == pcvDemo)
                    {
                        this.Controls.Add(pcv4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcv4ch;
                    }
                    if (addedControl == pcm2ch || addedControl == pcmDemo)
                    {
                        this.Controls.Add(pcm4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcm4ch;
                    }
                    if (addedControl == pcp2ch || addedControl == pcpDemo)
                    {
                        this.Controls.Add(pcp4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcp4ch;
                    }
                    // As in the 2-channel case, a shown distributor demo goes back to pcd, because
                    // pcd serves both device types.
                    if (addedControl == pcdDemo)
                    {
                        this.Controls.Add(pcd);
                        this.Controls.Remove(addedControl);
                        addedControl = pcd;
                    }
                    if (addedControl == pcw2ch || addedControl == pcwDemo)
                    {
                        this.Controls.Add(pcw4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcw4ch;
                    }
                    if (addedControl == pcc2ch || addedControl == pccDemo)
                    {
                        this.Controls.Add(pcc4ch);
                        this.Controls.Remove(addedControl);
                        addedControl = pcc4ch;
                    }
                    break;
                // For the demo device, every live variant of the current mode, whether 2Ch or 4Ch,
                // becomes that mode's demo panel. Demo panels already shown are left alone.
                case DeviceStatus.DeviceDemo:
                    if (addedControl == pco2ch || addedControl == pco4ch)
                    {
                        this.Controls.Add(pcoDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pcoDemo;
                    }
                    if (addedControl == pcs2ch || addedControl == pcs4ch)
                    {
                        this.Controls.Add(pcsDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pcsDemo;
                    }
                    if (addedControl == pcv2ch || addedControl == pcv4ch)
                    {
                        this.Controls.Add(pcvDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pcvDemo;
                    }
                    if (addedControl == pcm2ch || addedControl == pcm4ch)
                    {
                        this.Controls.Add(pcmDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pcmDemo;
                    }
                    if (addedControl == pcp2ch || addedControl == pcp4ch)
                    {
                        this.Controls.Add(pcpDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pcpDemo;
                    }
                    // The live distributor panel maps to its demo panel, the same way the 2Ch and
                    // 4Ch variants map for the other modes.
                    if (addedControl == pcd)
                    {
                        this.Controls.Add(pcdDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pcdDemo;
                    }
                    if (addedControl == pcw2ch || addedControl == pcw4ch)
                    {
                        this.Controls.Add(pcwDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pcwDemo;
                    }
                    if (addedControl == pcc2ch || addedControl == pcc4ch)
                    {
                        this.Controls.Add(pccDemo);
                        this.Controls.Remove(addedControl);
                        addedControl = pccDemo;
                    }
                    break;
                // With no device, the status itself does not say which variant to use. The handler
                // falls back to AppModification, and each branch repeats the matching Device2Ch or
                // Device4Ch logic, including leaving demo mode. Modifications other than 2Ch or
                // 4Ch get no case, so the panel stays unchanged.
                case DeviceStatus.None:
                    switch (AppMainForm.AppModification)
                    {
                        // Same checks as the Device2Ch case. For example, in a 2Ch build with
                        // pcmDemo shown, a change to None replaces it with pcm2ch.
                        case Modification.Modification2Ch:
                            if (addedControl == pco4ch || addedControl == pcoDemo)
                            {
                                this.Controls.Add(pco2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pco2ch;
                            }
                            if (addedControl == pcs4ch || addedControl == pcsDemo)
                            {
                                this.Controls.Add(pcs2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcs2ch;
                            }
                            if (addedControl == pcv4ch || addedControl == pcvDemo)
                            {
                                this.Controls.Add(pcv2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcv2ch;
                            }
                            if (addedControl == pcm4ch || addedControl == pcmDemo)
                            {
                                this.Controls.Add(pcm2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcm2ch;
                            }
                            if (addedControl == pcp4ch || addedControl == pcpDemo)
                            {
                                this.Controls.Add(pcp2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcp2ch;
                            }
                            // The distributor demo reverts to the single live panel, which has no
                            // modification-specific variant.
                            if (addedControl == pcdDemo)
                            {
                                this.Controls.Add(pcd);
                                this.Controls.Remove(addedControl);
                                addedControl = pcd;
                            }
                            if (addedControl == pcw4ch || addedControl == pcwDemo)
                            {
                                this.Controls.Add(pcw2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcw2ch;
                            }
                            if (addedControl == pcc4ch || addedControl == pccDemo)
                            {
                                this.Controls.Add(pcc2ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcc2ch;
                            }
                            break;
                        // Same checks as the Device4Ch case. For example, with pcwDemo shown, a
                        // change to None in a 4Ch build adds pcw4ch and removes pcwDemo.
                        case Modification.Modification4Ch:
                            if (addedControl == pco2ch || addedControl == pcoDemo)
                            {
                                this.Controls.Add(pco4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pco4ch;
                            }
                            if (addedControl == pcs2ch || addedControl == pcsDemo)
                            {
                                this.Controls.Add(pcs4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcs4ch;
                            }
                            if (addedControl == pcv2ch || addedControl == pcvDemo)
                            {
                                this.Controls.Add(pcv4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcv4ch;
                            }
                            if (addedControl == pcm2ch || addedControl == pcmDemo)
                            {
                                this.Controls.Add(pcm4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcm4ch;
                            }
                            if (addedControl == pcp2ch || addedControl == pcpDemo)
                            {
                                this.Controls.Add(pcp4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcp4ch;
                            }
                            // This resolves the same way as in the 2Ch branch. The distributor
                            // demo always reverts to pcd, whatever the modification.
                            if (addedControl == pcdDemo)
                            {
                                this.Controls.Add(pcd);
                                this.Controls.Remove(addedControl);
                                addedControl = pcd;
                            }
                            if (addedControl == pcw2ch || addedControl == pcwDemo)
                            {
                                this.Controls.Add(pcw4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcw4ch;
                            }
                            if (addedControl == pcc2ch || addedControl == pccDemo)
                            {
                                this.Controls.Add(pcc4ch);
                                this.Controls.Remove(addedControl);
                                addedControl = pcc4ch;
                            }
                            break;
                    }
                    break;
            }
        }
    }
}
