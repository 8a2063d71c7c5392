using System;

namespace IXVOTIX
{
    /// <summary>
    /// The oscilloscope view: the grid, one trace per active channel of the last valid packet,
    /// the trigger point and level markers of the synchro channel and the 720° phase markers.
    /// It records the state of its own variant's control/tools panel only.
    /// </summary>
    public class PanelGraphicsOscilloscope : PanelGraphicsBase
    {
        #region Constructors

        protected PanelGraphicsOscilloscope(int channelCount, Type controlPanelType, Type toolsPanelType)
            : base(channelCount, controlPanelType, toolsPanelType)
        {
            IsTriggerMarkersEnabled = true;

            EventManager.PanelControlOscilloscopeSignalChanged += (s, e) => { if (IsOwnControl(s)) SetSignal(e); };
            EventManager.PanelControlOscilloscopeActiveChanged += (s, e) => { if (IsOwnControl(s)) SetActive(e); };
            EventManager.PanelControlOscilloscopeInvertChanged += (s, e) => { if (IsOwnControl(s)) SetInvert(e); };
            EventManager.PanelControlOscilloscopeSynchroChanged += (s, e) => { if (IsOwnControl(s)) SetSynchro(e); };
            EventManager.PanelToolsOscilloscopePhaseClick += (s, e) => { if (IsEventHandlersEnabled && IsOwnTools(s)) TogglePhaseMarkers(); };
            EventManager.SignalManagerMeasurementData += (s, e) => { if (IsEventHandlersEnabled) SetTraces(e.Packet); };
        }

        #endregion
    }

    public class PanelGraphicsOscilloscope2Ch : PanelGraphicsOscilloscope
    {
        public PanelGraphicsOscilloscope2Ch() : base(2, typeof(PanelControlOscilloscope2Ch), typeof(PanelToolsOscilloscope)) { }
    }

    public class PanelGraphicsOscilloscope4Ch : PanelGraphicsOscilloscope
    {
        public PanelGraphicsOscilloscope4Ch() : base(4, typeof(PanelControlOscilloscope4Ch), typeof(PanelToolsOscilloscope)) { }
    }

    public class PanelGraphicsOscilloscopeDemo : PanelGraphicsOscilloscope
    {
        public PanelGraphicsOscilloscopeDemo() : base(4, typeof(PanelControlOscilloscopeDemo), typeof(PanelToolsOscilloscopeDemo))
        {
            DemoMark = AppStrings.DemoText;
        }
    }
}
