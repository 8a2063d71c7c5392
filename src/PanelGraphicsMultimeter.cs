using System.Windows.Forms;

namespace IXVOTIX
{
    // Placeholder until this family of graphics panels is written
    public class PanelGraphicsMultimeter2Ch : Panel { }
    public class PanelGraphicsMultimeter4Ch : Panel { }
    public class PanelGraphicsMultimeterDemo : Panel { }
}
