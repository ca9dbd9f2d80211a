// Stand-in for the Krypton Toolkit and Navigator enumerations (ComponentFactory.Krypton.*) that
// the controls (004) and the portal (009) name, in code or in their look-and-feel settings.
using System;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Declares the Krypton Toolkit and Navigator enumerations by member name only, with no
    /// behaviour attached. In the PaletteDrawBorders flag set, All combines the four side bits and
    /// Inherit is the separate bit 16.
    /// </summary>
    public enum PaletteModeManager { ProfessionalSystem, ProfessionalOffice2003, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black, SparkleBlue, Custom }
    public enum InheritBool { Inherit = -1, False = 0, True = 1 }
    public enum VisualOrientation { Top, Bottom, Left, Right }
    public enum PaletteColorStyle { Inherit, Solid, Switch25, Switch33, Switch50, Switch90, Linear, Rounded, RoundedSkinner, Sigma, HalfCut, QuarterPhase, OneNote, TwoColorVerticalLarge }
    public enum PaletteRelativeAlign { Inherit = -1, Near = 0, Center = 1, Far = 2 }
    public enum PaletteRectangleAlign { Inherit, Local, Control, Form }
    public enum TabBorderStyle { SquareEqualSmall, SquareEqualMedium, RoundedEqualSmall, RoundedEqualMedium, RoundedOutsizeSmall, OneNote }
    public enum PaletteImageStyle { Inherit, Stretch, CenterLeft, CenterMiddle, Tile, TileFlipX, TileFlipY, TileFlipXY }
    public enum PaletteBackStyle { PanelClient, PanelAlternate, ButtonStandalone, ButtonForm, ControlClient, HeaderPrimary, FormMain }
    public enum LabelStyle { NormalControl, NormalPanel, TitleControl, TitlePanel, BoldControl, BoldPanel, PanelClient }
    public enum ButtonOrientation { Auto, FixedTop, FixedBottom, FixedLeft, FixedRight }

    [Flags]
    public enum PaletteDrawBorders { Inherit = 16, None = 0, Top = 1, Bottom = 2, Left = 4, Right = 8, All = Top | Bottom | Left | Right }
}

namespace ComponentFactory.Krypton.Navigator
{
    public enum NavigatorMode { BarTabGroup, BarTabOnly, BarCheckButtonGroupInside, BarCheckButtonGroupOutside, BarCheckButtonOnly, HeaderBarCheckButtonGroup, Panel }
    public enum ButtonDisplay { Hide, ShowDisabled, ShowEnabled, Logic }
    public enum ButtonDisplayLogic { None, Context, NextPrevious, ContextNextPrevious }
    public enum BarMultiline { Singleline, Multiline, Shrinkline, Expandline }
    public enum BarItemSizing { Individual, SameHeight, SameWidth, SameWidthAndHeight }
    public enum CloseButtonAction { None, RemovePage, RemovePageAndDispose, HidePage }
    public enum MapKryptonPageText { None, Text, TextTitle, TitleText, ToolTipTitle }
}

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteGraphicsHint { Inherit, None, AntiAlias }
}
