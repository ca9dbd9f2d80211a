// Stand-in for the Krypton Toolkit palette state objects (ComponentFactory.Krypton.Toolkit):
// the StateCommon/StateNormal/... values the controls (004) and the portal (009) set. Values set
// on a control's own state are applied to the WinForms control underneath (colours, font, images).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>Applies palette values to the WinForms control that shows them (null: stored only).</summary>
    internal static class Apply
    {
        internal static void ForeColor(Control owner, Color value) { if (owner != null && !value.IsEmpty) owner.ForeColor = value; }
        internal static void Font(Control owner, Font value) { if (owner != null && value != null) owner.Font = value; }
        /// <summary>
        /// Only fully opaque colours reach the WinForms control here, because a translucent
        /// BackColor set on most WinForms controls throws; Krypton paints any palette colour
        /// itself.
        /// </summary>
        internal static void BackColor(Control owner, Color value) { if (owner != null && value.A == 255) owner.BackColor = value; }
    }

    public class PaletteBack
    {
        private readonly Control _owner;
        private Color _color1;
        private Image _image;
        public PaletteBack() { }
        internal PaletteBack(Control owner) { _owner = owner; }
        public Color Color1 { get { return _color1; } set { _color1 = value; Apply.BackColor(_owner, value); } }
        public Color Color2 { get; set; }
        public PaletteColorStyle ColorStyle { get; set; }
        public float ColorAngle { get; set; }
        public PaletteRectangleAlign ColorAlign { get; set; }
        public InheritBool Draw { get; set; }
        public PaletteGraphicsHint GraphicsHint { get; set; }
        public Image Image { get { return _image; } set { _image = value; if (_owner != null) _owner.BackgroundImage = value; } }
        public PaletteImageStyle ImageStyle { get; set; }
        public PaletteRectangleAlign ImageAlign { get; set; }
    }

    /// <summary>
    /// Border values are only stored in this stub, unlike Krypton, which draws the border from
    /// them.
    /// </summary>
    public class PaletteBorder
    {
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public PaletteColorStyle ColorStyle { get; set; }
        public InheritBool Draw { get; set; }
        public PaletteDrawBorders DrawBorders { get; set; }
        public int Rounding { get; set; }
        public int Width { get; set; }
    }

    public class PaletteContentText
    {
        private readonly Control _owner;
        private Color _color1;
        private Font _font;
        public PaletteContentText() { }
        internal PaletteContentText(Control owner) { _owner = owner; }
        public Color Color1 { get { return _color1; } set { _color1 = value; Apply.ForeColor(_owner, value); } }
        public Color Color2 { get; set; }
        public PaletteColorStyle ColorStyle { get; set; }
        public Font Font { get { return _font; } set { _font = value; Apply.Font(_owner, value); } }
        public PaletteRelativeAlign TextH { get; set; }
        public PaletteRelativeAlign TextV { get; set; }
    }

    public class PaletteContentImage
    {
        public PaletteRelativeAlign ImageH { get; set; }
    }

    /// <summary>Content of a control: its text (ShortText), and for labels and text boxes the text colour and font directly.</summary>
    public class PaletteContent : PaletteContentText
    {
        private readonly Control _owner;
        public PaletteContent() : this(null) { }
        internal PaletteContent(Control owner) : base(owner)
        {
            _owner = owner;
            ShortText = new PaletteContentText(owner);
            Image = new PaletteContentImage();
        }
        public PaletteContentText ShortText { get; private set; }
        public PaletteContentImage Image { get; private set; }
        public Padding Padding { get; set; }
        public InheritBool DrawFocus { get; set; }
        public Color TextColor { get { return Color1; } set { Color1 = value; } }
    }

    public class PaletteTriple
    {
        public PaletteTriple() : this(null) { }
        internal PaletteTriple(Control owner)
        {
            Back = new PaletteBack(owner);
            Border = new PaletteBorder();
            Content = new PaletteContent(owner);
        }
        public PaletteBack Back { get; private set; }
        public PaletteBorder Border { get; private set; }
        public PaletteContent Content { get; private set; }
    }

    /// <summary>Button images shown in the checked states.</summary>
    public class ImageStates
    {
        public Image ImageCheckedNormal { get; set; }
        public Image ImageCheckedPressed { get; set; }
        public Image ImageCheckedTracking { get; set; }
    }

    /// <summary>The values a control shows: its text (Text or Heading), extra text, description and image.</summary>
    public class ContentValues
    {
        private readonly Action<string> _setText;
        private readonly Action<Image> _setImage;
        private string _text, _heading, _description;
        private Image _image;
        public ContentValues() { }
        internal ContentValues(Action<string> setText, Action<Image> setImage) { _setText = setText; _setImage = setImage; ImageStates = new ImageStates(); }
        public string Text { get { return _text; } set { _text = value; if (_setText != null) _setText(value); } }
        public string Heading { get { return _heading; } set { _heading = value; if (_setText != null) _setText(value); } }
        /// <summary>
        /// Krypton draws the description as separate text; this stub writes heading and description
        /// into the control's single Text, and a later Heading set replaces both.
        /// </summary>
        public string Description { get { return _description; } set { _description = value; if (_setText != null && !string.IsNullOrEmpty(value)) _setText(_heading + "  " + value); } }
        public string ExtraText { get; set; }
        public Image Image { get { return _image; } set { _image = value; if (_setImage != null) _setImage(value); } }
        public ImageStates ImageStates { get; private set; }
    }

    /// <summary>The combo box's drop-down list background.</summary>
    public class PaletteComboBoxState
    {
        internal PaletteComboBoxState(Control owner) { DropBack = new PaletteBack(owner); }
        public PaletteBack DropBack { get; private set; }
    }
}
