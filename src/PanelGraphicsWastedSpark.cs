/*
 * Declares the abstract wasted-spark ignition view and its two-channel, four-channel and demo
 * variants. They differ in channel count, in the control and tools panel types whose events they
 * accept and, for the demo, in the demo mark.
 */
using System;

namespace IXVOTIX
{
    /// <summary>
    /// The DIS wasted-spark ignition views; each records the state of its own variant's
    /// control/tools panel only.
    /// </summary>
    public abstract class PanelGraphicsWastedSpark : PanelGraphicsIgnition
    {
        protected PanelGraphicsWastedSpark(int channelCount, Type controlPanelType, Type toolsPanelType)
            : base(channelCount, controlPanelType, toolsPanelType)
        {
            // Signal, time, synchro and invert changes are applied only when the sender is this
            // variant's control panel. View changes are applied only when it is this variant's
            // tools panel.
            EventManager.PanelControlWastedSparkSignalChanged += (s, e) => { if (IsOwnControl(s)) SetSignal(e); };
            EventManager.PanelControlWastedSparkTimeChanged += (s, e) => { if (IsOwnControl(s)) SetTime(e); };
            EventManager.PanelControlWastedSparkSynchroChanged += (s, e) => { if (IsOwnControl(s)) SetSynchro(e); };
            EventManager.PanelControlWastedSparkInvertChanged += (s, e) => { if (IsOwnControl(s)) SetInvert(e); };
            EventManager.PanelToolsWastedSparkViewChanged += (s, e) => { if (IsOwnTools(s)) SetView(e); };
        }
    }

    public class PanelGraphicsWastedSpark2Ch : PanelGraphicsWastedSpark
    {
        public PanelGraphicsWastedSpark2Ch() : base(2, typeof(PanelControlWastedSpark2Ch), typeof(PanelToolsWastedSpark2Ch)) { }
    }

    public class PanelGraphicsWastedSpark4Ch : PanelGraphicsWastedSpark
    {
        public PanelGraphicsWastedSpark4Ch() : base(4, typeof(PanelControlWastedSpark4Ch), typeof(PanelToolsWastedSpark4Ch)) { }
    }

    public class PanelGraphicsWastedSparkDemo : PanelGraphicsWastedSpark
    {
        public PanelGraphicsWastedSparkDemo() : base(4, typeof(PanelControlWastedSparkDemo), typeof(PanelToolsWastedSparkDemo))
        {
            // Only the demo variant sets a mark, the demo text.
            DemoMark = AppStrings.DemoText;
        }
    }
}
