/*
 * Supplies the host window's look-and-feel settings for a Krypton-based UI by reading named keys
 * from the application's appSettings each time a setting property is read. A single shared
 * instance is exposed through Instance. Most getters fetch one key, parse it as a bool, int, enum,
 * size or RGB colour, store the result in a backing field and return it, so the fields hold only
 * the latest value and are never used as a cache. Any parsing failure, including a missing key, is
 * swallowed and replaced by a fixed fallback in the getter's catch block. Sizes and colours go
 * through the two private helpers at the end, and their exceptions surface in the calling getter's
 * catch.
 */
#region Namespaces

using System;
using Brinetra.ThreeG.Utilities;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using System.Drawing;
using Brinetra.ThreeG.Utilities.Conversion;

#endregion

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    /// <summary>
    /// Every public setting is a read-only property whose getter goes back to
    /// ConfigurationManager.AppSettings. The .NET configuration system caches that section per
    /// process, so edits to the config file on disk are not seen until the appSettings section is
    /// refreshed.
    /// </summary>
    public class LookFeel
    {

        /// <summary>
        /// These initial sizes match the fallbacks in HostMinSize and HostMaxSize. Both getters
        /// overwrite the fields on every read, so the initializers only matter to code that reads
        /// the protected fields before either getter has run.
        /// </summary>
        protected Size _hostMinSize = new Size(1024, 768);
        protected Size _hostMaxSize = new Size(1600, 900);
        /// <summary>
        /// Starts true, the same value ErrorFormSlide falls back to when its key is missing or is
        /// not a valid boolean.
        /// </summary>
        protected bool _errorFormSlide = true;
        /// <summary>
        /// Private backing fields like this one hold only the last value their getter computed;
        /// nothing in this class reads them except the getter that has just written them.
        /// </summary>
        private bool _hostResizeable;
        private Color _hostDarkColour;
        private Color _hostLightColour;


        #region SingletonInit
        /// <summary>
        /// Created by the static field initializer when the type is first initialized; because the
        /// constructor is private, this is the only instance the class creates.
        /// </summary>
        private static readonly LookFeel instance = new LookFeel();

        /// <summary>
        /// Private, so callers must go through Instance. It does no work, because every setting is
        /// read lazily by its own property getter.
        /// </summary>
        private LookFeel()
        {
        }

        /// <summary>
        /// Every caller shares this one object. Its getters re-read configuration on each access,
        /// so there is no setup call a caller has to make first.
        /// </summary>
        public static LookFeel Instance
        {
            // Makes the debugger step over this trivial getter instead of into it.
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return instance;
            }
        }
        #endregion

        #region Host Resizeable and Sizes

        /// <summary>
        /// Reads the key named HostSizeable, not HostResizeable. Only the exact spellings true,
        /// True and TRUE give true. Any other casing such as tRue, surrounding spaces, a missing
        /// key or any other text gives false.
        /// </summary>
        public bool HostResizeable
        {
            get
            {
                try
                {
                    // AppSettings returns null for an absent key, and the string comparisons below
                    // accept null without throwing, so a missing key simply gives false.
                    string hr = System.Configuration.ConfigurationManager.AppSettings["HostSizeable"];
                    if (hr == "true" || hr == "True" || hr == "TRUE")
                    {
                        _hostResizeable = true;
                    }
                    else
                    {
                        _hostResizeable = false;
                    }
                }
                catch
                {
                    // A missing key does not throw here, so this branch is reached only when
                    // reading the configuration itself fails.
                    _hostResizeable = false;
                }
                return _hostResizeable;
            }
        }

        /// <summary>
        /// Expects HostMinSize as width,height, so 1280,800 gives 1280 by 800. int.Parse tolerates
        /// spaces around each number, which means 1280, 800 works as well.
        /// </summary>
        public Size HostMinSize
        {
            get
            {
                try
                {
                    // For a missing key AppSettings returns null and Split throws, so the catch
                    // restores 1024 by 768. A single value with no comma fails at hs[1] and falls
                    // back the same way.
                    string[] hs = System.Configuration.ConfigurationManager.AppSettings["HostMinSize"].Split(new []{','});
                    // Values after the second, as in 1280,800,32, are ignored. Zero or negative
                    // numbers parse and are returned unchanged.
                    _hostMinSize = new System.Drawing.Size(int.Parse(hs[0]), int.Parse(hs[1]));
                }
                catch
                {
                    _hostMinSize = new System.Drawing.Size(1024, 768);
                }
                return _hostMinSize;
            }
        }

        /// <summary>
        /// Uses the same width,height format and failure handling as HostMinSize, with 1600 by 900
        /// as the fallback. The two sizes are parsed independently, with no comparison between
        /// them.
        /// </summary>
        public Size HostMaxSize
        {
            get
            {
                try
                {
                    string[] hs = System.Configuration.ConfigurationManager.AppSettings["HostMaxSize"].Split(new[] { ',' });
                    _hostMaxSize = new System.Drawing.Size(int.Parse(hs[0]), int.Parse(hs[1]));
                }
                catch
                {
                    _hostMaxSize = new System.Drawing.Size(1600, 900);
                }
                return _hostMaxSize;
            }
        }
        #endregion

        #region Host Colours and Gradients

        /// <summary>
        /// Reads the RGB triple from the key HeaderDarkColour rather than from a key named after
        /// the property. Any failure in GetHostColour gives Color.Empty, which callers can test
        /// with IsEmpty to tell an unset colour from a configured one.
        /// </summary>
        public Color HostDarkColour
        {
            get
            {
                try
                {
                    // GetHostColour throws for a missing or malformed key, so the catch is the
                    // normal path when this setting is not configured.
                    _hostDarkColour = GetHostColour("HeaderDarkColour");
                }
                catch
                {
                    _hostDarkColour = Color.Empty;
                }
                return _hostDarkColour;
            }
        }

        /// <summary>
        /// Counterpart of HostDarkColour, read from the key HeaderLightColour, with the same
        /// Color.Empty fallback.
        /// </summary>
        public Color HostLightColour
        {
            get
            {
                try
                {
                    _hostLightColour = GetHostColour("HeaderLightColour");
                }
                catch
                {
                    _hostLightColour = Color.Empty;
                }
                return _hostLightColour;
            }
        }

        #endregion

        #region Error

        /// <summary>
        /// bool.Parse accepts true or false in any letter case and ignores surrounding white space,
        /// so TRUE and " false " both parse. This is looser than the exact matching in
        /// HostResizeable. A missing key passes null, which throws and selects the fallback of
        /// true.
        /// </summary>
        public bool ErrorFormSlide
        {
            get
            {
                try
                {
                    _errorFormSlide = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["ErrorFormSlide"]);
                }
                catch
                {
                    _errorFormSlide = true;
                }
                return _errorFormSlide;
            }
        }
        #endregion

        #region Krypton Specific Parameters

        /// <summary>
        /// Backing fields for the Krypton settings below; as with the host fields, each one is
        /// overwritten on every read of its property.
        /// </summary>
        private PaletteModeManager _globalPaletteMode;
        private bool _showWindowsHeader;
        private bool _allowMinimize;
        private int _navigatorPadding;
        private NavigatorMode _navigatorMode;
        private Size  _itemMinimumSize;
        private Size _itemMaximumSize;
        private VisualOrientation _barOrientation;
        private int _barFirstItemInset;
        private int _BarPaddingInsideLeft;
        private int _BarPaddingInsideRight;
        private int _BarPaddingInsideTop;
        private int _BarPaddingInsideBottom;
        private Color _barColour1;
        private Color _barColour2;
        private int _barColourAngle;
        private Font _checkButtonFont;
        private int _checkButtonPaddingLeft;
        private int _checkButtonPaddingRight;
        private int _checkButtonPaddingTop;
        private int _checkButtonPaddingBottom;
        private int _checkButtonRounding;
        private PaletteRelativeAlign _CheckButtonImageHorizontalAlign;
        private bool _checkButtonOverrideFocus;
        private Color _checkButtonOverrideFocusShortTextColour1;
        private Color _checkButtonOverrideFocusShortTextColour2;
        private PaletteColorStyle _checkButtonOverrideFocusShortTextColourStyle;
        private PaletteRelativeAlign _CheckButtonContentShortTextHorizontalAlign;
        private PaletteRelativeAlign _CheckButtonContentShortTextVerticalAlign;
        private TabBorderStyle _tabStyle;
        private int _tabColourAngle;
        private PaletteColorStyle _tabColourStyle;
        private Color _tabBaseFontColour;
        private Color _tabTrackingFontColour;
        private Color _tabSelectedFontColour;
        private Color _tabPressedFontColour;
        private Color _tabDisabledFontColour;
        private Color _tabBaseColour1;
        private Color _tabBaseColour2;
        private Color _tabBaseBorderColour1;
        private Color _tabBaseBorderColour2;
        private Color _tabSelectedColour1;
        private Color _tabSelectedColour2;
        private Color _tabSelectedBorderColour1;
        private Color _tabSelectedBorderColour2;
        private Color _tabTrackingColour1;
        private Color _tabTrackingColour2;
        private Color _tabTrackingBorderColour1;
        private Color _tabTrackingBorderColour2;
        private Color _tabPressedColour1;
        private Color _tabPressedColour2;
        private Color _tabPressedBorderColour1;
        private Color _tabPressedBorderColour2;
        private Color _tabDisabledColour1;
        private Color _tabDisabledColour2;
        private Color _tabDisabledBorderColour1;
        private Color _tabDisabledBorderColour2;
        private Color _tabCommonTextColour1;
        private Color _tabDisabledTextColour1;
        private PaletteColorStyle _tabDisabledColorStyle;
        private InheritBool _tabDraw;
        private PaletteColorStyle _barColourStyle;
        private PaletteRectangleAlign _tabColourAlign;
        private Color _seperatorDark;
        private Color _seperatorLight;
        private bool _PaintStatusBar;
        private Color _StatusBarColour1;
        private Color _StatusBarColour2;
        private Color _StatusBarBorderColour1;
        private Color _StatusBarBorderColour2;
        private InheritBool _HeaderGroupBorderDraw;
        private PaletteDrawBorders _HeaderGroupBorderDrawBorders;


        #region Navigator Properties

        /// <summary>
        /// Maps the GlobalPaletteMode key to a Krypton PaletteModeManager value through
        /// EnumUtil.Parse. Whatever that call throws for an unknown name or a missing key, the
        /// catch turns it into Office2010Blue.
        /// </summary>
        public PaletteModeManager GlobalPaletteMode
        {
            get
            {
                try
                {
                    _globalPaletteMode = EnumUtil.Parse<PaletteModeManager>(System.Configuration.ConfigurationManager.AppSettings["GlobalPaletteMode"]);
                }
                catch
                {
                    _globalPaletteMode = PaletteModeManager.Office2010Blue;
                }
                return _globalPaletteMode;
            }
        }

        /// <summary>
        /// Uses bool.Parse, so a missing key or text such as yes or 1 throws and gives false.
        /// </summary>
        public bool ShowWindowsHeader
        {
            get
            {
                try
                {
                    _showWindowsHeader = bool.Parse( System.Configuration.ConfigurationManager.AppSettings["ShowWindowsHeader"]);
                }
                catch
                {
                    _showWindowsHeader = false;
                }
                return _showWindowsHeader;
            }
        }

        /// <summary>
        /// Follows the same bool.Parse rules as ShowWindowsHeader and falls back to false.
        /// </summary>
        public bool AllowMinimize
        {
            get
            {
                try
                {
                    _allowMinimize = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["AllowMinimize"]);
                }
                catch
                {
                    _allowMinimize = false;
                }
                return _allowMinimize;
            }
        }

        /// <summary>
        /// Returns the comma-separated parts of TitleBarAssembly exactly as they stand, without
        /// trimming, so "a, b" yields "a" and " b". For a missing key Split throws on null and the
        /// empty array created first is returned, so callers get zero elements rather than null.
        /// Unlike the other getters, this one keeps no backing field.
        /// </summary>
        public string[] TitleBarControl
        {
            get
            {
                string[] title = new string[0];
                try
                {
                    title = (System.Configuration.ConfigurationManager.AppSettings["TitleBarAssembly"]).Split(new[] { ',' });
                }
                catch
                {

                }
                return title;
            }
        }

        /// <summary>
        /// int.Parse of NavigatorPadding. Text that is not a whole number, or a number outside the
        /// Int32 range, throws and gives 0.
        /// </summary>
        public int NavigatorPadding
        {
            get
            {
                try
                {
                    _navigatorPadding = int.Parse(System.Configuration.ConfigurationManager.AppSettings["NavigatorPadding"]);
                }
                catch
                {
                    _navigatorPadding = 0;
                }
                return _navigatorPadding;
            }
        }

        /// <summary>
        /// Reads the key NavigatorType into a Krypton NavigatorMode, and falls back to BarTabGroup
        /// when EnumUtil.Parse throws.
        /// </summary>
        public NavigatorMode NavigatorType
        {
            get
            {
                try
                {
                    _navigatorMode = EnumUtil.Parse<NavigatorMode>(System.Configuration.ConfigurationManager.AppSettings["NavigatorType"]);
                }
                catch
                {
                    _navigatorMode = NavigatorMode.BarTabGroup;
                }
                return _navigatorMode;
            }
        }

         #endregion

        #region Bar Properties

        /// <summary>
        /// Parsed by GetSizeFromConfigItem, which accepts commas, spaces or both between width and
        /// height. A missing or malformed key gives 125 by 25.
        /// </summary>
        public Size BarItemMinimumSize
        {
            get
            {
                try
                {
                    _itemMinimumSize = GetSizeFromConfigItem("BarItemMinimumSize");
                }
                catch
                {
                    _itemMinimumSize = new System.Drawing.Size(125, 25);
                }
                return _itemMinimumSize;
            }

        }

        /// <summary>
        /// Same parsing as BarItemMinimumSize, with a fallback of 200 by 40. The minimum and
        /// maximum are read independently and never compared.
        /// </summary>
        public Size BarItemMaximumSize
        {
            get
            {
                try
                {
                    _itemMaximumSize = GetSizeFromConfigItem("BarItemMaximumSize");
                }
                catch
                {
                    _itemMaximumSize = new System.Drawing.Size(200, 40);
                }
                return _itemMaximumSize;
            }

        }

        /// <summary>
        /// Falls back to VisualOrientation.Top when the BarOrientation key is missing or is not
        /// accepted by EnumUtil.Parse.
        /// </summary>
        public VisualOrientation BarOrientation
        {
            get
            {
                try
                {
                    _barOrientation = EnumUtil.Parse<VisualOrientation>(System.Configuration.ConfigurationManager.AppSettings["BarOrientation"]);
                }
                catch
                {
                    _barOrientation = VisualOrientation.Top;
                }
                return _barOrientation;
            }
        }



        /// <summary>
        /// Unlike the other integer settings, this uses Int32.TryParse. A missing key (null) or bad
        /// text takes the else branch and gives 0 without an exception, so the catch only covers a
        /// failure while reading the configuration.
        /// </summary>
        public int BarFirstItemInset
        {
            get
            {
                try
                {
                    int checkValue;
                    if (Int32.TryParse(System.Configuration.ConfigurationManager.AppSettings["BarFirstItemInset"], out checkValue))
                        _barFirstItemInset = checkValue;
                    else
                        _barFirstItemInset = 0;
                }
                catch
                {
                    _barFirstItemInset = 0;
                }
                return _barFirstItemInset;
            }
        }

        /// <summary>
        /// Each of the four bar padding getters reads its own key with int.Parse and falls back to
        /// 0 on its own, so a configuration can set some sides and leave the rest at 0. Negative
        /// numbers parse and are returned as given.
        /// </summary>
        public int BarPaddingInsideLeft
        {
            get
            {
                try
                {
                    _BarPaddingInsideLeft = int.Parse(System.Configuration.ConfigurationManager.AppSettings["BarPaddingInsideLeft"]);
                }
                catch
                {
                    _BarPaddingInsideLeft = 0;
                }
                return _BarPaddingInsideLeft;
            }
        }

        /// <summary>
        /// Right-side bar padding; parsing and the 0 fallback are as for BarPaddingInsideLeft.
        /// </summary>
        public int BarPaddingInsideRight
        {
            get
            {
                try
                {
                    _BarPaddingInsideRight = int.Parse(System.Configuration.ConfigurationManager.AppSettings["BarPaddingInsideRight"]);
                }
                catch
                {
                    _BarPaddingInsideRight = 0;
                }
                return _BarPaddingInsideRight;
            }
        }

        /// <summary>
        /// Top bar padding, read from BarPaddingInsideTop with the same int.Parse and 0 fallback.
        /// </summary>
        public int BarPaddingInsideTop
        {
            get
            {
                try
                {
                    _BarPaddingInsideTop = int.Parse(System.Configuration.ConfigurationManager.AppSettings["BarPaddingInsideTop"]);
                }
                catch
                {
                    _BarPaddingInsideTop = 0;
                }
                return _BarPaddingInsideTop;
            }
        }

        /// <summary>
        /// Bottom bar padding, read from BarPaddingInsideBottom with the same int.Parse and 0
        /// fallback.
        /// </summary>
        public int BarPaddingInsideBottom
        {
            get
            {
                try
                {
                    _BarPaddingInsideBottom = int.Parse(System.Configuration.ConfigurationManager.AppSettings["BarPaddingInsideBottom"]);
                }
                catch
                {
                    _BarPaddingInsideBottom = 0;
                }
                return _BarPaddingInsideBottom;
            }
        }

        /// <summary>
        /// First bar colour, read as an R,G,B triple through GetHostColour; it is Color.Empty when
        /// the key is missing or invalid.
        /// </summary>
        public Color BarColour1
        {
            get
            {
                try
                {
                    _barColour1 = GetHostColour("BarColour1"); 
                }
                catch
                {
                    _barColour1 = Color.Empty;
                }
                return _barColour1;
            }
        }

        /// <summary>
        /// Second bar colour, with the same parsing and Color.Empty fallback as BarColour1.
        /// </summary>
        public Color BarColour2
        {
            get
            {
                try
                {
                    _barColour2 = GetHostColour("BarColour2");
                }
                catch
                {
                    _barColour2 = Color.Empty;
                }
                return _barColour2;
            }
        }

        /// <summary>
        /// int.Parse of BarColourAngle, returning -1 when the key is missing or not an integer. Any
        /// other integer, including a negative one, is passed through unchanged.
        /// </summary>
        public int BarColourAngle
        {
            get
            {
                try
                {
                    _barColourAngle = int.Parse(System.Configuration.ConfigurationManager.AppSettings["BarColourAngle"]);
                }
                catch
                {
                    _barColourAngle = -1;
                }
                return _barColourAngle;
            }
        }
        #endregion

        #region Check Button Properties

        /// <summary>
        /// Builds the font from two keys: CheckButtonFont gives the family name and
        /// CheckButtonFontSize a whole-number size in points. Each read constructs a new Font, so
        /// repeated reads hand back separate objects, each holding a GDI+ resource until disposed.
        /// If the size is missing or not an integer, int.Parse throws and the whole font falls back
        /// to Arial 10, even when a family name was configured.
        /// </summary>
        public Font CheckButtonFont
        {
            get
            {
                try
                {
                    _checkButtonFont = new Font(System.Configuration.ConfigurationManager.AppSettings["CheckButtonFont"],
                        int.Parse(System.Configuration.ConfigurationManager.AppSettings["CheckButtonFontSize"]), FontStyle.Regular);
                }
                catch
                {
                    // The fallback is also built fresh on each failed read, so it is never a
                    // shared Font instance.
                    _checkButtonFont = new Font("Arial", 10, FontStyle.Regular);
                }
                return _checkButtonFont;
            }
        }

        /// <summary>
        /// Left padding for check buttons: int.Parse with a 0 fallback. The Right, Top and Bottom
        /// getters below follow the same pattern, each with its own key.
        /// </summary>
        public int CheckButtonPaddingLeft
        {
            get
            {
                try
                {
                    _checkButtonPaddingLeft = int.Parse(System.Configuration.ConfigurationManager.AppSettings["CheckButtonPaddingLeft"]);
                }
                catch
                {
                    _checkButtonPaddingLeft = 0;
                }
                return _checkButtonPaddingLeft;
            }
        }

        public int CheckButtonPaddingRight
        {
            get
            {
                try
                {
                    _checkButtonPaddingRight = int.Parse(System.Configuration.ConfigurationManager.AppSettings["CheckButtonPaddingRight"]);
                }
                catch
                {
                    _checkButtonPaddingRight = 0;
                }
                return _checkButtonPaddingRight;
            }
        }

        public int CheckButtonPaddingTop
        {
            get
            {
                try
                {
                    _checkButtonPaddingTop = int.Parse(System.Configuration.ConfigurationManager.AppSettings["CheckButtonPaddingTop"]);
                }
                catch
                {
                    _checkButtonPaddingTop = 0;
                }
                return _checkButtonPaddingTop;
            }
        }

        public int CheckButtonPaddingBottom
        {
            get
            {
                try
                {
                    _checkButtonPaddingBottom = int.Parse(System.Configuration.ConfigurationManager.AppSettings["CheckButtonPaddingBottom"]);
                }
                catch
                {
                    _checkButtonPaddingBottom = 0;
                }
                return _checkButtonPaddingBottom;
            }
        }

        /// <summary>
        /// int.Parse of CheckButtonRounding, returning -1 when the key is missing or not an
        /// integer.
        /// </summary>
        public int CheckButtonRounding
        {
            get
            {
                try
                {
                    _checkButtonRounding = int.Parse(System.Configuration.ConfigurationManager.AppSettings["CheckButtonRounding"]);
                }
                catch
                {
                    _checkButtonRounding = -1;
                }
                return _checkButtonRounding;
            }
        }

        /// <summary>
        /// Parses CheckButtonImageHorizontalAlign into a Krypton PaletteRelativeAlign; any
        /// exception leaves PaletteRelativeAlign.Inherit.
        /// </summary>
        public PaletteRelativeAlign CheckButtonImageHorizontalAlign
        {
            get
            {
                try
                {
                    _CheckButtonImageHorizontalAlign = EnumUtil.Parse<PaletteRelativeAlign>(System.Configuration.ConfigurationManager.AppSettings["CheckButtonImageHorizontalAlign"]);
                    
                }
                catch
                {
                    _CheckButtonImageHorizontalAlign = PaletteRelativeAlign.Inherit;
                }
                return _CheckButtonImageHorizontalAlign;
            }
        }

        /// <summary>
        /// Convert.ToBoolean returns false for a null string, so a missing key gives false without
        /// reaching the catch. Text other than true or false in any case throws FormatException and
        /// also ends at false.
        /// </summary>
        public bool CheckButtonOverrideFocus
        {
            get
            {
                try
                {
                    _checkButtonOverrideFocus = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["CheckButtonOverrideFocus"]);
                }
                catch
                {
                    _checkButtonOverrideFocus = false;
                }
                return _checkButtonOverrideFocus;
            }
        }

        /// <summary>
        /// First focus-override text colour, read from CheckButtonOverrideFocusShortTextColour1;
        /// Color.Empty when unset or invalid.
        /// </summary>
        public Color CheckButtonOverrideFocusShortTextColour1
        {
            get
            {
                try
                {
                    _checkButtonOverrideFocusShortTextColour1 = GetHostColour("CheckButtonOverrideFocusShortTextColour1");
                }
                catch
                {
                    _checkButtonOverrideFocusShortTextColour1 = Color.Empty;
                }
                return _checkButtonOverrideFocusShortTextColour1;
            }
        }

        /// <summary>
        /// Second focus-override text colour, with the same Color.Empty fallback, so one colour can
        /// be set while its partner stays empty.
        /// </summary>
        public Color CheckButtonOverrideFocusShortTextColour2
        {
            get
            {
                try
                {
                    _checkButtonOverrideFocusShortTextColour2 = GetHostColour("CheckButtonOverrideFocusShortTextColour2");

                }
                catch
                {
                    _checkButtonOverrideFocusShortTextColour2 = Color.Empty;
                }
                return _checkButtonOverrideFocusShortTextColour2;
            }
        }

        /// <summary>
        /// Colour style for the focus-override text, falling back to PaletteColorStyle.Solid.
        /// </summary>
        public PaletteColorStyle CheckButtonOverrideFocusShortTextColourStyle
        {
            get
            {
                try
                {
                    _checkButtonOverrideFocusShortTextColourStyle = EnumUtil.Parse<PaletteColorStyle>(System.Configuration.ConfigurationManager.AppSettings["CheckButtonOverrideFocusShortTextColourStyle"]);
                }
                catch
                {
                    _checkButtonOverrideFocusShortTextColourStyle = PaletteColorStyle.Solid;
                }
                return _checkButtonOverrideFocusShortTextColourStyle;
            }
        }

        /// <summary>
        /// Horizontal alignment of the check button short text; Inherit when the key is missing or
        /// cannot be parsed.
        /// </summary>
        public PaletteRelativeAlign CheckButtonContentShortTextHorizontalAlign
        {
            get
            {
                try
                {
                    _CheckButtonContentShortTextHorizontalAlign = EnumUtil.Parse<PaletteRelativeAlign>(System.Configuration.ConfigurationManager.AppSettings["CheckButtonContentShortTextHorizontalAlign"]);
                }
                catch
                {
                    _CheckButtonContentShortTextHorizontalAlign = PaletteRelativeAlign.Inherit;
                }
                return _CheckButtonContentShortTextHorizontalAlign;
            }
        }

        /// <summary>
        /// Vertical alignment of the check button short text, with the same Inherit fallback as the
        /// horizontal setting.
        /// </summary>
        public PaletteRelativeAlign CheckButtonContentShortTextVerticalAlign
        {
            get
            {
                try
                {
                    _CheckButtonContentShortTextVerticalAlign = EnumUtil.Parse<PaletteRelativeAlign>(System.Configuration.ConfigurationManager.AppSettings["CheckButtonContentShortTextVerticalAlign"]);
                }
                catch
                {
                    _CheckButtonContentShortTextVerticalAlign = PaletteRelativeAlign.Inherit;
                }
                return _CheckButtonContentShortTextVerticalAlign;
            }
        }
        #endregion

        #region Tab Properties


        /// <summary>
        /// Reads the key TabBorderStyle, although the property is named TabStyle, and falls back to
        /// RoundedEqualSmall.
        /// </summary>
        public TabBorderStyle TabStyle
        {
            get
            {
                try
                {
                    _tabStyle = EnumUtil.Parse<TabBorderStyle>(System.Configuration.ConfigurationManager.AppSettings["TabBorderStyle"]);
                }
                catch
                {
                    _tabStyle = TabBorderStyle.RoundedEqualSmall;
                }
                return _tabStyle;
            }

        }
        /// <summary>
        /// int.Parse of TabColourAngle, with the same -1 fallback as BarColourAngle.
        /// </summary>
        public int TabColourAngle
        {
            get
            {
                try
                {
                    _tabColourAngle = int.Parse(System.Configuration.ConfigurationManager.AppSettings["TabColourAngle"]);
                }
                catch
                {
                    _tabColourAngle = -1;
                }
                return _tabColourAngle;
            }
        }

        /// <summary>
        /// Tab colour style; Solid when the key is missing or EnumUtil.Parse throws.
        /// </summary>
        public PaletteColorStyle TabColourStyle
        {
            get
            {
                try
                {
                    _tabColourStyle = EnumUtil.Parse<PaletteColorStyle>(System.Configuration.ConfigurationManager.AppSettings["TabColourStyle"]);
                }
                catch
                {
                    _tabColourStyle = PaletteColorStyle.Solid;
                }
                return _tabColourStyle;

            }
        }

        /// <summary>
        /// The five tab font colour getters, for the base, tracking, selected, pressed and disabled
        /// states, fall back to Color.Black rather than Color.Empty, so none of them returns an
        /// empty colour.
        /// </summary>
        public Color TabBaseFontColour
        {
            get
            {
                try
                {
                    _tabBaseFontColour = GetHostColour("TabBaseFontColour");
                }
                catch
                {
                    _tabBaseFontColour = Color.Black;
                }
                return _tabBaseFontColour;
            }
        }

        /// <summary>
        /// Tracking-state font colour, with the same Black fallback as TabBaseFontColour.
        /// </summary>
        public Color TabTrackingFontColour
        {
            get
            {
                try
                {
                    _tabTrackingFontColour = GetHostColour("TabTrackingFontColour");
                }
                catch
                {
                    _tabTrackingFontColour = Color.Black;
                }
                return _tabTrackingFontColour;
            }
        }

        /// <summary>
        /// Selected-state font colour; Black when the key is missing or malformed.
        /// </summary>
        public Color TabSelectedFontColour
        {
            get
            {
                try
                {
                    _tabSelectedFontColour = GetHostColour("TabSelectedFontColour");
                }
                catch
                {
                    _tabSelectedFontColour = Color.Black;
                }
                return _tabSelectedFontColour;
            }
        }

        /// <summary>
        /// Pressed-state font colour; Black when the key is missing or malformed.
        /// </summary>
        public Color TabPressedFontColour
        {
            get
            {
                try
                {
                    _tabPressedFontColour = GetHostColour("TabPressedFontColour");
                }
                catch
                {
                    _tabPressedFontColour = Color.Black;
                }
                return _tabPressedFontColour;
            }
        }

        /// <summary>
        /// Disabled-state font colour; Black when the key is missing or malformed.
        /// </summary>
        public Color TabDisabledFontColour
        {
            get
            {
                try
                {
                    _tabDisabledFontColour = GetHostColour("TabDisabledFontColour");
                }
                catch
                {
                    _tabDisabledFontColour = Color.Black;
                }
                return _tabDisabledFontColour;
            }
        }

        /// <summary>
        /// The tab fill and border colours from here through TabDisabledBorderColour2 come in pairs
        /// numbered 1 and 2 for each state. Each is read from a key with the property's own name
        /// and falls back to Color.Empty on its own, so one colour of a pair can be set while its
        /// partner stays empty.
        /// </summary>
        public Color TabBaseColour1
        {
            get
            {
                try
                {
                    _tabBaseColour1 = GetHostColour("TabBaseColour1");
                }
                catch
                {
                    _tabBaseColour1 = Color.Empty;
                }
                return _tabBaseColour1;
            }
        }

        public Color TabBaseColour2
        {
            get
            {
                try
                {
                    _tabBaseColour2 = GetHostColour("TabBaseColour2");
                }
                catch
                {
                    _tabBaseColour2 = Color.Empty;
                }
                return _tabBaseColour2;
            }
        }

        public Color TabBaseBorderColour1
        {
            get
            {
                try
                {
                    _tabBaseBorderColour1 = GetHostColour("TabBaseBorderColour1");
                }
                catch
                {
                    _tabBaseBorderColour1 = Color.Empty;
                }
                return _tabBaseBorderColour1;
            }
        }

        public Color TabBaseBorderColour2
        {
            get
            {
                try
                {
                    _tabBaseBorderColour2 = GetHostColour("TabBaseBorderColour2");
                }
                catch
                {
                    _tabBaseBorderColour2 = Color.Empty;
                }
                return _tabBaseBorderColour2;
            }
        }

        public Color TabSelectedColour1
        {
            get
            {
                try
                {
                    _tabSelectedColour1 = GetHostColour("TabSelectedColour1");
                }
                catch
                {
                    _tabSelectedColour1 = Color.Empty;
                }
                return _tabSelectedColour1;
            }
        }

        public Color TabSelectedColour2
        {
            get
            {
                try
                {
                    _tabSelectedColour2 = GetHostColour("TabSelectedColour2");
                }
                catch
                {
                    _tabSelectedColour2 = Color.Empty;
                }
                return _tabSelectedColour2;
            }
        }

        public Color TabSelectedBorderColour1
        {
            get
            {
                try
                {
                    _tabSelectedBorderColour1 = GetHostColour("TabSelectedBorderColour1");
                }
                catch
                {
                    _tabSelectedBorderColour1 = Color.Empty;
                }
                return _tabSelectedBorderColour1;
            }
        }

        public Color TabSelectedBorderColour2
        {
            get
            {
                try
                {
                    _tabSelectedBorderColour2 = GetHostColour("TabSelectedBorderColour2");
                }
                catch
                {
                    _tabSelectedBorderColour2 = Color.Empty;
                }
                return _tabSelectedBorderColour2;
            }
        }

        public Color TabTrackingColour1
        {
            get
            {
                try
                {
                    _tabTrackingColour1 = GetHostColour("TabTrackingColour1");
                }
                catch
                {
                    _tabTrackingColour1 = Color.Empty;
                }
                return _tabTrackingColour1;
            }
        }

        public Color TabTrackingColour2
        {
            get
            {
                try
                {
                    _tabTrackingColour2 = GetHostColour("TabTrackingColour2");
                }
                catch
                {
                    _tabTrackingColour2 = Color.Empty;
                }
                return _tabTrackingColour2;
            }
        }

        public Color TabTrackingBorderColour1
        {
            get
            {
                try
                {
                    _tabTrackingBorderColour1 = GetHostColour("TabTrackingBorderColour1");
                }
                catch
                {
                    _tabTrackingBorderColour1 = Color.Empty;
                }
                return _tabTrackingBorderColour1;
            }
        }

        public Color TabTrackingBorderColour2
        {
            get
            {
                try
                {
                    _tabTrackingBorderColour2 = GetHostColour("TabTrackingBorderColour2");
                }
                catch
                {
                    _tabTrackingBorderColour2 = Color.Empty;
                }
                return _tabTrackingBorderColour2;
            }
        }

        public Color TabPressedColour1
        {
            get
            {
                try
                {
                    _tabPressedColour1 = GetHostColour("TabPressedColour1");
                }
                catch
                {
                    _tabPressedColour1 = Color.Empty;
                }
                return _tabPressedColour1;
            }
        }

        public Color TabPressedColour2
        {
            get
            {
                try
                {
                    _tabPressedColour2 = GetHostColour("TabPressedColour2");
                }
                catch
                {
                    _tabPressedColour2 = Color.Empty;
                }
                return _tabPressedColour2;
            }
        }

        public Color TabPressedBorderColour1
        {
            get
            {
                try
                {
                    _tabPressedBorderColour1 = GetHostColour("TabPressedBorderColour1");
                }
                catch
                {
                    _tabPressedBorderColour1 = Color.Empty;
                }
                return _tabPressedBorderColour1;
            }
        }

        public Color TabPressedBorderColour2
        {
            get
            {
                try
                {
                    _tabPressedBorderColour2 = GetHostColour("TabPressedBorderColour2");
                }
                catch
                {
                    _tabPressedBorderColour2 = Color.Empty;
                }
                return _tabPressedBorderColour2;
            }
        }

        public Color TabDisabledColour1
        {
            get
            {
                try
                {
                    _tabDisabledColour1 = GetHostColour("TabDisabledColour1");
                }
                catch
                {
                    _tabDisabledColour1 = Color.Empty;
                }
                return _tabDisabledColour1;
            }
        }

        public Color TabDisabledColour2
        {
            get
            {
                try
                {
                    _tabDisabledColour2 = GetHostColour("TabDisabledColour2");
                }
                catch
                {
                    _tabDisabledColour2 = Color.Empty;
                }
                return _tabDisabledColour2;
            }
        }

        public Color TabDisabledBorderColour1
        {
            get
            {
                try
                {
                    _tabDisabledBorderColour1 = GetHostColour("TabDisabledBorderColour1");
                }
                catch
                {
                    _tabDisabledBorderColour1 = Color.Empty;
                }
                return _tabDisabledBorderColour1;
            }
        }

        public Color TabDisabledBorderColour2
        {
            get
            {
                try
                {
                    _tabDisabledBorderColour2 = GetHostColour("TabDisabledBorderColour2");
                }
                catch
                {
                    _tabDisabledBorderColour2 = Color.Empty;
                }
                return _tabDisabledBorderColour2;
            }
        }

        /// <summary>
        /// Common tab text colour from TabCommonTextColour1. It is Color.Empty when unset, unlike
        /// the per-state font colours above, which fall back to Black.
        /// </summary>
        public Color TabCommonTextColour1
        {
            get
            {
                try
                {
                    _tabCommonTextColour1 = GetHostColour("TabCommonTextColour1");
                }
                catch
                {
                    _tabCommonTextColour1 = Color.Empty;
                }
                return _tabCommonTextColour1;
            }
        }

        /// <summary>
        /// Disabled tab text colour, with a Color.Empty fallback rather than the Black used by
        /// TabDisabledFontColour.
        /// </summary>
        public Color TabDisabledTextColour1
        {
            get
            {
                try
                {
                    _tabDisabledTextColour1 = GetHostColour("TabDisabledTextColour1");
                }
                catch
                {
                    _tabDisabledTextColour1 = Color.Empty;
                }
                return _tabDisabledTextColour1;
            }
        }

        /// <summary>
        /// Falls back to PaletteColorStyle.Switch33 rather than the Solid used by the other
        /// colour-style getters.
        /// </summary>
        public PaletteColorStyle TabDisabledColorStyle
        {
            get
            {
                try
                {
                    _tabDisabledColorStyle = EnumUtil.Parse<PaletteColorStyle>(System.Configuration.ConfigurationManager.AppSettings["TabDisabledColorStyle"]);
                }
                catch
                {
                    _tabDisabledColorStyle = PaletteColorStyle.Switch33;
                }
                return _tabDisabledColorStyle;
            }
        }

        /// <summary>
        /// Reads TabDraw into Krypton's InheritBool; Inherit when the key is missing or cannot be
        /// parsed.
        /// </summary>
        public InheritBool TabDraw
        {
            get
            {
                try
                {
                    _tabDraw = EnumUtil.Parse<InheritBool>(System.Configuration.ConfigurationManager.AppSettings["TabDraw"]);
                }
                catch
                {
                    _tabDraw = InheritBool.Inherit;
                }
                return _tabDraw;
            }
        }

        /// <summary>
        /// Bar colour style, placed among the tab settings; falls back to Solid.
        /// </summary>
        public PaletteColorStyle BarColourStyle
        {
            get
            {
                try
                {
                    _barColourStyle = EnumUtil.Parse<PaletteColorStyle>(System.Configuration.ConfigurationManager.AppSettings["BarColourStyle"]);
                }
                catch
                {
                    _barColourStyle = PaletteColorStyle.Solid;
                }
                return _barColourStyle;
            }
        }

        /// <summary>
        /// Tab colour alignment; PaletteRectangleAlign.Local when the key is missing or cannot be
        /// parsed.
        /// </summary>
        public PaletteRectangleAlign TabColourAlign
        {
            get
            {
                try
                {
                    _tabColourAlign = EnumUtil.Parse<PaletteRectangleAlign>(System.Configuration.ConfigurationManager.AppSettings["TabColourAlign"]);
                }
                catch
                {
                    _tabColourAlign = PaletteRectangleAlign.Local;
                }
                return _tabColourAlign;
            }
        }
        #endregion

        #region Seperator Properties

        /// <summary>
        /// Reads the key SeperatorDarkColour as an R,G,B triple; Color.Empty on any failure.
        /// </summary>
        public Color SeperatorDark
        {
            get
            {
                try
                {
                    _seperatorDark = GetHostColour("SeperatorDarkColour");;
                }
                catch
                {
                    _seperatorDark = Color.Empty;
                }
                return _seperatorDark;
            }

        }

        /// <summary>
        /// Reads the key SeperatorLightColour with the same parsing and Color.Empty fallback as
        /// SeperatorDark.
        /// </summary>
        public Color SeperatorLight
        {
            get
            {
                try
                {
                    _seperatorLight = GetHostColour("SeperatorLightColour");
                }
                catch
                {
                    _seperatorLight = Color.Empty;
                }
                return _seperatorLight;
            }

        }

        #endregion

        #region StatusBar Properties

        /// <summary>
        /// bool.Parse of PaintStatusBar; false when the key is missing or is not true or false. The
        /// status bar colour getters below are read regardless of this flag.
        /// </summary>
        public bool PaintStatusBar
        {
            get
            {
                try
                {
                    _PaintStatusBar = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["PaintStatusBar"]);
                }
                catch
                {
                    _PaintStatusBar = false;
                }
                return _PaintStatusBar;
            }
        }
    
        /// <summary>
        /// First status bar fill colour, Color.Empty when unset. StatusBarColour2 and the two
        /// border colours below follow the same pattern, each with its own key.
        /// </summary>
        public Color StatusBarColour1
        {
            get
            {
                try
                {
                    _StatusBarColour1 = GetHostColour("StatusBarColour1");
                }
                catch
                {
                    _StatusBarColour1 = Color.Empty;
                }
                return _StatusBarColour1;
            }
        }

        public Color StatusBarColour2
        {
            get
            {
                try
                {
                    _StatusBarColour2 = GetHostColour("StatusBarColour2");
                }
                catch
                {
                    _StatusBarColour2 = Color.Empty;
                }
                return _StatusBarColour2;
            }
        }

        public Color StatusBarBorderColour1
        {
            get
            {
                try
                {
                    _StatusBarBorderColour1 = GetHostColour("StatusBarBorderColour1");
                }
                catch
                {
                    _StatusBarBorderColour1 = Color.Empty;
                }
                return _StatusBarBorderColour1;
            }
        }

        public Color StatusBarBorderColour2
        {
            get
            {
                try
                {
                    _StatusBarBorderColour2 = GetHostColour("StatusBarBorderColour2");
                }
                catch
                {
                    _StatusBarBorderColour2 = Color.Empty;
                }
                return _StatusBarBorderColour2;
            }
        }

        #endregion

        #region HeaderGroup

        /// <summary>
        /// Whether header group borders are drawn, as Krypton's InheritBool; Inherit on any parse
        /// failure.
        /// </summary>
        public InheritBool HeaderGroupBorderDraw
        {
            get
            {
                try
                {
                    _HeaderGroupBorderDraw = EnumUtil.Parse<InheritBool>(System.Configuration.ConfigurationManager.AppSettings["HeaderGroupBorderDraw"]);
                }
                catch
                {
                    _HeaderGroupBorderDraw = InheritBool.Inherit;
                }
                return _HeaderGroupBorderDraw;
            }
        }

        /// <summary>
        /// Which header group borders to draw, as a PaletteDrawBorders value; Inherit when the key
        /// is missing or EnumUtil.Parse throws.
        /// </summary>
        public PaletteDrawBorders HeaderGroupBorderDrawBorders
        {
            get
            {
                try
                {
                    _HeaderGroupBorderDrawBorders = EnumUtil.Parse<PaletteDrawBorders>(System.Configuration.ConfigurationManager.AppSettings["HeaderGroupBorderDrawBorders"]);
                }
                catch
                {
                    _HeaderGroupBorderDrawBorders = PaletteDrawBorders.Inherit;
                }
                return _HeaderGroupBorderDrawBorders;
            }
        }

       #endregion
        #endregion

        #region Functions
        /// <summary>
        /// Turns a width-and-height config value into a Size and catches nothing. A missing key,
        /// fewer than two numbers or non-numeric text all throw out of here and reach the calling
        /// getter's catch, which supplies the fallback size. Tokens after the second are ignored.
        /// </summary>
        private Size GetSizeFromConfigItem(string configItem)
        {
            // Splitting on both comma and space with RemoveEmptyEntries means "125,25", "125, 25"
            // and "125  25" all yield exactly the two tokens 125 and 25.
            Char[] delimiterChars = { ',', ' ' };

            // AppSettings returns null for a missing key, so Split throws a NullReferenceException
            // here.
            string[] sizeValues = System.Configuration.ConfigurationManager.AppSettings[configItem].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            // The first token becomes the width and the second the height. Convert.ToInt32 rejects
            // text such as 12px or 1.5 with a FormatException, and a lone token fails on
            // sizeValues[1].
            return new Size(Convert.ToInt32(sizeValues[0]), Convert.ToInt32(sizeValues[1]));
        }

        /// <summary>
        /// Reads a colour key as red, green and blue separated by commas, spaces or both, so "255,
        /// 128, 0" gives that colour, fully opaque. A missing key throws on the Split of null, and
        /// fewer than three tokens throw IndexOutOfRangeException when i reaches the absent token.
        /// Nothing is caught here, so each calling property maps these failures to its own
        /// fallback.
        /// </summary>
        private Color GetHostColour(string colourType)
        {
            Char[] delimiterChars = { ',', ' ' };
            int[] colourValues = new int[3];
            string[] colourValuesStrings = System.Configuration.ConfigurationManager.AppSettings[colourType].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            colourValues = new int[3];
            // The loop runs over the fixed length 3 rather than the token count, so a fourth token
            // such as an alpha value is ignored.
            for(int i=0; i < colourValues.Length; i++)
            {
                // ConvertUtil.ToInt16 comes from the project's conversion utilities; the value it
                // yields must fall between 0 and 255 for the FromArgb call below.
                colourValues[i] = ConvertUtil.ToInt16(colourValuesStrings[i]);
            }
            
            // Color.FromArgb with three arguments sets alpha to 255 and throws ArgumentException
            // when any component is outside 0 to 255. A setting of 300,0,0 therefore ends in the
            // caller's fallback colour instead of being clamped.
            return Color.FromArgb(colourValues[0], colourValues[1], colourValues[2]);
        }

        #endregion
    }
}
