using System.Drawing;

namespace GameClasses
{
    public partial class Wall
    {
        /// <summary>
        /// Create a wall: length long and thickness thick, along x for HORIZONTAL and along y for
        /// VERTICAL, from the start point.
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        /// <param name="thickness"></param>
        /// <param name="color"></param>

        public Wall(int orientation, Point start, int length, int thickness, Color color)
        {
            this.orientation = orientation;
            this.start = start;
            this.length = length;
            this.thickness = thickness;
            this.color = color;
            brush = new SolidBrush(color);
            if (orientation == HORIZONTAL)
                rect = new Rectangle(start.X, start.Y, length, thickness);
            else
                rect = new Rectangle(start.X, start.Y, thickness, length);
        }
    }
}
