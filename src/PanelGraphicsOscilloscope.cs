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

            EventManager.PanelControlOscilloscopeSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlOscilloscopeSignalChanged);
            EventManager.PanelControlOscilloscopeActiveChanged += new ActiveChangedEventHandler(EventManager_PanelControlOscilloscopeActiveChanged);
            EventManager.PanelControlOscilloscopeInvertChanged += new InvertChangedEventHandler(EventManager_PanelControlOscilloscopeInvertChanged);
            EventManager.PanelControlOscilloscopeSynchroChanged += new SynchroChangedEventHandler(EventManager_PanelControlOscilloscopeSynchroChanged);
            EventManager.PanelToolsOscilloscopePhaseClick += new EventHandler(EventManager_PanelToolsOscilloscopePhaseClick);
            EventManager.SignalManagerMeasurementData += new MeasurementDataEventHandler(EventManager_SignalManagerMeasurementData);
        }

        #endregion

        #region Private Methods

        private void EventManager_PanelControlOscilloscopeSignalChanged(object sender, SignalChangedEventArgs e)
        {
            if (IsOwnControl(sender))
                SetSignal(e);
        }

        private void EventManager_PanelControlOscilloscopeActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            if (IsOwnControl(sender))
                SetActive(e);
        }

        private void EventManager_PanelControlOscilloscopeInvertChanged(object sender, InvertChangedEventArgs e)
        {
            if (IsOwnControl(sender))
                SetInvert(e);
        }

        private void EventManager_PanelControlOscilloscopeSynchroChanged(object sender, SynchroChangedEventArgs e)
        {
            if (IsOwnControl(sender))
                SetSynchro(e);
        }

        private void EventManager_PanelToolsOscilloscopePhaseClick(object sender, EventArgs e)
        {
            if (IsEventHandlersEnabled && IsOwnTools(sender))
                TogglePhaseMarkers();
        }

        private void EventManager_SignalManagerMeasurementData(object sender, MeasurementDataEventArgs e)
        {
            if (IsEventHandlersEnabled)
                SetTraces(e.Packet);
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
