/*
 * Coil-on-plug ignition graphics views in 2-channel, 4-channel and Demo variants. The shared
 * constructor subscribes to the coil-on-plug panel events. Through IsOwnControl and IsOwnTools it
 * applies only the events sent by its own variant's control or tools panel type. This lets several
 * views listen to the same static events without taking each other's settings.
 */
using System;

namespace IXVOTIX
{
    /// <summary>
    /// The DI coil-on-plug ignition views; each records the state of its own variant's
    /// control/tools panel only.
    /// </summary>
    public abstract class PanelGraphicsCoilOnPlug : PanelGraphicsIgnition
    {
        protected PanelGraphicsCoilOnPlug(int channelCount, Type controlPanelType, Type toolsPanelType)
            : base(channelCount, controlPanelType, toolsPanelType)
        {
            EventManager.PanelControlCoilOnPlugSignalChanged += (s, e) => { if (IsOwnControl(s)) SetSignal(e); };
            EventManager.PanelControlCoilOnPlugTimeChanged += (s, e) => { if (IsOwnControl(s)) SetTime(e); };
            EventManager.PanelControlCoilOnPlugSynchroChanged += (s, e) => { if (IsOwnControl(s)) SetSynchro(e); };
            EventManager.PanelControlCoilOnPlugInvertChanged += (s, e) => { if (IsOwnControl(s)) SetInvert(e); };
            EventManager.PanelToolsCoilOnPlugViewChanged += (s, e) => { if (IsOwnTools(s)) SetView(e); };
        }
    }

    public class PanelGraphicsCoilOnPlug2Ch : PanelGraphicsCoilOnPlug
    {
        /// <summary>
        /// A channel count of 2 gives two Parade columns or Raster bands, labelled A and B. The
        /// 4-channel and Demo views use four areas, labelled 1 to 4.
        /// </summary>
        public PanelGraphicsCoilOnPlug2Ch() : base(2, typeof(PanelControlCoilOnPlug2Ch), typeof(PanelToolsCoilOnPlug2Ch)) { }
    }

    public class PanelGraphicsCoilOnPlug4Ch : PanelGraphicsCoilOnPlug
    {
        public PanelGraphicsCoilOnPlug4Ch() : base(4, typeof(PanelControlCoilOnPlug4Ch), typeof(PanelToolsCoilOnPlug4Ch)) { }
    }

    public class PanelGraphicsCoilOnPlugDemo : PanelGraphicsCoilOnPlug
    {
        public PanelGraphicsCoilOnPlugDemo() : base(4, typeof(PanelControlCoilOnPlugDemo), typeof(PanelToolsCoilOnPlugDemo))
        {
            // OnPaint draws this text in the top right corner of the grid whenever it is not null.
            DemoMark = AppStrings.DemoText;
        }
    }
}
