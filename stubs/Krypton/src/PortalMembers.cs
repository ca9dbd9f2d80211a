// Stand-in for the Krypton members only the portal host (009 Portal/Host) uses: the navigator's
// inner padding and the status header's palette. Kept apart from the other stub files.
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    public partial class KryptonNavigator
    {
        /// <summary>Space between the navigator's edge and its pages (the tab control's own Padding is the tab-text padding).</summary>
        public new Padding Padding
        {
            get { return ((Control)this).Padding; }
            set { ((Control)this).Padding = value; }
        }
    }
}

namespace ComponentFactory.Krypton.Toolkit
{
    public partial class KryptonHeader
    {
        private PaletteTriple _stateCommon;

        /// <summary>The header's background, border and text colours; the background colour is the label's.</summary>
        public PaletteTriple StateCommon
        {
            get { return _stateCommon ?? (_stateCommon = new PaletteTriple(this)); }
        }
    }
}
