// Stand-in for the Krypton Toolkit controls (ComponentFactory.Krypton.Toolkit), each built on the
// WinForms control it draws like: only the members the controls (004) and the portal (009) use.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// An empty form in this stub, whereas Krypton's KryptonForm draws its own window chrome from
    /// the palette.
    /// </summary>
    public class KryptonForm : Form { }

    /// <summary>Holds the palette mode the application draws with.</summary>
    public class KryptonManager : Component
    {
        public KryptonManager() { }
        public KryptonManager(IContainer container) { container.Add(this); }
        public static PaletteModeManager CurrentGlobalPaletteMode { get; private set; }
        /// <summary>
        /// Setting the mode only stores it here; in Krypton it restyles every control drawn with
        /// the global palette.
        /// </summary>
        public PaletteModeManager GlobalPaletteMode { get { return CurrentGlobalPaletteMode; } set { CurrentGlobalPaletteMode = value; } }
    }

    public class KryptonPalette : Component { }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(); }
        public KryptonPanel() { StateCommon = new PaletteBack(this); }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteBack StateCommon { get; private set; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel() { AutoSize = true; StateCommon = new PaletteContent(this); Values = new ContentValues(t => Text = t, i => Image = i); }
        public PaletteContent StateCommon { get; private set; }
        public ContentValues Values { get; private set; }
    }

    public class KryptonWrapLabel : Label
    {
        public KryptonWrapLabel() { StateCommon = new PaletteContent(this); }
        public PaletteContent StateCommon { get; private set; }
    }

    public partial class KryptonHeader : Label
    {
        public KryptonHeader() { TextAlign = ContentAlignment.MiddleLeft; Values = new ContentValues(t => Text = t, i => Image = i); }
        public ContentValues Values { get; private set; }
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox() { StateCommon = new PaletteContent(this); Values = new ContentValues(t => Text = t, null); }
        public PaletteContent StateCommon { get; private set; }
        public ContentValues Values { get; private set; }
    }

    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            Values = new ContentValues(t => Text = t, i => Image = i);
            StateCommon = new PaletteTriple(this);
            StateNormal = new PaletteTriple(this);
            // The disabled, pressed and tracking states get no owner, so their values are stored
            // but never shown, unlike Krypton, which draws the button with them in those states.
            StateDisabled = new PaletteTriple();
            StatePressed = new PaletteTriple();
            StateTracking = new PaletteTriple();
        }
        public ContentValues Values { get; private set; }
        public PaletteTriple StateCommon { get; private set; }
        public PaletteTriple StateNormal { get; private set; }
        public PaletteTriple StateDisabled { get; private set; }
        public PaletteTriple StatePressed { get; private set; }
        public PaletteTriple StateTracking { get; private set; }
        public int DirtyPaletteCounter { get; set; }
    }

    public class KryptonTextBox : TextBox
    {
        public KryptonTextBox() { StateCommon = new PaletteTriple(this); }
        public PaletteTriple StateCommon { get; private set; }
    }

    public class KryptonRichTextBox : RichTextBox { }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }
        public KryptonComboBox() { StateCommon = new PaletteComboBoxState(this); }
        public PaletteBackStyle DropBackStyle { get; set; }
        public PaletteComboBoxState StateCommon { get; private set; }
    }

    /// <summary>A group box whose child controls go in its Panel.</summary>
    public class KryptonGroupBox : GroupBox, ISupportInitialize
    {
        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(); }
        public KryptonGroupBox()
        {
            Panel = new KryptonPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel);
            StateCommon = new PaletteTriple(this);
            Values = new ContentValues(t => Text = t, null);
        }
        public KryptonPanel Panel { get; private set; }
        public LabelStyle CaptionStyle { get; set; }
        public PaletteTriple StateCommon { get; private set; }
        public ContentValues Values { get; private set; }
    }
}

namespace Krypton.Toolkit { internal static class NamespaceHolder { } }
namespace Krypton.Navigator { internal static class NamespaceHolder { } }
