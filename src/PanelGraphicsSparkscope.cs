using System;

namespace IXVOTIX
{
    /// <summary>
    /// The sparkscope view: the ignition and injector signals drawn as the oscilloscope view draws
    /// them (kV and current ranges of the sparkscope control panels), the trigger point and level
    /// markers of the synchro channel and the 720° phase markers. It records the state of its own
    /// variant's control/tools panel only.
    /// </summary>
    public class PanelGraphicsSparkscope : PanelGraphicsBase
    {
        #region Constructors

        protected PanelGraphicsSparkscope(int channelCount, Type controlPanelType, Type toolsPanelType)
            : base(channelCount, controlPanelType, toolsPanelType)
        {
            IsTriggerMarkersEnabled = true;

            EventManager.PanelControlSparkscopeSignalChanged += (s, e) => { if (IsOwnControl(s)) SetSignal(e); };
            EventManager.PanelControlSparkscopeActiveChanged += (s, e) => { if (IsOwnControl(s)) SetActive(e); };
            EventManager.PanelControlSparkscopeInvertChanged += (s, e) => { if (IsOwnControl(s)) SetInvert(e); };
            EventManager.PanelControlSparkscopeSynchroChanged += (s, e) => { if (IsOwnControl(s)) SetSynchro(e); };
            EventManager.PanelToolsSparkscopePhaseClick += (s, e) => { if (IsEventHandlersEnabled && IsOwnTools(s)) TogglePhaseMarkers(); };
            EventManager.SignalManagerMeasurementData += (s, e) => { if (IsEventHandlersEnabled) SetTraces(e.Packet); };
        }

        #endregion
    }

    public class PanelGraphicsSparkscope2Ch : PanelGraphicsSparkscope
    {
        public PanelGraphicsSparkscope2Ch() : base(2, typeof(PanelControlSparkscope2Ch), typeof(PanelToolsSparkscope)) { }
    }

    public class PanelGraphicsSparkscope4Ch : PanelGraphicsSparkscope
    {
        public PanelGraphicsSparkscope4Ch() : base(4, typeof(PanelControlSparkscope4Ch), typeof(PanelToolsSparkscope)) { }
    }

    public class PanelGraphicsSparkscopeDemo : PanelGraphicsSparkscope
    {
        public PanelGraphicsSparkscopeDemo() : base(4, typeof(PanelControlSparkscopeDemo), typeof(PanelToolsSparkscopeDemo))
        {
            DemoMark = AppStrings.DemoText;
        }
    }
}
