using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsCoilOnPlug2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsCoilOnPlug4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsCoilOnPlugDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
}
