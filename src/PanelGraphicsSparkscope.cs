using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsSparkscope2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsSparkscope4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsSparkscopeDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
}
