// Stand-in for the Krypton Navigator (ComponentFactory.Krypton.Navigator), built on the WinForms
// TabControl: pages are tab pages, the selected page and the Selecting/SelectedPageChanged events
// are the tab control's; the bar, button and palette settings the portal (009) makes are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    /// <summary>
    /// Imitates the Krypton Navigator with a WinForms TabControl, unlike Krypton, whose navigator
    /// is not a tab control. Pages are tab pages, and the selected page and the Selecting and
    /// SelectedPageChanged events come from the tab control's own selection events. Palette states,
    /// bar sizes, buttons and headers are only stored and never affect drawing, unlike Krypton,
    /// which renders them.
    /// </summary>
    public class PaletteNavigatorState
    {
        public PaletteNavigatorState()
        {
            CheckButton = new PaletteTriple();
            Tab = new PaletteTriple();
            HeaderGroup = new PaletteTriple();
            Page = new PaletteBack();
            Panel = new PaletteBack();
            Bar = new PaletteBar();
        }
        public PaletteTriple CheckButton { get; private set; }
        public PaletteTriple Tab { get; private set; }
        public PaletteTriple HeaderGroup { get; private set; }
        public PaletteBack Page { get; private set; }
        public PaletteBack Panel { get; private set; }
        public PaletteBar Bar { get; private set; }
    }

    public class PaletteBar
    {
        public Padding BarPaddingInside { get; set; }
    }

    public class KryptonPage : TabPage
    {
        private string _toolTipTitle;
        public KryptonPage()
        {
            StateCommon = new PaletteNavigatorState();
            StateNormal = new PaletteNavigatorState();
            StateDisabled = new PaletteNavigatorState();
            StateSelected = new PaletteNavigatorState();
            StateTracking = new PaletteNavigatorState();
        }
        public string TextTitle { get; set; }
        public string TextDescription { get; set; }
        /// <summary>Also the page's tool tip, as the navigator maps it (MapKryptonPageText.ToolTipTitle).</summary>
        public string ToolTipTitle { get { return _toolTipTitle; } set { _toolTipTitle = value; ToolTipText = value; } }
        public Image ImageSmall { get; set; }
        public PaletteNavigatorState StateCommon { get; private set; }
        public PaletteNavigatorState StateNormal { get; private set; }
        public PaletteNavigatorState StateDisabled { get; private set; }
        public PaletteNavigatorState StateSelected { get; private set; }
        public PaletteNavigatorState StateTracking { get; private set; }
    }

    public class KryptonPageCancelEventArgs : CancelEventArgs
    {
        public KryptonPageCancelEventArgs(KryptonPage page, int index) { Item = page; Index = index; }
        public KryptonPage Item { get; private set; }
        public int Index { get; private set; }
    }

    /// <summary>The navigator's pages: its tab pages, seen as KryptonPage.</summary>
    public class KryptonPageCollection : IEnumerable<KryptonPage>
    {
        private readonly TabControl _owner;
        internal KryptonPageCollection(TabControl owner) { _owner = owner; }
        public int Count { get { return _owner.TabPages.Count; } }
        public KryptonPage this[int index] { get { return (KryptonPage)_owner.TabPages[index]; } }
        public void Add(KryptonPage page) { _owner.TabPages.Add(page); }
        public void Remove(KryptonPage page) { _owner.TabPages.Remove(page); }
        public void Clear() { _owner.TabPages.Clear(); }
        public IEnumerator<KryptonPage> GetEnumerator() { foreach (TabPage page in _owner.TabPages) yield return (KryptonPage)page; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class NavigatorBar
    {
        private readonly TabControl _owner;
        private VisualOrientation _orientation;
        internal NavigatorBar(TabControl owner) { _owner = owner; }
        public int BarFirstItemInset { get; set; }
        public int BarMinimumHeight { get; set; }
        /// <summary>
        /// Only Multiline turns on wrapping, so Shrinkline and Expandline behave as, and read back
        /// as, Singleline here, unlike Krypton, which lays them out differently.
        /// </summary>
        public BarMultiline BarMultiline { get { return _owner.Multiline ? BarMultiline.Multiline : BarMultiline.Singleline; } set { _owner.Multiline = value == BarMultiline.Multiline; } }
        public VisualOrientation BarOrientation
        {
            get { return _orientation; }
            set { _orientation = value; _owner.Alignment = value == VisualOrientation.Bottom ? TabAlignment.Bottom : value == VisualOrientation.Left ? TabAlignment.Left : value == VisualOrientation.Right ? TabAlignment.Right : TabAlignment.Top; }
        }
        public Size ItemMaximumSize { get; set; }
        public Size ItemMinimumSize { get; set; }
        public ButtonOrientation ItemOrientation { get; set; }
        public BarItemSizing ItemSizing { get; set; }
        public TabBorderStyle TabBorderStyle { get; set; }
    }

    public class ButtonSpecNavigator
    {
        public string Text { get; set; }
        public string ExtraText { get; set; }
        public Image Image { get; set; }
        public string UniqueName { get; set; }
    }

    public class NavigatorButton
    {
        public NavigatorButton()
        {
            CloseButton = new ButtonSpecNavigator();
            ContextButton = new ButtonSpecNavigator();
            NextButton = new ButtonSpecNavigator();
            PreviousButton = new ButtonSpecNavigator();
        }
        public ButtonDisplayLogic ButtonDisplayLogic { get; set; }
        public CloseButtonAction CloseButtonAction { get; set; }
        public ButtonDisplay CloseButtonDisplay { get; set; }
        public ButtonSpecNavigator CloseButton { get; private set; }
        public ButtonSpecNavigator ContextButton { get; private set; }
        public ButtonSpecNavigator NextButton { get; private set; }
        public ButtonSpecNavigator PreviousButton { get; private set; }
    }

    public class NavigatorHeader
    {
        public NavigatorHeader() { HeaderValuesPrimary = new ContentValues(); HeaderValuesSecondary = new ContentValues(); }
        public ContentValues HeaderValuesPrimary { get; private set; }
        public ContentValues HeaderValuesSecondary { get; private set; }
    }

    public class NavigatorToolTips
    {
        private readonly TabControl _owner;
        internal NavigatorToolTips(TabControl owner) { _owner = owner; }
        public bool AllowPageToolTips { get { return _owner.ShowToolTips; } set { _owner.ShowToolTips = value; } }
        public MapKryptonPageText MapText { get; set; }
    }

    public partial class KryptonNavigator : TabControl, ISupportInitialize
    {
        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(); }
        public KryptonNavigator()
        {
            Pages = new KryptonPageCollection(this);
            Bar = new NavigatorBar(this);
            Button = new NavigatorButton();
            Header = new NavigatorHeader();
            ToolTips = new NavigatorToolTips(this);
            StateCommon = new PaletteNavigatorState();
            StateNormal = new PaletteNavigatorState();
            StateDisabled = new PaletteNavigatorState();
            StatePressed = new PaletteNavigatorState();
            StateSelected = new PaletteNavigatorState();
            StateTracking = new PaletteNavigatorState();
            OverrideFocus = new PaletteNavigatorState();
        }

        public KryptonPageCollection Pages { get; private set; }
        public NavigatorBar Bar { get; private set; }
        public NavigatorButton Button { get; private set; }
        public NavigatorHeader Header { get; private set; }
        public NavigatorToolTips ToolTips { get; private set; }
        /// <summary>
        /// Only stored: the pages always show as tabs whatever the mode, whereas Krypton changes
        /// the navigator's whole layout with NavigatorMode.
        /// </summary>
        public NavigatorMode NavigatorMode { get; set; }
        public bool AllowPageDrag { get; set; }
        public bool AllowPageReorder { get; set; }
        public int DirtyPaletteCounter { get; set; }
        public PaletteNavigatorState StateCommon { get; private set; }
        public PaletteNavigatorState StateNormal { get; private set; }
        public PaletteNavigatorState StateDisabled { get; private set; }
        public PaletteNavigatorState StatePressed { get; private set; }
        public PaletteNavigatorState StateSelected { get; private set; }
        public PaletteNavigatorState StateTracking { get; private set; }
        public PaletteNavigatorState OverrideFocus { get; private set; }

        public KryptonPage SelectedPage { get { return SelectedTab as KryptonPage; } set { SelectedTab = value; } }

        /// <summary>Raised before a page is selected; setting Cancel keeps the current page.</summary>
        public new event EventHandler<KryptonPageCancelEventArgs> Selecting;
        public event EventHandler SelectedPageChanged;

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            var handler = Selecting;
            if (handler != null && e.TabPage != null && e.Action == TabControlAction.Selecting)
            {
                var args = new KryptonPageCancelEventArgs(e.TabPage as KryptonPage, e.TabPageIndex);
                handler(this, args);
                e.Cancel = args.Cancel;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var handler = SelectedPageChanged;
            if (handler != null) handler(this, e);
        }
    }
}
