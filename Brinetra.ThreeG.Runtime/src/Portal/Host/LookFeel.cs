/*
 * Exposes the host window's look and layout settings, read from the application's appSettings
 * section, through one shared instance reached by Instance. Each property getter reads its key
 * again on every access, parses the text into a size, colour, number, flag, font or Krypton enum
 * value, stores the result in a matching private field and returns that field. Any failure while
 * reading or parsing, including a missing key, is caught and replaced by a fixed fallback, so no
 * getter throws because of bad configuration. Colours and some sizes go through two private
 * helpers that split the setting into numbers. Nothing is cached by this class between reads, and
 * no call order is required.
 */
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Conversion;
using System;
using System.Configuration;
using System.Drawing;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    /// <summary>
    /// Application's general look and feel settings.
    /// </summary>
    public sealed class LookFeel
    {
        #region Declarations

        /// <summary>
        /// The single instance, created once when the type is initialised. The private constructor
        /// stops other code from making a second one, so every caller shares these fields.
        /// </summary>
        private static readonly LookFeel instance = new LookFeel();
        /// <summary>
        /// This is only a starting value. HostMinSize overwrites it on every read, with either the
        /// parsed setting or the same 1024 by 768 fallback.
        /// </summary>
        private Size _hostMinSize = new Size(1024, 768);
        /// <summary>
        /// This is only a starting value. HostMaxSize overwrites it on every read, with either the
        /// parsed setting or the same 1600 by 1200 fallback.
        /// </summary>
        private Size _hostMaxSize = new Size(1600, 1200);
        /// <summary>
        /// Like every backing field below, this holds only the result of the most recent getter
        /// call. Each getter assigns its field on both the success path and the catch path before
        /// returning it, so a starting value is never what a caller receives.
        /// </summary>
        private bool _hostResizeable;
        private Color _hostDarkColour;
        private Color _hostLightColour;
        private int _hostHeaderContainerHeight;
        private PaletteModeManager _globalPaletteMode;

        private bool _showWindowsHeader;
        private bool _allowMinimize;

        private int _navigatorPadding;
        private NavigatorMode _navigatorMode;

        private Size _itemMinimumSize;
        private Size _itemMaximumSize;

        private VisualOrientation _barOrientation;
        private int _barFirstItemInset;

        /// <summary>
        /// The four inside paddings for the bar. Each is read from its own key and falls back to 0
        /// on its own, so setting one side leaves the others at 0.
        /// </summary>
        private int _BarPaddingInsideLeft;
        private int _BarPaddingInsideRight;
        private int _BarPaddingInsideTop;
        private int _BarPaddingInsideBottom;

        private Color _barColour1;
        private Color _barColour2;

        private int _tabColourAngle;

        /// <summary>
        /// Replaced by a newly constructed Font object each time CheckButtonFont is read.
        /// </summary>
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
        private PaletteColorStyle _tabColourStyle;
        private Color _tabBaseFontColour;
        private Color _tabTrackingFontColour;
        private Color _tabSelectedFontColour;
        private Color _tabPressedFontColour;
        private Color _tabDisabledFontColour;
        private Color _tabBaseColour1;
        private Color _tabBaseColour2;
        private int _barColourAngle;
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
        /// <summary>
        /// Starts as true to match the fallback in ErrorFormSlide. The getter still assigns it
        /// before returning.
        /// </summary>
        private bool _errorFormSlide = true;
        private Color _StatusBarColour1;
        private Color _StatusBarColour2;
        private Color _StatusBarBorderColour1;
        private Color _StatusBarBorderColour2;

        private InheritBool _HeaderGroupBorderDraw;
        private PaletteDrawBorders _HeaderGroupBorderDrawBorders;

        #endregion

        #region Constructor
        /// <summary>
        /// Empty and private, so the only instance is the static one behind Instance. No setting is
        /// read here; all reading happens in the getters, at the moment they are called.
        /// </summary>
        private LookFeel()
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the same shared object on every call.
        /// </summary>
        public static LookFeel Instance
        {
            // Lets the debugger step over this trivial getter instead of into it.
            [System.Diagnostics.DebuggerStepThrough]
            get { return instance; }
        }

        public bool HostResizeable
        {
            get
            {
                try
                {
                    // The setting is stored under HostSizeable, which is not the same text as the
                    // property name.
                    string hostResizeable = ConfigurationManager.AppSettings["HostSizeable"];
                    // Only these three exact spellings count as true. Values such as "yes", "
                    // true" with a leading space, "tRUE", or a missing key (null) all give false.
                    // This is stricter than the bool.Parse used by ErrorFormSlide and others,
                    // which ignores case and surrounding spaces.
                    if (hostResizeable == "true" || hostResizeable == "True" || hostResizeable == "TRUE")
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
                    // Reached only if reading AppSettings itself throws. The string comparisons
                    // above cannot fail on null.
                    _hostResizeable = false;
                }

                return _hostResizeable;
            }
        }

        public Size HostMinSize
        {
            get
            {
                try
                {
                    // Splits on commas only. Both "1280,800" and "1280, 800" work, because
                    // Int32.Parse accepts the leading space. A missing key makes Split run on null
                    // and throw, and a single number leaves sizes[1] out of range; both cases land
                    // in the catch. Any entries after the second are ignored.
                    string[] sizes = ConfigurationManager.AppSettings["HostMinSize"].Split(",".ToCharArray());
                    _hostMinSize = new Size(Int32.Parse(sizes[0]), Int32.Parse(sizes[1]));
                }
                catch
                {
                    // Fallback for a missing, short or non-numeric value. For example, "1280x800"
                    // has no comma, so it yields one entry that Int32.Parse rejects.
                    _hostMinSize = new Size(1024, 768);
                }

                return _hostMinSize;
            }
        }

        public Size HostMaxSize
        {
            get
            {
                try
                {
                    // Parsed the same way as HostMinSize. Nothing here compares it with the
                    // minimum, so a setting of "800,600" is returned as it is even when the
                    // minimum is larger.
                    string[] sizes = ConfigurationManager.AppSettings["HostMaxSize"].Split(",".ToCharArray());
                    _hostMaxSize = new Size(Int32.Parse(sizes[0]), Int32.Parse(sizes[1]));
                }
                catch
                {
                    // Fallback for a missing, short or non-numeric value, as in HostMinSize.
                    _hostMaxSize = new Size(1600, 1200);
                }

                return _hostMaxSize;
            }
        }

        public Color HostDarkColour
        {
            get
            {
                try
                {
                    // GetHostColour expects three numbers (red, green, blue) under
                    // HeaderDarkColour. Any failure there gives Color.Empty. Its IsEmpty is true,
                    // which tells an unset value apart from a configured black of "0, 0, 0".
                    _hostDarkColour = GetHostColour("HeaderDarkColour");
                }
                catch
                {
                    _hostDarkColour = Color.Empty;
                }

                return _hostDarkColour;
            }
        }

        public Color HostLightColour
        {
            get
            {
                try
                {
                    // Read from HeaderLightColour in the same three-number form as the dark
                    // colour, with Color.Empty when missing or malformed.
                    _hostLightColour = GetHostColour("HeaderLightColour");
                }
                catch
                {
                    _hostLightColour = Color.Empty;
                }

                return _hostLightColour;
            }
        }

        public int HostHeaderContainerHeight
        {
            get
            {
                try
                {
                    // Int32.Parse throws on null, on decimals such as "87.5" and on values beyond
                    // the Int32 range. Each of these gives the 87 fallback.
                    _hostHeaderContainerHeight = Int32.Parse(ConfigurationManager.AppSettings["HostHeaderContainerHeight"]);
                }
                catch
                {
                    _hostHeaderContainerHeight = 87;
                }

                return _hostHeaderContainerHeight;
            }
        }
        public bool ErrorFormSlide
        {
            get
            {
                try
                {
                    // bool.Parse ignores case and surrounding spaces, so "FALSE" or " false "
                    // turns the slide off. Anything else, including a missing key, keeps the true
                    // fallback.
                    _errorFormSlide = bool.Parse(ConfigurationManager.AppSettings["ErrorFormSlide"]);
                }
                catch
                {
                    _errorFormSlide = true;
                }
                return _errorFormSlide;
            }
        }

        public PaletteModeManager GlobalPaletteMode
        {
            get
            {
                try
                {
                    // EnumUtil.Parse turns the setting's text into a PaletteModeManager member.
                    // Whatever it throws for a missing or unknown name is caught, and
                    // Office2010Blue is used instead.
                    _globalPaletteMode = EnumUtil.Parse<PaletteModeManager>(ConfigurationManager.AppSettings["GlobalPaletteMode"]);
                }
                catch
                {
                    _globalPaletteMode = PaletteModeManager.Office2010Blue;
                }

                return _globalPaletteMode;

            }
        }

        public bool ShowWindowsHeader
        {
            get
            {
                try
                {
                    // A missing key makes bool.Parse throw on null. As a result, the header stays
                    // hidden unless the setting parses as true.
                    _showWindowsHeader = bool.Parse(ConfigurationManager.AppSettings["ShowWindowsHeader"]);
                }
                catch
                {
                    _showWindowsHeader = false;
                }

                return _showWindowsHeader;
            }
        }

        public bool AllowMinimize
        {
            get
            {
                try
                {
                    // Parsed like ShowWindowsHeader, so minimising is off unless the key parses as
                    // true.
                    _allowMinimize = bool.Parse(ConfigurationManager.AppSettings["AllowMinimize"]);
                }
                catch
                {
                    _allowMinimize = false;
                }

                return _allowMinimize;
            }
        }

        public string[] TitleBarControl
        {
            get
            {
                // Starts as an empty array, so a missing key yields zero entries rather than null.
                // Callers can check Length before using any part.
                string[] titleBarControl = new string[0];

                try
                {
                    // Splits on commas without trimming, so "A, B" gives "A" and " B" with its
                    // leading space kept. How many parts there are and what they mean is left to
                    // the caller.
                    titleBarControl = ConfigurationManager.AppSettings["TitleBarAssembly"].Split(",".ToCharArray());
                }
                catch
                {

                }

                return titleBarControl;
            }
        }

        public int NavigatorPadding
        {
            get
            {
                try
                {
                    // A missing or non-numeric value gives 0. A negative number parses and is
                    // returned unchanged.
                    _navigatorPadding = Int32.Parse(ConfigurationManager.AppSettings["NavigatorPadding"]);
                }
                catch
                {
                    _navigatorPadding = 0;
                }

                return _navigatorPadding;
            }
        }

        public NavigatorMode NavigatorType
        {
            get
            {
                try
                {
                    // Parsed by EnumUtil into a NavigatorMode member; BarTabGroup is used when
                    // that fails.
                    _navigatorMode = EnumUtil.Parse<NavigatorMode>(ConfigurationManager.AppSettings["NavigatorType"]);
                }
                catch
                {
                    _navigatorMode = NavigatorMode.BarTabGroup;
                }

                return _navigatorMode;
            }
        }

        public Size BarItemMinimumSize
        {
            get
            {
                try
                {
                    // Uses GetSizeFromConfigItem, which splits on both commas and spaces. So "125
                    // 25", "125,25" and "125, 25" all give 125 by 25.
                    _itemMinimumSize = GetSizeFromConfigItem("BarItemMinimumSize");
                }
                catch
                {
                    // Used when the key is missing, has fewer than two numbers, or holds text that
                    // is not a number.
                    _itemMinimumSize = new Size(125, 25);
                }

                return _itemMinimumSize;
            }
        }

        public Size BarItemMaximumSize
        {
            get
            {
                try
                {
                    // Parsed the same way as BarItemMinimumSize. Nothing checks that it is at
                    // least the minimum size.
                    _itemMaximumSize = GetSizeFromConfigItem("BarItemMaximumSize");
                }
                catch
                {
                    // Fallback of 200 by 40 for a missing or malformed setting.
                    _itemMaximumSize = new Size(200, 40);
                }

                return _itemMaximumSize;
            }
        }

        public VisualOrientation BarOrientation
        {
            get
            {
                try
                {
                    // Parsed by EnumUtil into a VisualOrientation member; Top is used when that
                    // fails.
                    _barOrientation = EnumUtil.Parse<VisualOrientation>(ConfigurationManager.AppSettings["BarOrientation"]);
                }
                catch
                {
                    _barOrientation = VisualOrientation.Top;
                }

                return _barOrientation;
            }
        }


        public int BarFirstItemInset
        {
            get
            {
                try
                {
                    int parsedValue;
                    // TryParse returns false on null or non-numeric text instead of throwing, so
                    // the else branch covers a missing key. The surrounding catch only guards the
                    // AppSettings read itself.
                    if (Int32.TryParse(ConfigurationManager.AppSettings["BarFirstItemInset"], out parsedValue))
                    {
                        _barFirstItemInset = parsedValue;
                    }
                    else
                    {
                        _barFirstItemInset = 0;
                    }

                }
                catch
                {
                    _barFirstItemInset = 0;
                }

                return _barFirstItemInset;
            }
        }


        public int BarPaddingInsideLeft
        {
            get
            {
                try
                {
                    // Each of the four inside paddings follows this pattern. The value is a whole
                    // number from its own key, or 0 when missing or not parsable. Negative numbers
                    // are not rejected.
                    _BarPaddingInsideLeft = Int32.Parse(ConfigurationManager.AppSettings["BarPaddingInsideLeft"]);
                }
                catch
                {
                    _BarPaddingInsideLeft = 0;
                }

                return _BarPaddingInsideLeft;
            }
        }

        public int BarPaddingInsideRight
        {
            get
            {
                try
                {
                    _BarPaddingInsideRight = Int32.Parse(ConfigurationManager.AppSettings["BarPaddingInsideRight"]);
                }
                catch
                {
                    _BarPaddingInsideRight = 0;
                }

                return _BarPaddingInsideRight;
            }
        }

        public int BarPaddingInsideTop
        {
            get
            {
                try
                {
                    _BarPaddingInsideTop = Int32.Parse(ConfigurationManager.AppSettings["BarPaddingInsideTop"]);
                }
                catch
                {
                    _BarPaddingInsideTop = 0;
                }

                return _BarPaddingInsideTop;
            }
        }

        public int BarPaddingInsideBottom
        {
            get
            {
                try
                {
                    _BarPaddingInsideBottom = Int32.Parse(ConfigurationManager.AppSettings["BarPaddingInsideBottom"]);
                }
                catch
                {
                    _BarPaddingInsideBottom = 0;
                }

                return _BarPaddingInsideBottom;
            }
        }


        public Color BarColour1
        {
            get
            {
                try
                {
                    // Read in GetHostColour's red, green, blue form under BarColour1. The fallback
                    // is Color.Empty, independent of BarColour2.
                    _barColour1 = GetHostColour("BarColour1");
                }
                catch
                {
                    _barColour1 = Color.Empty;
                }

                return _barColour1;
            }
        }

        public Color BarColour2
        {
            get
            {
                try
                {
                    // Second colour of the bar pair. It can be set or left empty regardless of
                    // BarColour1.
                    _barColour2 = GetHostColour("BarColour2");
                }
                catch
                {
                    _barColour2 = Color.Empty;
                }

                return _barColour2;
            }
        }

        public int TabColourAngle
        {
            get
            {
                try
                {
                    // Returns -1 when the key is missing or not a whole number. A configured value
                    // is passed through without any range check, so 450 stays 450.
                    _tabColourAngle = Int32.Parse(ConfigurationManager.AppSettings["TabColourAngle"]);
                }
                catch
                {
                    _tabColourAngle = -1;
                }

                return _tabColourAngle;
            }
        }

        #region Check Button
        public Font CheckButtonFont
        {
            get
            {
                try
                {
                    FontStyle readFontStyle;
                    try
                    {
                        // A switch on a null string takes the default branch, so a missing style
                        // key gives Regular without an exception. Only the exact spellings listed
                        // match: "BOLD" or "Bold, Italic" also fall to Regular, and no combined
                        // style can be configured.
                        switch (ConfigurationManager.AppSettings["CheckButtonFontStyle"])
                        {
                            case "Bold":
                            case "bold":
                                readFontStyle = FontStyle.Bold;
                                break;
                            case "Italic":
                            case "italic":
                                readFontStyle = FontStyle.Italic;
                                break;
                            case "Regular":
                            case "regular":
                            default:
                                readFontStyle = FontStyle.Regular;
                                break;
                        }
                    }
                    catch (ConfigurationErrorsException)
                    {
                        // Taken when the configuration system reports an error while reading the
                        // style key. Other exception types go to the outer catch, which replaces
                        // the whole font.
                        readFontStyle = FontStyle.Regular;
                    }

                    // Builds a new Font on every read, from the family name under CheckButtonFont
                    // and a whole-number point size. For example, "10.5" or a missing size makes
                    // Int32.Parse throw, which discards the chosen style as well and returns Arial
                    // 10 Regular.
                    _checkButtonFont =
                        new Font(ConfigurationManager.AppSettings["CheckButtonFont"],
                                 Int32.Parse(ConfigurationManager.AppSettings["CheckButtonFontSize"]),
                                 readFontStyle);

                }
                catch
                {
                    // The fallback font, also constructed fresh each time this path runs.
                    _checkButtonFont = new Font("Arial", 10, FontStyle.Regular);
                }

                return _checkButtonFont;

            }
        }

        public int CheckButtonPaddingLeft
        {
            get
            {
                try
                {
                    // Each of the four check button paddings reads its own key. A missing or
                    // unparsable value gives 0, independently of the other sides.
                    _checkButtonPaddingLeft = Int32.Parse(ConfigurationManager.AppSettings["CheckButtonPaddingLeft"]);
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
                    _checkButtonPaddingRight = Int32.Parse(ConfigurationManager.AppSettings["CheckButtonPaddingRight"]);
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
                    _checkButtonPaddingTop = Int32.Parse(ConfigurationManager.AppSettings["CheckButtonPaddingTop"]);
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
                    _checkButtonPaddingBottom = Int32.Parse(ConfigurationManager.AppSettings["CheckButtonPaddingBottom"]);
                }
                catch
                {
                    _checkButtonPaddingBottom = 0;
                }

                return _checkButtonPaddingBottom;

            }
        }

        public int CheckButtonRounding
        {
            get
            {
                try
                {
                    // Returns -1 when the key is missing or not a whole number. Any integer,
                    // including a negative one, is returned as written.
                    _checkButtonRounding = Int32.Parse(ConfigurationManager.AppSettings["CheckButtonRounding"]);
                }
                catch
                {
                    _checkButtonRounding = -1;
                }

                return _checkButtonRounding;
            }
        }

        public PaletteRelativeAlign CheckButtonImageHorizontalAlign
        {
            get
            {
                try
                {
                    // EnumUtil parses the text into a PaletteRelativeAlign member; Inherit is used
                    // when that fails.
                    _CheckButtonImageHorizontalAlign = EnumUtil.Parse<PaletteRelativeAlign>(ConfigurationManager.AppSettings["CheckButtonImageHorizontalAlign"]);
                }
                catch
                {
                    _CheckButtonImageHorizontalAlign = PaletteRelativeAlign.Inherit;
                }

                return _CheckButtonImageHorizontalAlign;

            }
        }


        public bool CheckButtonOverrideFocus
        {
            get
            {
                try
                {
                    // Convert.ToBoolean returns false for a null string instead of throwing, so a
                    // missing key gives false without reaching the catch. Text such as "yes"
                    // throws FormatException and also ends as false.
                    _checkButtonOverrideFocus = Convert.ToBoolean(ConfigurationManager.AppSettings["CheckButtonOverrideFocus"]);
                }
                catch
                {
                    _checkButtonOverrideFocus = false;
                }

                return _checkButtonOverrideFocus;
            }
        }

        public Color CheckButtonOverrideFocusShortTextColour1
        {
            get
            {
                try
                {
                    // One of two override colours for short text, each read under its own key.
                    // Either falls back to Color.Empty on its own.
                    _checkButtonOverrideFocusShortTextColour1 = GetHostColour("CheckButtonOverrideFocusShortTextColour1");
                }
                catch
                {
                    _checkButtonOverrideFocusShortTextColour1 = Color.Empty;
                }

                return _checkButtonOverrideFocusShortTextColour1;
            }
        }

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

        public PaletteColorStyle CheckButtonOverrideFocusShortTextColourStyle
        {
            get
            {
                try
                {
                    // Parsed into a PaletteColorStyle; Inherit is used for a missing or unknown
                    // name.
                    _checkButtonOverrideFocusShortTextColourStyle = EnumUtil.Parse<PaletteColorStyle>(ConfigurationManager.AppSettings["CheckButtonOverrideFocusShortTextColourStyle"]);
                }
                catch
                {
                    _checkButtonOverrideFocusShortTextColourStyle = PaletteColorStyle.Inherit;
                }

                return _checkButtonOverrideFocusShortTextColourStyle;
            }
        }

        public PaletteRelativeAlign CheckButtonContentShortTextHorizontalAlign
        {
            get
            {
                try
                {
                    // Parsed into a PaletteRelativeAlign; Inherit is used for a missing or unknown
                    // name, as for the vertical alignment below.
                    _CheckButtonContentShortTextHorizontalAlign = EnumUtil.Parse<PaletteRelativeAlign>(ConfigurationManager.AppSettings["CheckButtonContentShortTextHorizontalAlign"]);
                }
                catch
                {
                    _CheckButtonContentShortTextHorizontalAlign = PaletteRelativeAlign.Inherit;
                }

                return _CheckButtonContentShortTextHorizontalAlign;
            }
        }


        public PaletteRelativeAlign CheckButtonContentShortTextVerticalAlign
        {
            get
            {
                try
                {
                    _CheckButtonContentShortTextVerticalAlign = EnumUtil.Parse<PaletteRelativeAlign>(ConfigurationManager.AppSettings["CheckButtonContentShortTextVerticalAlign"]);
                }
                catch
                {
                    _CheckButtonContentShortTextVerticalAlign = PaletteRelativeAlign.Inherit;
                }

                return _CheckButtonContentShortTextVerticalAlign;
            }
        }
        #endregion


        public TabBorderStyle TabStyle
        {
            get
            {
                try
                {
                    // Read from the key TabBorderStyle rather than TabStyle. RoundedEqualSmall is
                    // used when parsing fails.
                    _tabStyle = EnumUtil.Parse<TabBorderStyle>(ConfigurationManager.AppSettings["TabBorderStyle"]);
                }
                catch
                {
                    _tabStyle = TabBorderStyle.RoundedEqualSmall;
                }

                return _tabStyle;
            }
        }

        public PaletteColorStyle TabColourStyle
        {
            get
            {
                try
                {
                    // Parsed into a PaletteColorStyle; Inherit is used when parsing fails.
                    _tabColourStyle = EnumUtil.Parse<PaletteColorStyle>(ConfigurationManager.AppSettings["TabColourStyle"]);
                }
                catch
                {
                    _tabColourStyle = PaletteColorStyle.Inherit;
                }

                return _tabColourStyle;
            }
        }

        public Color TabBaseFontColour
        {
            get
            {
                try
                {
                    // The five tab font colours fall back to Color.Black, unlike the other colour
                    // properties here, which fall back to Color.Empty. A missing font colour still
                    // gives an opaque colour.
                    _tabBaseFontColour = GetHostColour("TabBaseFontColour");
                }
                catch
                {
                    _tabBaseFontColour = Color.Black;
                }

                return _tabBaseFontColour;
            }
        }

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

        public Color TabBaseColour1
        {
            get
            {
                try
                {
                    // Each tab state (base, selected, tracking, pressed, disabled) has a pair of
                    // fill colours and a pair of border colours, read under keys ending in 1 and
                    // 2. Each colour falls back to Color.Empty on its own, so one member of a pair
                    // can be set while the other stays empty.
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

        public int BarColourAngle
        {
            get
            {
                try
                {
                    // Same rules as TabColourAngle, under its own key: -1 when missing or not a
                    // whole number, otherwise the integer as written.
                    _barColourAngle = Int32.Parse(ConfigurationManager.AppSettings["BarColourAngle"]);
                }
                catch
                {
                    _barColourAngle = -1;
                }

                return _barColourAngle;
            }
        }

        public Color TabBaseBorderColour1
        {
            get
            {
                try
                {
                    // Uses the same three-number colour format as every GetHostColour caller. A
                    // value such as "10, 20" with only two numbers makes this border colour empty.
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

        public Color TabCommonTextColour1
        {
            get
            {
                try
                {
                    // Shared text colour for tabs, read in the red, green, blue form with an empty
                    // fallback.
                    _tabCommonTextColour1 = GetHostColour("TabCommonTextColour1");
                }
                catch
                {
                    _tabCommonTextColour1 = Color.Empty;
                }

                return _tabCommonTextColour1;
            }
        }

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

        public PaletteColorStyle TabDisabledColorStyle
        {
            get
            {
                try
                {
                    // Falls back to Switch25, unlike the other colour styles in this class, which
                    // fall back to Inherit.
                    _tabDisabledColorStyle = EnumUtil.Parse<PaletteColorStyle>(ConfigurationManager.AppSettings["TabDisabledColorStyle"]);
                }
                catch
                {
                    _tabDisabledColorStyle = PaletteColorStyle.Switch25;
                }

                return _tabDisabledColorStyle;
            }
        }

        public InheritBool TabDraw
        {
            get
            {
                try
                {
                    // Parsed into an InheritBool member. Inherit is used for a missing or unknown
                    // name.
                    _tabDraw = EnumUtil.Parse<InheritBool>(ConfigurationManager.AppSettings["TabDraw"]);

                }
                catch
                {
                    _tabDraw = InheritBool.Inherit;
                }

                return _tabDraw;
            }
        }

        public PaletteColorStyle BarColourStyle
        {
            get
            {
                try
                {
                    // Parsed into a PaletteColorStyle; Inherit is used when parsing fails.
                    _barColourStyle = EnumUtil.Parse<PaletteColorStyle>(ConfigurationManager.AppSettings["BarColourStyle"]);
                }
                catch
                {
                    _barColourStyle = PaletteColorStyle.Inherit;
                }

                return _barColourStyle;
            }
        }

        public PaletteRectangleAlign TabColourAlign
        {
            get
            {
                try
                {
                    // Parsed into a PaletteRectangleAlign; Inherit is used when parsing fails.
                    _tabColourAlign = EnumUtil.Parse<PaletteRectangleAlign>(ConfigurationManager.AppSettings["TabColourAlign"]);
                }
                catch
                {
                    _tabColourAlign = PaletteRectangleAlign.Inherit;
                }

                return _tabColourAlign;
            }
        }

        public Color SeperatorDark
        {
            get
            {
                try
                {
                    // The keys are SeperatorDarkColour and SeperatorLightColour, spelled exactly
                    // as shown, and each falls back to Color.Empty.
                    _seperatorDark = GetHostColour("SeperatorDarkColour");
                }
                catch
                {
                    _seperatorDark = Color.Empty;
                }

                return _seperatorDark;
            }
        }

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

        public bool PaintStatusBar
        {
            get
            {
                try
                {
                    // bool.Parse makes a missing key throw, so status bar painting is off unless
                    // the setting parses as true.
                    _PaintStatusBar = bool.Parse(ConfigurationManager.AppSettings["PaintStatusBar"]);
                }
                catch
                {
                    _PaintStatusBar = false;
                }

                return _PaintStatusBar;
            }
        }

        public Color StatusBarColour1
        {
            get
            {
                try
                {
                    // The status bar has two fill colours and two border colours, each read
                    // separately in the red, green, blue form and each empty when missing or
                    // malformed.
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

        public InheritBool HeaderGroupBorderDraw
        {
            get
            {
                try
                {
                    // Parsed into an InheritBool member; Inherit is used when parsing fails.
                    _HeaderGroupBorderDraw = EnumUtil.Parse<InheritBool>(ConfigurationManager.AppSettings["HeaderGroupBorderDraw"]);

                }
                catch
                {
                    _HeaderGroupBorderDraw = InheritBool.Inherit;
                }

                return _HeaderGroupBorderDraw;
            }
        }


        public PaletteDrawBorders HeaderGroupBorderDrawBorders
        {
            get
            {
                try
                {
                    // Parsed into a PaletteDrawBorders member; Inherit is used when parsing fails.
                    _HeaderGroupBorderDrawBorders = EnumUtil.Parse<PaletteDrawBorders>(ConfigurationManager.AppSettings["HeaderGroupBorderDrawBorders"]);

                }
                catch
                {
                    _HeaderGroupBorderDrawBorders = PaletteDrawBorders.Inherit;
                }

                return _HeaderGroupBorderDrawBorders;
            }
        }



        #region Splash Screen
        public string[] SplashControl
        {
            get
            {
                // Starts empty, so a missing SplashScreenAssembly key returns a zero-length array
                // rather than null.
                string[] splashControl = new string[0];

                try
                {
                    // Splits on commas without trimming, the same way as TitleBarControl, so any
                    // space after a comma stays at the start of the next part.
                    splashControl = ConfigurationManager.AppSettings["SplashScreenAssembly"].Split(",".ToCharArray());
                }
                catch
                {

                }

                return splashControl;
            }
        }
        #endregion

        #endregion

        #region Methods

        #region Private

        // Return as a size
        private Size GetSizeFromConfigItem(string configItem)
        {
            // Splits on both commas and spaces and drops empty entries. So a value such as "200 ,
            // 40" still gives exactly "200" and "40". Errors are not caught here: a null key fails
            // at Split, fewer than two values fail on the index, and text fails in
            // Convert.ToInt32. Each caller wraps the call and substitutes its own fallback.
            char[] splitters = new char[] { ',', ' ' };

            String appSetting = ConfigurationManager.AppSettings[configItem];

            String[] itemValues = ConfigurationManager.AppSettings[configItem].Split(splitters, StringSplitOptions.RemoveEmptyEntries);

            // Only the first two values are used. For example, "200,40,5" gives a width of 200 and
            // a height of 40.
            return new Size(Convert.ToInt32(itemValues[0]), Convert.ToInt32(itemValues[1]));
        }

        /// <summary>
        /// Reads a colour written as three numbers for red, green and blue and returns it fully
        /// opaque. For "0, 120, 215", the split gives three strings and the loop converts them to
        /// 0, 120 and 215. Color.FromArgb then builds the colour with alpha 255. Failures propagate
        /// to the calling property, which turns them into its fallback.
        /// </summary>
        private Color GetHostColour(string colourType)
        {
            char[] charSeparators = new char[] { ',', ' ' };
            // Create an array of integers 
            Int32[] argbValues = new Int32[3];

            // Commas, spaces or both may separate the numbers, and empty entries are dropped. A
            // missing key throws here because Split is called on null. A fourth value is ignored,
            // so no alpha can be configured.
            string[] values = ConfigurationManager.AppSettings[colourType].Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);

            // Create an array of integers 
            argbValues = new Int32[3];

            // The loop runs exactly three times, so fewer than three values throw
            // IndexOutOfRangeException. Each component must end up between 0 and 255. Otherwise
            // Color.FromArgb throws ArgumentException, for example for "300, 0, 0", and the
            // calling property uses its fallback.
            for (int loop = 0; loop < argbValues.Length; loop++)
            {
                // Convert each string value to a number
                argbValues[loop] = ConvertUtil.ToInt16(values[loop]);
            }

            // Convert to colour
            return Color.FromArgb(argbValues[0],
                                    argbValues[1],
                                    argbValues[2]);
        }
        #endregion

        #endregion



    }
}
