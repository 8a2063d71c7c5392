using System; using System.Windows.Forms; namespace IXVOTIX {
public class PanelGraphicsOscilloscope2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsOscilloscope4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsOscilloscopeDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsSparkscope2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsSparkscope4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsSparkscopeDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsWastedSpark2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsWastedSpark4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsWastedSparkDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsCoilOnPlug2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsCoilOnPlug4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsCoilOnPlugDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsStream2Ch : Panel { }
public class PanelGraphicsStream4Ch : Panel { }
public class PanelGraphicsStreamDemo : Panel { }
public class PanelGraphicsSlowVariable2Ch : Panel { }
public class PanelGraphicsSlowVariable4Ch : Panel { }
public class PanelGraphicsSlowVariableDemo : Panel { }
public class PanelGraphicsMultimeter2Ch : Panel { }
public class PanelGraphicsMultimeter4Ch : Panel { }
public class PanelGraphicsMultimeterDemo : Panel { }
public class PanelGraphicsDistributor : Panel { public event TriggerChangedEventHandler TriggerChanged; }
public class PanelGraphicsDistributorDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
}
