/*
 * Wraps a single ThreeGListControlMenuItem in a user control so a form can place it as one menu
 * list. Most public properties hold no value of their own and read or write the matching property
 * on that inner list, so designer settings go straight to it. The constructor builds the inner
 * list in InitializeComponent and only then subscribes to its selection and double-click events.
 * Those handlers unwrap the clicked row and raise this control's own typed events, carrying either
 * the underlying MenuItem3G or the StackMenuItem. Adding, clearing, filtering, paging and clearing
 * the selection are passed to the inner list unchanged.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using System;
using Brinetra.ThreeG.CommonControls.ThreeGListControl;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    public class MenuListControl : UserControl
    {
        private IContainer components;
        /// <summary>
        /// The one list that stores, draws and selects every row. It is created in
        /// InitializeComponent, docked to fill this control and added to Controls, so it is
        /// disposed with this control.
        /// </summary>
        private ThreeGListControlMenuItem listVehicleSelection;

        #region public enums

        public enum MenuReturnModeType : byte
        {
            SelectedSystem = 0,
            SelectedSystemGroup = 1,
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Raised when a row holding a single MenuItem3G becomes selected; the args carry the item
        /// taken from that row's Tag.
        /// </summary>
        public event EventHandler<MenuItem3GEventArgs> _threeGMenuItemSelected;
        /// <summary>
        /// Raised only on a double-click of a single-item row; double-clicking a stack row raises
        /// nothing.
        /// </summary>
        public event EventHandler<MenuItem3GEventArgs> _threeGMenuItemDoubleClicked;
        /// <summary>
        /// Raised when a stack row becomes selected, including the StackMenuGridItem rows that
        /// AddListContents(Stack) creates.
        /// </summary>
        public event EventHandler<StackMenuItem3GEventArgs> _StackMenuItemSelected;
        #endregion

        #region properties

        /// <summary>
        /// Like the other ListBehavior and item-state properties below, nothing is stored here;
        /// every get and set goes straight to the inner list, so the value read back is whatever
        /// the inner list holds.
        /// </summary>
        [Description("Display items in a Grid View fashion")]
        [Category("ListBehavior")]
        public bool DisplayGridViewOfItems
        {
            get {
                
                return listVehicleSelection.DisplayGridViewOfItems ;
                
            }
            set
            {
                
                listVehicleSelection.DisplayGridViewOfItems = value;
                
            }
        }

        /// <summary>
        /// Forwarded unchanged, with no range check at this level, so any limits are applied by the
        /// inner list.
        /// </summary>
        [Description("Grid view display column/row separater width")]
        [Category("ListBehavior")]
        public int GridLineWidth
        {
            get
            {
               
                return listVehicleSelection.GridLineWidth;
            }
            set
            {
              
                listVehicleSelection.GridLineWidth = value;
            }
        }

        [Description("Grid view display - column delimiter string")]
        [Category("ListBehavior")]
        public string ColumnDelimiter
        {
            get
            {
             
                return listVehicleSelection.ColumnDelimiter;
            }
            set
            {
               
                listVehicleSelection.ColumnDelimiter = value;
            }
        }

        [Description("X text offset from grid lines")]
        [Category("ListBehavior")]
        public int TextOffsetX
        {
            get
            {
                
                return listVehicleSelection.TextOffsetX;
            }
            set
            {
              
                listVehicleSelection.TextOffsetX = value;
            }
        }

        [Description("Y text offset from grid lines")]
        [Category("ListBehavior")]
        public int TextOffsetY
        {
            get
            {
              
                return listVehicleSelection.TextOffsetY;
            }
            set
            {
               
                listVehicleSelection.TextOffsetY = value;
            }
        }

        

        [Description("Round corners of each list item in the control")]
        [Category("ListBehavior")]
        public bool RoundCorners
        {
            get {
              
                return listVehicleSelection.RoundCorners;
            }
            set {
               
                listVehicleSelection.RoundCorners = value;
            }
        }

        /// <summary>
        /// Spelled Centre here but mapped to the inner CenterSelected, which InitializeComponent
        /// sets to true.
        /// </summary>
        [Description("Centre the selected list item in the control")]
        [Category("ListBehavior")]
        public bool CentreSelectedItem
        {
            get
            {
                return listVehicleSelection.CenterSelected;
            }
            set
            {
                listVehicleSelection.CenterSelected = value;
            }
        }

        /// <summary>
        /// InitializeComponent starts this at "No Items in Menu".
        /// </summary>
        [Description("Message to display if the list is empty")]
        [Category("ListBehavior")]
        public string ListEmptyMessage
        {
            get
            {
                return listVehicleSelection.ListEmptyMessage;
            }
            set
            {
              
                listVehicleSelection.ListEmptyMessage = value;
            }
        }

        /// <summary>
        /// InitializeComponent starts every row at a height of 40.
        /// </summary>
        [Description("Specifies the height of each item in the list")]
        [Category("ListBehavior")]
        public int ListMenuItemHeight
        {
            get
            {
               
                return listVehicleSelection.MenuItemHeight;
            }
            set
            {
               
                listVehicleSelection.MenuItemHeight = value;
            }
        }

        /// <summary>
        /// Sets the inner list's font, not this control's: InitializeComponent gives the list
        /// Verdana 12 pt while the UserControl itself uses Verdana 9.75 pt.
        /// </summary>
        [Description("Font used for list item text")]
        [Category("ListBehavior")]
        public Font ListItemFont
        {
            get
            {
               
                return listVehicleSelection.Font;
            }
            set
            {
                
                listVehicleSelection.Font = value;
            }
        }

        /// <summary>
        /// Maps to the inner list's BackColor, which InitializeComponent starts at White.
        /// </summary>
        [Description("Background color for the list")]
        [Category("ListBehavior")]
        [DefaultValue(typeof(Color), "White")]
        public Color ListBackColour
        {
            get
            {
               
                return listVehicleSelection.BackColor;
            }
            set
            {
              
                listVehicleSelection.BackColor = value;
            }
        }

        /// <summary>
        /// InitializeComponent does not set this, so it starts at the inner list's own default.
        /// </summary>
        [Description("List items will use gradient style for back colour")]
        [Category("ListBehavior")]
        public bool UseContainerGradient
        {
            get {
               return listVehicleSelection.UseContainerGradient;
            }
            set {
                listVehicleSelection.UseContainerGradient = value;
            }
        }
        

        /// <summary>
        /// The Normal, Tracking and Selected groups each forward a back colour, a second gradient
        /// colour, a border colour and a font colour. The DefaultValue attributes only guide
        /// designer serialization and Reset; the starting values come from InitializeComponent.
        /// </summary>
        [Description("Background color for normal list items")]
        [Category("ListItem_StateNormal")]
        [DefaultValue(typeof(Color), "White")]
        public Color NormalItemBackColour
        {
            get
            {
               
                return listVehicleSelection.NormalItemBackColour;
            }
            set
            {
              
                listVehicleSelection.NormalItemBackColour = value;
            }
        }

        /// <summary>
        /// The second gradient colours are not set in InitializeComponent, so they start from the
        /// inner list's own defaults.
        /// </summary>
        [Description("Second gradient background color for normal list items")]
        [Category("ListItem_StateNormal")]
        [DefaultValue(typeof(Color), "White")]
        public Color NormalItemBackColour2
        {
            get
            {
               
                return listVehicleSelection.NormalItemBackColour2;
            }
            set
            {
               
                listVehicleSelection.NormalItemBackColour2 = value;
            }
        }

        [Description("Border color for normal list items")]
        [Category("ListItem_StateNormal")]
        [DefaultValue(typeof(Color), "Black")]
        public Color NormalItemBorderColour
        {
            get
            {
                
                return listVehicleSelection.NormalItemBorderColour;
            }
            set
            {
                listVehicleSelection.NormalItemBorderColour = value;
            }
        }

        [Description("Font color for normal list items")]
        [Category("ListItem_StateNormal")]
        [DefaultValue(typeof(Color), "Black")]
        public Color NormalItemFontColour
        {
            get
            {
               
                return listVehicleSelection.NormalItemFontColour;
            }
            set
            {
               
                listVehicleSelection.NormalItemFontColour = value;
            }
        }

        [Description("Background color for tracking list items")]
        [Category("ListItem_StateTracking")]
        [DefaultValue(typeof(Color), "LightGray")]
        public Color TrackingItemBackColour
        {
            get
            {
                
                return listVehicleSelection.TrackingItemBackColour;
            }
            set
            {
                
                listVehicleSelection.TrackingItemBackColour = value;
            }
        }

        [Description("Second gradient background color for tracking list items")]
        [Category("ListItem_StateTracking")]
        [DefaultValue(typeof(Color), "LightGray")]
        public Color TrackingItemBackColour2
        {
            get
            {
                
                return listVehicleSelection.TrackingItemBackColour2;
            }
            set
            {
               
                listVehicleSelection.TrackingItemBackColour2 = value;
            }
        }

        [Description("Border color for tracking list items")]
        [Category("ListItem_StateTracking")]
        [DefaultValue(typeof(Color), "Black")]
        public Color TrackingItemBorderColour
        {
            get
            {
               
                return listVehicleSelection.TrackingItemBorderColour;
            }
            set
            {
               
                listVehicleSelection.TrackingItemBorderColour = value;
            }
        }

        [Description("Font color for tracking list items")]
        [Category("ListItem_StateTracking")]
        [DefaultValue(typeof(Color), "Black")]
        public Color TrackingItemFontColour
        {
            get
            {
               
                return listVehicleSelection.TrackingItemFontColour;
            }
            set
            {
                
                listVehicleSelection.TrackingItemFontColour = value;
            }
        }

        [Description("Background color for selected list items")]
        [Category("ListItem_StateSelected")]
        [DefaultValue(typeof(Color), "Gray")]
        public Color SelectedItemBackColour
        {
            get
            {
               
                return listVehicleSelection.SelectedItemBackColour;
            }
            set
            {
                
                listVehicleSelection.SelectedItemBackColour = value;
            }
        }

        [Description("Second gradient background color for selected list items")]
        [Category("ListItem_StateSelected")]
        [DefaultValue(typeof(Color), "Gray")]
        public Color SelectedItemBackColour2
        {
            get
            {
               
                return listVehicleSelection.SelectedItemBackColour2;
            }
            set
            {
               
                listVehicleSelection.SelectedItemBackColour2 = value;
            }
        }

        [Description("Border color for selected list items")]
        [Category("ListItem_StateSelected")]
        [DefaultValue(typeof(Color), "Black")]
        public Color SelectedItemBorderColour
        {
            get
            {
               
                return listVehicleSelection.SelectedItemBorderColour;
            }
            set
            {
                
                listVehicleSelection.SelectedItemBorderColour = value;
            }
        }

        [Description("Font color for selected list items")]
        [Category("ListItem_StateSelected")]
        [DefaultValue(typeof(Color), "Black")]
        public Color SelectedItemFontColour
        {
            get
            {
                
                return listVehicleSelection.SelectedItemFontColour;
            }
            set
            {
               
                listVehicleSelection.SelectedItemFontColour = value;
            }
        }

        /// <summary>
        /// Filed under the selected-item category but forwarded like the rest; InitializeComponent
        /// sets it to 0.
        /// </summary>
        [Description("Scroll Margin")]
        [Category("ListItem_StateSelected")]
        [DefaultValue(typeof(int), "0")]
        public int ScrollMargin
        {
            get {
                
                return listVehicleSelection.ScrollMargin;
            }
            set {
                
                listVehicleSelection.ScrollMargin = value;
            }
        }

        /// <summary>
        /// Nullable, so a header colour can be left unset; the value, null included, is handed to
        /// the inner list as it is.
        /// </summary>
        [Description("Background color for header list items")]
        [Category("ListItem_Header")]
        [DefaultValue(typeof(Color), "Gray")]
        public Color? HeaderItemBackColour
        {
            get
            {
               
                return listVehicleSelection.HeaderItemBackColour;
            }
            set
            {
               
                listVehicleSelection.HeaderItemBackColour = value;
            }
        }

        [Description("Font color for header list items")]
        [Category("ListItem_Header")]
        [DefaultValue(typeof(Color), "Black")]
        public Color? HeaderItemFontColour
        {
            get
            {
              
                return listVehicleSelection.HeaderItemFontColour;
            }
            set
            {
                
                listVehicleSelection.HeaderItemFontColour = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Index for the Selected row 
        /// </summary>
        public int SelectedRow
        {
            // -1 means no row is selected; InitializeComponent starts the inner list there.
            get
            {
                return listVehicleSelection.SelectedIndex;
            }

            set
            {
                listVehicleSelection.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Returns the currently selected text (i.e. not the previously selected!)
        /// </summary>
        public string SelectedText
        {
            get
            {
                return _selectedRowText;
            }
            set
            {
                _selectedRowText = value;
            }
        }

        /// <summary>
        /// Plain backing field that starts as an empty string and changes only through the
        /// SelectedText setter; the selection handlers in this class do not write it.
        /// </summary>
        protected string _selectedRowText = "";

        #endregion

        #region Overrides

        /// <summary>
        /// Gives subclasses the inner list typed only as a ScrollableControl, for scrolling or
        /// layout work without its item API.
        /// </summary>
        protected ScrollableControl InnerListControl { get { return listVehicleSelection; } }
       

        /// <summary>
        /// Subscribing only after InitializeComponent means the SelectedIndex = -1 assignment made
        /// there cannot reach the handlers below.
        /// </summary>
        public MenuListControl()
        {
            InitializeComponent();
            listVehicleSelection.SelectedIndexChanged += new ThreeGListControlBase.SelectedItemChangedEventHandler(listVehicleSelection_SelectedIndexChanged);
            listVehicleSelection.ItemDoubleClickedEvent += new ThreeGListControlBase.ItemDoubleClickedEventHandler(listVehicleSelection_ItemDoubleClickedEvent);
        }
        #endregion

        #region Events

        private void MenuListControl_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
               
            }
        }

        /// <summary>
        /// Sets the list contents for the control
        /// </summary>
        /// <param name="menuList"></param>
        public void SetListContents(List<string> menuList)
        {
        }

        /// <summary>
        /// Adds the menu items to the list
        /// </summary>
        /// <param name="menuItems"></param>
        public void AddListContents(List<MenuItem3G> menuItems)
        {
            // Each MenuItem3G becomes its own single-item row.
            listVehicleSelection.Add(menuItems);
        }

        public void AddListContents(Stack<MenuItem3G> menuItems)
        {
            // The whole stack becomes one row, which the inner list builds as a StackMenuGridItem.
            listVehicleSelection.Add(menuItems);
        }

        /// <summary>
        /// Clears the contents of the list
        /// </summary>
        public void ClearList()
        {
            listVehicleSelection.Clear();
        }

        /// <summary>
        /// Clears the current selection
        /// </summary>
        public void ClearSelection()
        {
            listVehicleSelection.ClearSelection();
        }

        public void Filter(string filterText)
        {
            // Rows whose text contains filterText, ignoring case, stay visible, and so do header
            // rows; an empty string shows every row again.
            listVehicleSelection.Filter(filterText);
        }

        public void PageDown()
        {
            listVehicleSelection.PageDown();
        }

        public void PageUp()
        {
            listVehicleSelection.PageUp();
        }

         /// <summary>
         /// Turns an inner selection change into one of this control's events. It runs under
         /// lock(this), like the double-click handler, so subscribers run while that lock is held.
         /// </summary>
         private void listVehicleSelection_SelectedIndexChanged(Object obj, int selectedIndex)
        {
             lock (this)
             {
                 // -1 means the selection was cleared, so no event is raised.
                 if (selectedIndex != -1)
                 {
                      // ThreeGMenuItem and StackMenuItem both derive from TextListItem but not
                      // from each other, so the order of the tests does not change which branch
                      // runs; any other row type raises nothing.
                      if (obj is ThreeGMenuItem)
                      {
                          ThreeGMenuItem menuItem = (obj as ThreeGMenuItem);
                          // Tag holds the MenuItem3G given to the ThreeGMenuItem; the as-cast
                          // passes null on if Tag holds anything else.
                          MenuItemSelected((menuItem).Tag as MenuItem3G);
                      }

                      else if (obj is StackMenuItem)
                      {
                          StackMenuItemSelected(obj as StackMenuItem);    
                      }
                }
            }
        }

        /// <summary>
        /// Only single-item rows raise a double-click event; stack rows and index -1 are ignored.
        /// </summary>
        private void listVehicleSelection_ItemDoubleClickedEvent(Object obj, int selectedIndex)
        {
            lock (this)
            {
                if (selectedIndex != -1)
                {
                    if (obj is ThreeGMenuItem)
                    {
                        ThreeGMenuItem menuItem = (obj as ThreeGMenuItem);
                        MenuItemDoubleClicked((menuItem).Tag as MenuItem3G);
                    }
                }
            }
        }

        #region EventHandling

        /// <summary>
        /// Builds the args only when someone is subscribed; the sender is this control, not the
        /// inner list.
        /// </summary>
        private void MenuItemSelected(MenuItem3G menuItem)
        {
            if (_threeGMenuItemSelected != null)
            {
                MenuItem3GEventArgs menuItem3GSelectedArgs = new MenuItem3GEventArgs(menuItem);
                _threeGMenuItemSelected.Invoke(this, menuItem3GSelectedArgs);
            }
        }

        private void StackMenuItemSelected(StackMenuItem menuItem)
        {
            if (_StackMenuItemSelected != null)
            {
                StackMenuItem3GEventArgs menuItem3GSelectedArgs = new StackMenuItem3GEventArgs(menuItem);
                _StackMenuItemSelected.Invoke(this, menuItem3GSelectedArgs);
            }
        }

        private void MenuItemDoubleClicked(MenuItem3G menuItem)
        {
            if (_threeGMenuItemDoubleClicked != null)
            {
                MenuItem3GEventArgs menuItem3GSelectedArgs = new MenuItem3GEventArgs(menuItem);
                _threeGMenuItemDoubleClicked.Invoke(this, menuItem3GSelectedArgs);
            }
        }

        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The inner list sits in Controls, so base.Dispose disposes it together with this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SuspendLayout holds off layout while the inner list is configured and added;
        /// ResumeLayout(false) then resumes it without forcing an immediate layout pass. The Load
        /// handler is also wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.listVehicleSelection = new ThreeGListControlMenuItem();
            this.SuspendLayout();
            // 
            // listVehicleSelection
            // 
            this.listVehicleSelection.AutoScroll = true;
            this.listVehicleSelection.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.listVehicleSelection.BackColor = Color.White;
            this.listVehicleSelection.BackgroundColor = Color.Transparent;
            this.listVehicleSelection.CenterSelected = true;
            this.listVehicleSelection.Dock = DockStyle.Fill;
            this.listVehicleSelection.Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.listVehicleSelection.ListEmptyMessage = "No Items in Menu";
            this.listVehicleSelection.Location = new Point(0, 0);
            this.listVehicleSelection.Margin = new Padding(0);
            this.listVehicleSelection.MenuItemHeight = 40;
            this.listVehicleSelection.Name = "listVehicleSelection";
            this.listVehicleSelection.NormalItemBackColour = Color.White;
            this.listVehicleSelection.NormalItemBorderColour = Color.Black;
            this.listVehicleSelection.NormalItemFontColour = Color.Black;
            this.listVehicleSelection.ScrollMargin = 0;
            this.listVehicleSelection.SelectedIndex = -1;
            this.listVehicleSelection.SelectedItemBackColour = Color.Gray;
            this.listVehicleSelection.SelectedItemBorderColour = Color.Black;
            this.listVehicleSelection.SelectedItemFontColour = Color.Black;
            this.listVehicleSelection.Size = new Size(100, 100);
            this.listVehicleSelection.TabIndex = 0;
            this.listVehicleSelection.TrackingItemBackColour = Color.Gray;
            this.listVehicleSelection.TrackingItemBorderColour = Color.Black;
            this.listVehicleSelection.TrackingItemFontColour = Color.Black;
            // 
            // MenuListControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.listVehicleSelection);
            this.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MenuListControl";
            this.Size = new Size(100, 100);
            this.Load += new EventHandler(this.MenuListControl_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
