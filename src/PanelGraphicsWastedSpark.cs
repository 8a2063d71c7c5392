using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsWastedSpark2Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsWastedSpark4Ch : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsWastedSparkDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
}
