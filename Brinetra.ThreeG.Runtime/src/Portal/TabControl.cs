using System.Windows.Forms;

namespace Brinetra.ThreeG.Runtime.Portal
{
    /// <summary>
    /// One entry of the host's TabControlList: the plug-in control placed on a navigator page,
    /// the index of that page and the configured tab name.
    /// </summary>
    public class TabControl
    {
        public void Init(Control control, int tabNumber)
        {
            Control = control;
            TabNumber = tabNumber;
        }

        public Control Control { get; private set; }

        public int TabNumber { get; private set; }

        public string Name { get; set; }
    }
}
