/*
 * Renders one list row into an off-screen bitmap held in DoubleBuffer and copies that bitmap to
 * the screen in OnPaint. The row text comes from the wrapped object's ToString. In grid mode that
 * text is split on the column delimiter into cells, which are laid out left to right. RedrawBuffer
 * rebuilds the bitmap from the current selected and mouse-over state: setting Selected, resizing,
 * and mouse enter or leave all call it. The colour and layout setters only store values, so their
 * changes appear at the next rebuild. A left mouse press selects the row and raises
 * ItemSelectedEvent, and a double click raises ItemDoubleClickedEvent; both pass the item itself.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#endregion
namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    /// <summary>
    /// Meant to be subclassed: the only constructor is protected, and HeaderItem is virtual so a
    /// subclass can turn the row into a header.
    /// </summary>
    public class BaseListItem : ThreeGControlBase
    {
        #region Events

        /// <summary>
        /// Handlers receive the BaseListItem itself, not the wrapped object; the wrapped object is
        /// in its Tag.
        /// </summary>
        public delegate void ItemSelectedEventHandler( object obj );
        public event ItemSelectedEventHandler ItemSelectedEvent;

        /// <summary>
        /// Raised from the double-click handler with the item as argument, like the selection
        /// event.
        /// </summary>
        public delegate void ItemDoubleClickedEventHandler(object obj);
        public event ItemDoubleClickedEventHandler ItemDoubleClickedEvent;

        #endregion

        #region Private Members
        /// <summary>
        /// Margin in pixels left undrawn around each grid cell, on every side, so the gaps between
        /// cells read as grid lines.
        /// </summary>
        private int gridLineWidth = 1;
        /// <summary>
        /// Each character of this string is a separate separator, because DrawControlText splits on
        /// ToCharArray.
        /// </summary>
        private string columnDelimiter = "#";
        /// <summary>
        /// Inset in pixels from the left and right of a column to its text box; TextOffsetY does
        /// the same for the top and bottom.
        /// </summary>
        private int textOffsetX = 5;
        private int textOffsetY = 5;
        /// <summary>
        /// Passed to every DrawRect and DrawGradientRect call, except the outer header background,
        /// which is always drawn square.
        /// </summary>
        private bool roundCorners = true;

        /// <summary>
        /// The first and second back colours of each state are the two ends of the gradient when
        /// UseContainerGradient is set; otherwise only the first is used.
        /// </summary>
        private Color normalItemBackColour = Color.LightGray;
        private Color normalItemBackColour2 = Color.LightGray;
        private Color normalItemBorderColour = Color.Black;
        private Color normalItemFontColour = Color.Black;

        private Color trackingItemBackColour = Color.LightGray;
        private Color trackingItemBackColour2 = Color.LightGray;
        private Color trackingItemBorderColour = Color.Black;
        private Color trackingItemFontColour = Color.Black;

        private Color selectedItemBackColour = Color.LightGray;
        private Color selectedItemBackColour2 = Color.LightGray;
        private Color selectedItemBorderColour = Color.Black;
        private Color selectedItemFontColour = Color.Black;

        /// <summary>
        /// Outer background of header cells in grid mode, drawn behind the inner header rectangle.
        /// </summary>
        private Color headerBackColour = Color.White;
        
        /// <summary>
        /// Set by MouseEnter and cleared by MouseLeave; it picks the tracking colours over the
        /// normal ones when the row is not selected.
        /// </summary>
        private bool mouseOver = false;
        private bool selected = false;

        /// <summary>
        /// When false, the whole text goes into one column even if it contains the delimiter.
        /// </summary>
        private bool displayAsGridItem = false;
        private string controlText;
        private bool useContainerGradient = false;

        /// <summary>
        /// Null means no override: header cells then fall back to SelectedItemBackColour and
        /// selectedItemFontColour.
        /// </summary>
        private Color? headerItemBackColour = null;
        private Color? headerItemFontColour = null;

        /// <summary>
        /// Released in Dispose when disposing is true.
        /// </summary>
        private IContainer components;

        #endregion

        #region Exposed Properties

        /// <summary>
        /// Always false here; when a subclass returns true, text is centred, and in grid mode the
        /// header colours and BringToFront apply.
        /// </summary>
        public virtual bool HeaderItem
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The only setter here that redraws at once; the other setters take effect at the next
        /// RedrawBuffer.
        /// </summary>
        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                RedrawBuffer();
            }
        }

        /// <summary>
        /// Read on every draw to decide whether to split into columns and whether to use the grid
        /// or the framed background.
        /// </summary>
        public bool DisplayAsGridItem
        {
            get
            {
                return displayAsGridItem;
            }
            set
            {
                displayAsGridItem = value;
            }
        }

        /// <summary>
        /// Changing this does not redraw; the new margin appears at the next buffer rebuild.
        /// </summary>
        public int GridLineWidth
        {
            get
            {
                return gridLineWidth;
            }
            set
            {
                gridLineWidth = value;
            }
        }

        /// <summary>
        /// Split on each character, so a value of "#|" would treat both '#' and '|' as separators.
        /// </summary>
        public string ColumnDelimiter
        {
            get
            {
                return columnDelimiter;
            }
            set
            {
                columnDelimiter = value;
            }
        }

        /// <summary>
        /// Also shrinks the text box, which is colWidth minus twice this value, and so can force a
        /// smaller font.
        /// </summary>
        public int TextOffsetX
        {
            get
            {
                return textOffsetX;
            }
            set
            {
                textOffsetX = value;
            }
        }

        public int TextOffsetY
        {
            get
            {
                return textOffsetY;
            }
            set
            {
                textOffsetY = value;
            }
        }

        /// <summary>
        /// Applies to the next rebuild only; it does not trigger a redraw itself.
        /// </summary>
        public bool RoundCorners
        {
            get
            {
                return roundCorners;
            }
            set
            {
                roundCorners = value;
            }
        }

        /// <summary>
        /// Starts as obj.ToString() from the constructor; setting it does not redraw.
        /// </summary>
        public string ControlText
        {
            get
            {
                return controlText;
            }
            set
            {
                controlText = value;
            }
        }

        /// <summary>
        ///  Sets whether or not the control should use a gradient brush for its drawing.
        /// </summary>
        public bool UseContainerGradient
        {
            get
            {
                return useContainerGradient;
            }
            set
            {
                useContainerGradient = value;
            }
        }

        /// <summary>
        /// Border and font colours come in the same normal, tracking and selected sets; DrawControl
        /// and DrawText pick among them.
        /// </summary>
        public Color NormalItemBackColour
        {
            get
            {
                return normalItemBackColour;
            }
            set
            {
                normalItemBackColour = value;
            }
        }

        public Color NormalItemBackColour2
        {
            get
            {
                return normalItemBackColour2;
            }
            set
            {
                normalItemBackColour2 = value;
            }
        }

        public Color NormalItemBorderColour
        {
            get
            {
                return normalItemBorderColour;
            }
            set
            {
                normalItemBorderColour = value;
            }
        }

        public Color NormalItemFontColour
        {
            get
            {
                return normalItemFontColour;
            }
            set
            {
                normalItemFontColour = value;
            }
        }

        public Color TrackingItemBackColour
        {
            get
            {
                return trackingItemBackColour;
            }
            set
            {
                trackingItemBackColour = value;
            }
        }

        public Color TrackingItemBackColour2
        {
            get
            {
                return trackingItemBackColour2;
            }
            set
            {
                trackingItemBackColour2 = value;
            }
        }

        public Color TrackingItemBorderColour
        {
            get
            {
                return trackingItemBorderColour;
            }
            set
            {
                trackingItemBorderColour = value;
            }
        }

        public Color TrackingItemFontColour
        {
            get
            {
                return trackingItemFontColour;
            }
            set
            {
                trackingItemFontColour = value;
            }
        }

        public Color SelectedItemBackColour
        {
            get
            {
                return selectedItemBackColour;
            }
            set
            {
                selectedItemBackColour = value;
            }
        }

        public Color SelectedItemBackColour2
        {
            get
            {
                return selectedItemBackColour2;
            }
            set
            {
                selectedItemBackColour2 = value;
            }
        }

        public Color SelectedItemBorderColour
        {
            get
            {
                return selectedItemBorderColour;
            }
            set
            {
                selectedItemBorderColour = value;
            }
        }

        public Color SelectedItemFontColour
        {
            get
            {
                return selectedItemFontColour;
            }
            set
            {
                selectedItemFontColour = value;
            }
        }

        /// <summary>
        /// Nullable so "not set" can be told apart from any real colour; HasValue is tested before
        /// Value is read.
        /// </summary>
        public Color? HeaderItemBackColour
        {
            get
            {
                return headerItemBackColour;
            }
            set
            {
                headerItemBackColour = value;
            }
        }

        public Color? HeaderItemFontColour
        {
            get
            {
                return headerItemFontColour;
            }
            set
            {
                headerItemFontColour = value;
            }
        }


        /// <summary>
        /// Only used for the outer rectangle of grid header cells.
        /// </summary>
        public Color HeaderBackColour
        {
            get
            {
                return headerBackColour;
            }
            set
            {
                headerBackColour = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// obj is dereferenced at once, so it must not be null; its ToString becomes the row text,
        /// and the object is kept in Tag for event handlers.
        /// </summary>
        protected BaseListItem( object obj )
        {
            controlText = obj.ToString( );
            this.Tag = obj;
            InitializeComponent( );

            // UserPaint with AllPaintingInWmPaint makes all drawing go through OnPaint, so the
            // bitmap blit is the only painting done.
            this.SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true );
            this.UpdateStyles( );
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Throws away the old bitmap and draws a new one at the current size and state, then
        /// invalidates so OnPaint shows it.
        /// </summary>
        private void RedrawBuffer( )
        {
            // The previous bitmap is disposed before its reference is replaced.
            if ( DoubleBuffer != null ) DoubleBuffer.Dispose( );

            // Math.Max keeps both sides at least 1, because Bitmap rejects a zero width or height;
            // a 0×0 control gets a 1×1 bitmap.
            DoubleBuffer = new Bitmap( Math.Max( this.Width, 1 ), Math.Max( this.Height, 1 ) );

            Graphics gBuffer = Graphics.FromImage( DoubleBuffer );

            DrawControlText( gBuffer, mouseOver );
            gBuffer.Dispose( );

            // Queues a repaint; OnPaint then copies the new bitmap instead of drawing again.
            this.Invalidate( );
        }

        #endregion

        #region Control Event Handlers
        /// <summary>
        /// Paints the control if there is no 3D backbuffer initialised
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            // Locks on the control so that building the bitmap and drawing it happen as one step.
            lock ( this )
            {
                // Builds the bitmap on first paint if no resize, selection or mouse event has
                // built it yet.
                if ( DoubleBuffer == null )
                {
                    DoubleBuffer = new Bitmap( Math.Max( Width, 1 ), Math.Max( Height, 1 ) );
                    Graphics g = Graphics.FromImage( DoubleBuffer );

                    DrawControlText( g, mouseOver );
                }

                // Copies the whole bitmap at the origin; all visible content comes from the
                // bitmap.
                e.Graphics.DrawImage( DoubleBuffer, 0, 0 );
            }
        }

        /// <summary>
        /// Redraws the control buffers on resize
        /// </summary>
        protected override void OnResize( EventArgs e )
        {
            // The base handler runs first, so Width and Height are already updated when the buffer
            // is sized.
            base.OnResize( e );

            // The buffer is only rebuilt for widths below 2500; at larger widths the previous
            // bitmap is kept.
            if ( Width < 2500 )
            {
                RedrawBuffer( );
            }
        }

        #region Drawing

        /***********************************************************
         * Primary function for drawing the list item
         ***********************************************************/
        private void DrawControlText( Graphics g, bool mouseOver )
        {
            // Splits the text into cells, picks a width and alignment for each, and draws the
            // cells left to right, each starting where the previous one ended.
            string[] items = null;
            int colCount = 1;

            //validate if there is need for additional colums to be drawn
            if ( DisplayAsGridItem && controlText.IndexOf( ColumnDelimiter ) > -1 )
            {
                // The split keeps empty entries, so "a##b" gives three cells, the middle one
                // empty; empty cells still get a background but no text.
                items = controlText.Split( ColumnDelimiter.ToCharArray( ) );
                // GetUpperBound(0) + 1 is the array length, for example 3 for "a#b#c".
                colCount = items.GetUpperBound( 0 ) + 1;
            }
            else
            {
                // Without grid mode or a delimiter in the text, the row is a single cell spanning
                // the full width.
                items = new string[ ] { controlText };
            }

            int colPos = 0;
            int colIndex = 0;
            // Not reset per column, so a later column keeps the alignment of the last case that
            // set it.
            StringAlignment alignment = StringAlignment.Near;

            //establish column widths for a max o 8 colums
            int percent1stCol = 30;
            int percent2ndCol = 23;
            int totalWidth = this.Width;
            // Worked for Width 1000: the first column is 300 and the second is 230, using integer
            // division.
            int width1stCol = ( percent1stCol * totalWidth ) / 100;
            int width2ndCol = ( percent2ndCol * totalWidth ) / 100;
            int colSpanWidth = 0;

            if ( colCount > 2 )
            {
                // With Width 1000 and six cells, (1000 - 300 - 230) / 4 = 117 pixels for each
                // spanning column.
                colSpanWidth = ( totalWidth - width1stCol - width2ndCol ) / ( colCount - 2 );
            }

            int colWidth = 0;
            foreach ( string s in items )
            {
                colIndex++;

                //switch for aligment of text in the columns to be displayed based on whether or not it is the header item
                switch ( colIndex )
                {
                    // The first column's width depends on the cell count and keeps the initial
                    // Near alignment.
                    case 1:
                        if ( colCount == 1 )
                        {
                            colWidth = totalWidth;
                        }
                        else if ( colCount == 2 )
                        {
                            // Two cells at Width 1000: the first gets 1000 - 230 = 770 and the
                            // second gets 230 in the default branch.
                            colWidth = ( totalWidth - width2ndCol );
                        }
                        else if ( colCount == 3 )
                        {
                            // Three cells at Width 1000: the first gets 1000 / 5 = 200.
                            colWidth = ( totalWidth / 5 );
                        }
                        else
                        {
                            colWidth = width1stCol;
                        }
                        break;
                    // From the fifth cell on, the 23% width and Near alignment are used again; six
                    // cells at 1000 give widths 300, 117, 117, 117, 230, 117.
                    case 5:
                        alignment = StringAlignment.Near;
                        colWidth = width2ndCol;
                        break;
                    case 6:
                        alignment = StringAlignment.Near;
                        colWidth = colSpanWidth;
                        break;
                    // Covers cells 2 to 4 and any cell after the sixth.
                    default:
                        if ( colCount == 2 )
                        {
                            colWidth = width2ndCol;
                            alignment = StringAlignment.Near;
                        }
                        else if ( colCount == 3 )
                        {
                            // For three cells at Width 1000: 500 - 100 = 400, so the layout is
                            // 200, 400, 400 and fills the width.
                            colWidth = ( totalWidth / 2 - ( totalWidth / 5 ) / 2 );
                        }
                        else
                        {
                            // Four or more cells: cells 2 to 4 are right-aligned at the spanning
                            // width, for example 235 each at Width 1000 with four cells.
                            alignment = StringAlignment.Far;
                            colWidth = colSpanWidth;
                        }
                        break;
                }

                //trim the text
                string text = s.Trim( );

                // Draw the background, border and text
                DrawControl( g, colWidth, colPos );
                // Header rows always centre their text; other rows use the alignment chosen above
                // for this cell.
                DrawText( g, mouseOver, text, colWidth, colPos, HeaderItem ? StringAlignment.Center : alignment );

                // Inc the start pos
                colPos += colWidth;
            }
        }

        /// <summary>
        /// Draws the background of one cell starting at xPos; colours follow the order selected,
        /// then mouse-over, then normal.
        /// </summary>
        private void DrawControl( Graphics g, int colWidth, int xPos )
        {
            Color borderColor, backColor, backColor2;

            // Get the correct colours to draw the background with
            if ( selected )
            {
                // Drawing details for a selected item
                borderColor = SelectedItemBorderColour;
                backColor = SelectedItemBackColour;
                backColor2 = SelectedItemBackColour2;
            }
            else
            {
                // Drawing details for mouse over
                borderColor = ( mouseOver ) ? TrackingItemBorderColour : NormalItemBorderColour;
                backColor = ( mouseOver ) ? TrackingItemBackColour : NormalItemBackColour;
                backColor2 = ( mouseOver ) ? TrackingItemBackColour2 : NormalItemBackColour2;
            }

            // Draw the background
            if ( !DisplayAsGridItem )
            {
                // The framed style draws a border rectangle and then a fill inset two more pixels,
                // so the border shows as a ring around the fill.
                if ( UseContainerGradient )
                {
                    DrawRect( g, new Rectangle( ( 2 + xPos ), 2, colWidth - 4, Height - 4 ), borderColor, roundCorners );
                    DrawGradientRect( g, new Rectangle( ( 4 + xPos ), 4, colWidth - 8, Height - 8 ), backColor, backColor2, roundCorners );
                }
                else
                {
                    // Border inset 3 and fill inset 4: the border colour stays visible as a
                    // one-pixel ring.
                    DrawRect( g, new Rectangle( ( 3 + xPos ), 3, colWidth - 6, Height - 6 ), borderColor, roundCorners );
                    DrawRect( g, new Rectangle( ( 4 + xPos ), 4, colWidth - 8, Height - 8 ), backColor, roundCorners );
                }
            }
            else
            {
                // In grid mode a header cell gets two layers; ordinary cells get one rectangle
                // inset by gridLineWidth.
                if ( HeaderItem )
                {
                    // Outer header layer, always square, inset by gridLineWidth; with width 1 a
                    // 200-pixel cell gives a 198-pixel rectangle at x + 1.
                    DrawRect( g, new Rectangle( ( gridLineWidth + xPos ), gridLineWidth, colWidth - ( gridLineWidth * 2 ), Height - ( gridLineWidth * 2 ) ), headerBackColour, false );

                    if ( headerItemBackColour.HasValue )
                    {
                        // Inner header layer, inset gridLineWidth + 2, so a 2-pixel band of
                        // headerBackColour stays around it.
                        DrawRect( g, new Rectangle( ( gridLineWidth + 2 + xPos ), gridLineWidth + 2, colWidth - ( ( gridLineWidth + 2 ) * 2 ), Height - ( ( gridLineWidth + 2 ) * 2 ) ), HeaderItemBackColour.Value, roundCorners );
                    }
                    else
                    {
                        DrawRect( g, new Rectangle( ( gridLineWidth + 2 + xPos ), gridLineWidth + 2, colWidth - ( ( gridLineWidth + 2 ) * 2 ), Height - ( ( gridLineWidth + 2 ) * 2 ) ), SelectedItemBackColour, roundCorners );
                    }
                    // Runs while drawing each header cell, keeping the header row on top of
                    // sibling controls.
                    this.BringToFront( );
                }
                else
                {
                    // Grid rows drop the border rectangle; the undrawn gridLineWidth margin
                    // separates the cells.
                    if ( UseContainerGradient )
                    {
                        DrawGradientRect( g, new Rectangle( ( gridLineWidth + xPos ), gridLineWidth, colWidth - ( gridLineWidth * 2 ), Height - ( gridLineWidth * 2 ) ), backColor, backColor2, roundCorners );
                    }
                    else
                    {
                        DrawRect( g, new Rectangle( ( gridLineWidth + xPos ), gridLineWidth, colWidth - ( gridLineWidth * 2 ), Height - ( gridLineWidth * 2 ) ), backColor, roundCorners );
                    }
                }
            }
        }
        /// <summary>
        /// Draws one cell's text inside an inset box, shrinking the font until it fits, then
        /// centring it vertically.
        /// </summary>
        private void DrawText( Graphics g, bool mouseOver, string displayText, int colWidth, int xPos, StringAlignment alignment )
        {
            // Create a text dimensions rectangle
            if ( displayText.Length > 0 )
            {
                // Box for 10×5 offsets in a 200×40 cell: x + 10, y 5, width 180, height 30.
                RectangleF textArea = new RectangleF( textOffsetX + xPos,
                                                  textOffsetY,
                                                  colWidth - ( 2 * textOffsetX ),
                                                  Height - ( 2 * textOffsetY ) );

                // Test if the text will fit, and remove text until it fits
                Font font = Font;
                // The starting size is the control font, Arial 48 from InitializeComponent unless
                // changed.
                float fontSize = font.Size;
                // Measured with the full-size font first; the loop below only runs if this does
                // not fit the box.
                SizeF textSize = g.MeasureString( displayText, font );

                //measure the avaliable text space vs the measurement of the supplied font,
                //if more the available space reduce the font size
                while ( textSize.Width > textArea.Width || textSize.Height > textArea.Height )
                {
                    try
                    {
                        // Shrinks one point at a time; a temporary font is built at each size and
                        // disposed after measuring.
                        fontSize -= 1.0f;
                        using ( Font testFont = new Font( font.Name, fontSize, font.Style ) )
                        {
                            textSize = g.MeasureString( displayText, testFont );
                        }
                        // The loop stops at 1 point even if the text still does not fit; drawing
                        // then goes ahead at that size.
                        if ( fontSize <= 1.0f ) break;
                    }
                    catch ( ArgumentException )
                    {
                        //catch any exception where the Font size for drawing became negative.
                        return;
                    }
                }

                // Get the italics offset of the text
                float italicsOffset = ( textArea.Height - textSize.Height ) / 2.0f;

                //set smoothing and text render functions
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.SmoothingMode = SmoothingMode.HighQuality;

                //Set font colour, depending on whether tracked or not
                Color fontColour = ( mouseOver ) ? trackingItemFontColour : this.ForeColor;

                // Alignment and LineAlignment both take the cell alignment, so centred headers are
                // centred both ways.
                StringFormat sf = new StringFormat( );

                sf.Alignment = alignment;
                sf.LineAlignment = alignment;

                //set the font colour in case this is the header item
                if ( DisplayAsGridItem && HeaderItem && HeaderItemFontColour.HasValue )
                {
                    // Header colour precedence: an explicit HeaderItemFontColour wins over the
                    // selected colour and the mouse-over colour.
                    fontColour = HeaderItemFontColour.Value;
                }
                else if ( selected || ( DisplayAsGridItem && HeaderItem ) )
                {
                    // Selected rows, and grid headers without their own colour, use the selected
                    // font colour even when the mouse is over them.
                    fontColour = selectedItemFontColour;
                }

                // Draw the text
                using ( Font drawFont = new Font( font.Name, fontSize, font.Style ) )
                using ( SolidBrush brush = new SolidBrush( fontColour ) )
                g.DrawString( displayText
                    , drawFont
                    , brush
                    , (RectangleF)new Rectangle( Convert.ToInt16( textArea.X )
                                          , Convert.ToInt16( textArea.Y + italicsOffset )
                                          , Convert.ToInt16( textArea.Width )
                                          , Convert.ToInt16( textSize.Height ) )
                    , sf
                 );
                // The draw rectangle uses Convert.ToInt16, so its coordinates must lie within the
                // 16-bit range or the conversion throws.
                sf.Dispose( );
            }
        }

        /// <summary>
        /// Whole-control form of DrawControl: same colour choice, but one background across the
        /// full width instead of per column.
        /// </summary>
        private void DrawControl( Graphics g )
        {
            Color borderColor, backColor, backColor2;

            // Get the correct colours to draw the background with
            if ( selected )
            {
                // Drawing details for a selected item
                borderColor = SelectedItemBorderColour;
                backColor = SelectedItemBackColour;
                backColor2 = SelectedItemBackColour2;
            }
            else
            {
                // Drawing details for mouse over
                borderColor = ( mouseOver ) ? TrackingItemBorderColour : NormalItemBorderColour;
                backColor = ( mouseOver ) ? TrackingItemBackColour : NormalItemBackColour;
                backColor2 = ( mouseOver ) ? TrackingItemBackColour2 : NormalItemBackColour2;
            }

            // Draw the background
            if ( UseContainerGradient )
            {
                // Same insets as the non-grid branch of the per-column version, with xPos fixed at
                // 0 and the full Width.
                DrawRect( g, new Rectangle( 2, 2, Width - 4, Height - 4 ), borderColor, roundCorners );
                DrawGradientRect( g, new Rectangle( 4, 4, Width - 8, Height - 8 ), backColor, backColor2, roundCorners );
            }
            else
            {
                // Border inset 3, fill inset 4, so a one-pixel border shows around the fill.
                DrawRect( g, new Rectangle( 3, 3, Width - 6, Height - 6 ), borderColor, roundCorners );
                DrawRect( g, new Rectangle( 4, 4, Width - 8, Height - 8 ), backColor, roundCorners );
            }
        }
        /// <summary>
        /// Draws the text in the non-tracking colour, passing false for mouseOver.
        /// </summary>
        private void DrawText( Graphics g )
        {
            DrawText( g, false );
        }

        /// <summary>
        /// Draws the whole ControlText unsplit in one box across the full width, shrinking the font
        /// one point at a time until it fits.
        /// </summary>
        private void DrawText( Graphics g, bool mouseOver )
        {
            // Create a text dimensions rectangle
            if ( controlText.Length > 0 )
            {
                // The box spans the control width minus both horizontal offsets and the height
                // minus both vertical offsets.
                RectangleF textArea = new RectangleF( ( float )textOffsetX,
                                                  ( float )textOffsetY,
                                                  ( float )( Width - 2 * textOffsetX ),
                                                  ( float )( Height - 2 * textOffsetY ) );

                // Test if the text will fit, and remove text until it fits
                Font font = Font;
                float fontSize = font.Size;
                SizeF textSize = g.MeasureString( controlText, font );

                //measure the avaliable text space vs the measurement of the supplied font,
                //if more the available space reduce the font size
                while ( textSize.Width > textArea.Width || textSize.Height > textArea.Height )
                {
                    // Unlike the per-column version, this loop has no lower size bound and no
                    // exception handling.
                    fontSize -= 1.0f;
                    textSize = g.MeasureString( controlText, new Font( font.Name, fontSize, font.Style ) );
                }

                // Get the italics offset of the text
                float italicsOffset = ( textArea.Height - textSize.Height ) / 2.0f;

                //set smoothing and text render functions
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.SmoothingMode = SmoothingMode.HighQuality;

                //Set font colour, depending on whether tracked or not
                Color fontColour = ( mouseOver ) ? trackingItemFontColour : this.ForeColor;

                // Only the selected state overrides the font colour here; the header colours are
                // not consulted.
                if ( selected )
                    fontColour = selectedItemFontColour;

                // Draw the text
                g.DrawString( controlText
                    , new Font( font.Name, fontSize, font.Style )
                    , new SolidBrush( fontColour )
                    , new Rectangle( textOffsetX
                                          , Convert.ToInt16( textArea.Y + italicsOffset )
                                          , Convert.ToInt16( textArea.Width )
                                          , Convert.ToInt16( textSize.Height ) )
                 );
            }
        }
        #endregion

        #endregion

        #region Mouse Event Handlers

        /// <summary>
        /// Only the left button selects; other buttons do nothing here.
        /// </summary>
        private void ListItem_MouseDown( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
            {
                // Setting Selected redraws before the event fires, so handlers see the item
                // already drawn as selected.
                Selected = true;
                FireItemSelectedEvent( );
            }
        }

        /// <summary>
        /// Checks for subscribers first, since raising an event with none attached would throw.
        /// </summary>
        private void FireItemSelectedEvent( )
        {
            if ( ItemSelectedEvent != null )
            {
                ItemSelectedEvent( this );
            }
        }

        /// <summary>
        /// Setting the flag before RedrawBuffer makes the rebuilt bitmap use the tracking colours.
        /// </summary>
        private void BaseListItem_MouseEnter( object sender, EventArgs e )
        {
            //flag the mouse as being over control
            mouseOver = true;
            //Trigger controls redraw
            RedrawBuffer();
        }

        /// <summary>
        /// Clearing the flag before the rebuild restores the normal or selected colours.
        /// </summary>
        private void BaseListItem_MouseLeave( object sender, EventArgs e )
        {
            //flag the mouse as being outside the control
            mouseOver = false;
            //Trigger controls redraw
            RedrawBuffer();
        }

        #endregion

        /// <summary>
        /// Raised without changing the selection; any selection comes from the MouseDown that
        /// precedes the double click.
        /// </summary>
        private void BaseListItem_MouseDoubleClick( object sender, MouseEventArgs e )
        {
            if ( ItemDoubleClickedEvent != null )
            {
                ItemDoubleClickedEvent( this );
            }
        }

        /// <summary>
        /// Disposes components only when called from Dispose, not from a finalizer, then lets the
        /// base class release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Sets DPI scaling, a 48-point Arial font that DrawText shrinks to fit, and wires the four
        /// mouse handlers that drive selection, tracking and the events.
        /// </summary>
        private void InitializeComponent( )
        {
            this.SuspendLayout( );
            // 
            // BaseListItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Font = new System.Drawing.Font( "Arial", 48F );
            this.Name = "BaseListItem";
            this.MouseLeave += new EventHandler( BaseListItem_MouseLeave );
            this.MouseDoubleClick += new MouseEventHandler( BaseListItem_MouseDoubleClick );
            this.MouseDown += new MouseEventHandler( ListItem_MouseDown );
            this.MouseEnter += new EventHandler( BaseListItem_MouseEnter );
            this.ResumeLayout( false );

        }
    }
}
