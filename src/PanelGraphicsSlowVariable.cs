using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsSlowVariable2Ch : Panel { }
    public class PanelGraphicsSlowVariable4Ch : Panel { }
    public class PanelGraphicsSlowVariableDemo : Panel { }
}
