/*
 * The four-channel distributor ignition view and its Demo variant. The public constructor binds
 * the view to the distributor control and tools panel types. The protected constructor lets the
 * Demo subclass pass its own panel types, so each view answers only its own panels' events.
 */
using System;

namespace IXVOTIX
{
    /// <summary>
    /// The distributor ignition view (one panel for both devices, and Demo); it records the
    /// state of its own variant's control/tools panel only.
    /// </summary>
    public class PanelGraphicsDistributor : PanelGraphicsIgnition
    {
        public PanelGraphicsDistributor() : this(typeof(PanelControlDistributor), typeof(PanelToolsDistributor)) { }

        protected PanelGraphicsDistributor(Type controlPanelType, Type toolsPanelType)
            : base(4, controlPanelType, toolsPanelType)
        {
            EventManager.PanelControlDistributorSignalChanged += (s, e) => { if (IsOwnControl(s)) SetSignal(e); };
            EventManager.PanelControlDistributorTimeChanged += (s, e) => { if (IsOwnControl(s)) SetTime(e); };
            EventManager.PanelControlDistributorSynchroChanged += (s, e) => { if (IsOwnControl(s)) SetSynchro(e); };
            EventManager.PanelControlDistributorInvertChanged += (s, e) => { if (IsOwnControl(s)) SetInvert(e); };
            EventManager.PanelToolsDistributorViewChanged += (s, e) => { if (IsOwnTools(s)) SetView(e); };
        }
    }

    public class PanelGraphicsDistributorDemo : PanelGraphicsDistributor
    {
        public PanelGraphicsDistributorDemo() : base(typeof(PanelControlDistributorDemo), typeof(PanelToolsDistributorDemo))
        {
            // When DemoMark is not null, OnPaint draws the text in the grid's top right corner.
            DemoMark = AppStrings.DemoText;
        }
    }
}
