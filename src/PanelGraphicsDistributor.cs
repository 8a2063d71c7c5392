using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsDistributor : Panel { public event TriggerChangedEventHandler TriggerChanged; }
    public class PanelGraphicsDistributorDemo : Panel { public event TriggerChangedEventHandler TriggerChanged; }
}
