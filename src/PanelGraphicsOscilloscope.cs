using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsOscilloscope2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsOscilloscope4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsOscilloscopeDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
}
