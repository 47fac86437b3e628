using System.Drawing;

namespace GameClasses
{
    /// <summary>
    /// A wall that you can put around the board to prevent pucks from flying away.
    /// </summary>
    public partial class Wall
    {
        public const int HORIZONTAL = 0x1;
        public const int VERTICAL = 0x2;
        public const int DEF_THICKNESS = 8;

        /// <summary>
        /// Orientation is either horizontal or vertical
        /// </summary>

        public int orientation;

        /// <summary>
        /// Start point
        /// </summary>

        public Point start;
	
        /// <summary>
        /// Length of the wall
        /// </summary>

        public int length;

        /// <summary>
        /// Thickness of the wall which basically determines the height or the width.
        /// </summary>

        public int thickness;

        /// <summary>
        /// Brush used to draw the wall
        /// </summary>

        private Brush brush;

        /// <summary>
        /// Color of the brush
        /// </summary>

        private Color color;

        /// <summary>
        /// A rectangle representing the wall's bounding box
        /// </summary>

        private Rectangle rect;

        /// <summary>
        /// Create a wall with the default thickness.
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        /// <param name="color"></param>
        
        public Wall(int orientation, Point start, int length, Color color) : this(orientation, start, length, DEF_THICKNESS, color)
        {}

        /// <summary>
        /// This tests against the stored bounding box, so it gives the same result as
        /// AnimatedImage.Intersects, with touching edges counted as a hit.
        /// </summary>
        public bool Intersects(AnimatedImage obj)
        {
            int sX = obj.imagePosX;
            int sY = obj.imagePosY;
            int uX = sX + obj.imageWidth;
            int uY = sY + obj.imageHeight;
            int rX = rect.X;
            int rY = rect.Y;
            int rUX = rect.X + rect.Width;
            int rUY = rect.Y + rect.Height;
			
            return	(((sX >= rX && sX <= rUX) || (uX >= rX && uX <= rUX) || 
                (rX >= sX && rX <= uX) || (rUX >= sX && rUX <= uX))
                && ((sY >= rY && sY <= rUY) || (uY >= rY && uY <= rUY) || 
                (rY >= sY && rY <= uY) || (rUY >= sY && rUY <= uY)));
        }
		
        /// <summary>
        /// Paint the wall
        /// </summary>
        /// <param name="g"></param>
        
        public void Display(Graphics g)
        {
            g.FillRectangle(brush, rect);
        }
        
        public Rectangle getRectangle() {return rect;}
    }
}
