/*
 * A base user control that gives subclasses static drawing helpers: centring a size inside a
 * parent, sizing a font to a box, and filling plain, gradient or rounded rectangles. It turns on
 * optimized double buffering. It holds a protected DoubleBuffer bitmap, which the finalizer
 * disposes if a subclass has assigned one. The fill helpers change the smoothing mode of the
 * caller's Graphics.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Brinetra.ThreeG.CommonControls
{
    public class ThreeGControlBase : System.Windows.Forms.UserControl
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

        #endregion
        
        public ThreeGControlBase() {
            InitializeComponent();
            // UpdateStyles applies the new style bit to the existing window.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
        }

        ~ThreeGControlBase()
        {
            // Nothing in this class creates the bitmap; it is released here only when a subclass
            // has set it.
            if (DoubleBuffer != null)
            {
                DoubleBuffer.Dispose();
                DoubleBuffer = null;
            }
        }

        protected Bitmap DoubleBuffer;
        
        protected static RectangleF DrawTextCenteredInPerrant(SizeF ParentContainer, SizeF TextSize)
        {
            return CenteredShapeInPerrant(ParentContainer, TextSize);
        }

        protected static RectangleF CenteredShapeInPerrant(SizeF ParentContainer, SizeF ShapeToCenter)
        {
            try
            {
                // Half the parent minus half the shape, rounded to whole pixels: a 200 by 100
                // parent and a 50 by 20 shape give Left 75 and Top 40.
                int Top = Convert.ToInt32((ParentContainer.Height / 2) - (ShapeToCenter.Height / 2));
                int Left = Convert.ToInt32((ParentContainer.Width / 2) - (ShapeToCenter.Width / 2));
                return new RectangleF(Left, Top, ShapeToCenter.Width, ShapeToCenter.Height);
            }
            catch (DivideByZeroException)
            {
                return new RectangleF(0, 0, ShapeToCenter.Width, ShapeToCenter.Height);
            }
        }
        
        protected static Font maxFontThatFits(string mesage, Rectangle box, Font font, Graphics canvas)
        {
            // The size of the passed font is ignored; the search always starts at 1 point.
            font = new Font(font.Name, 1, font.Style);
            float size = font.Size;
            SizeF Fitsize = canvas.MeasureString(mesage, font);
            // Grows one point at a time until the text reaches the box width or height, or the
            // size reaches 100.
            while (Fitsize.Width < box.Width && Fitsize.Height < box.Height && size < 100)
            {
                size++;
                Fitsize = canvas.MeasureString(mesage, new Font(font.Name, size, font.Style));
            }

            // The loop stops at the first size that no longer fits, so stepping back gives the
            // largest that does; if 13 first reaches the box width, 12 is returned.
            if (size > 1)
                size--;
            return new Font(font.Name, size, font.Style);
        }

        protected static Font shrinkFontTillItFits(string mesage, Rectangle box, Font font, Graphics canvas)
        {
            float size = font.Size;
            SizeF Fitsize = canvas.MeasureString(mesage, font);
            // Starts from the given size and drops a point at a time until the text fits inside
            // the box or the size is no longer above 1.
            while ((Fitsize.Width > box.Width || Fitsize.Height > box.Height) && (size > 1))
            {
                size--;
                Fitsize = canvas.MeasureString(mesage, new Font(font.Name, size, font.Style));
            }

            // If the text already fits, a new font of the same size is returned.
            return new Font(font.Name, size, font.Style);
        }

        protected static void DrawRect(Graphics g, Rectangle rect, Color color, bool roundCorners)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (roundCorners)
            {
                // Corners use a fixed rounding of 15.
                g.FillPath(new SolidBrush(color), GetRoundedRectangle(rect, 15));
            }
            else
            {
                g.FillRectangle(new SolidBrush(color), rect);
            }
        }

        protected static void DrawGradientRect(Graphics g, Rectangle rect, Color color1, Color color2, bool roundCorners)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The gradient runs at 67 degrees; the triangular blend puts 90 percent of color2 at
            // the middle and fades back to color1 at both ends.
            LinearGradientBrush brush = new LinearGradientBrush(rect, color1, color2, 67);
            brush.SetBlendTriangularShape(0.5f, 0.9f);

            if (roundCorners)
            {
                g.FillPath(brush, GetRoundedRectangle(rect, 15));
            }
            else
            {
                g.FillRectangle(brush, rect);
            }
        }

        /// <summary>
        /// rounding is the side of each arc's bounding square, so the corner radius is half of it;
        /// for a rectangle at 0,0 of width 100, the top-right arc starts at x 85.
        /// </summary>
        protected static GraphicsPath GetRoundedRectangle(Rectangle rect, int rounding)
        {
            float X = rect.X;
            float Y = rect.Y;
            float Width = rect.Width;
            float Height = rect.Height;

            GraphicsPath graphicsPath = new GraphicsPath();
            // Arcs are added clockwise from the top-left; the path joins consecutive arcs with
            // straight lines, and CloseFigure adds the left edge.
            graphicsPath.AddArc(X, Y, rounding, rounding, 180, 90);
            graphicsPath.AddArc(X + Width - rounding, Y, rounding, rounding, 270, 90);
            graphicsPath.AddArc(X + Width - rounding, Y + Height - rounding, rounding, rounding, 0, 90);
            graphicsPath.AddArc(X, Y + Height - rounding, rounding, rounding, 90, 90);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
        
        protected override void Dispose(bool disposing)
        {
          if (disposing && components != null) {
            components.Dispose();
          }
          base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
    }
}
