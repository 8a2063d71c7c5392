using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsStream2Ch : Panel { }
    public class PanelGraphicsStream4Ch : Panel { }
    public class PanelGraphicsStreamDemo : Panel { }
}
