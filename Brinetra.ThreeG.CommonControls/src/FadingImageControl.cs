/*
 * An internal class with only an empty constructor and an empty private method.
 */
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls
{
    class FadingImageControl
    {
        public FadingImageControl()
        {
        }

        private void InitializeComponent()
        {
            
        }

    }
}
