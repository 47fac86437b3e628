/*
 * Picks one of eight animation frames for a player from its inherited direction value and the
 * chomping flag, then either draws that frame or returns its index. Both Display overloads use the
 * same mapping. Direction 2 gives frames 0 and 1, 4 gives 4 and 5, 6 gives 6 and 7, and any other
 * value gives 2 and 3. The odd frame of each pair is used while chomping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GameClasses;
namespace Games
{
    public class MultiImagePlayer : PlayerImageArray
    {
        /// <summary>
        /// Selects the odd frame of the current direction's pair, so toggling it between calls
        /// switches between that pair's two images.
        /// </summary>
        public bool isChomping;
        /// <summary>
        /// nImages goes to the base class, but the mapping uses indexes up to 7, so with fewer than
        /// eight images the higher frames are never drawn.
        /// </summary>
        public MultiImagePlayer(Int32 nImages)
            : base(nImages)
        {
            isChomping = false;
        }
        public void Display(Graphics g)
        {
            Int32 imageIndex;

            // Example: direction 4 with isChomping true gives index 5.
            switch (direction)
            {

                case 6:
                    if (isChomping)
                    {
                        imageIndex = 7;
                    }
                    else
                    {
                        imageIndex = 6;
                    }

                    break;

                case 2:
                    if (isChomping)
                    {
                        imageIndex = 1;
                    }
                    else
                    {
                        imageIndex = 0;
                    }

                    break;

                case 4:
                    if (isChomping)
                    {
                        imageIndex = 5;
                    }
                    else
                    {
                        imageIndex = 4;
                    }

                    break;

                // Every direction other than 2, 4 and 6, including 0 or negative values, lands
                // here on frames 2 and 3.
                default:
                    if (isChomping)
                    {
                        imageIndex = 3;
                    }
                    else
                    {
                        imageIndex = 2;
                    }

                    break;
            }
            // An index at or past the image array's length skips drawing silently instead of
            // throwing.
            if (imageIndex >= 0 && imageIndex < aImages.GetLength(0))
            {
                g.DrawImage(aImages[imageIndex], imagePosX, imagePosY,imageWidth,imageHeight);
            }
        }
        /// <summary>
        /// Returns the index the Graphics overload would draw, but does not check it against the
        /// image array.
        /// </summary>
        public Int32 Display()
        {
            Int32 imageIndex;

            switch (direction)
            {

                case 6:
                    if (isChomping)
                    {
                        imageIndex = 7;
                    }
                    else
                    {
                        imageIndex = 6;
                    }

                    break;

                case 2:
                    if (isChomping)
                    {
                        imageIndex = 1;
                    }
                    else
                    {
                        imageIndex = 0;
                    }

                    break;

                case 4:
                    if (isChomping)
                    {
                        imageIndex = 5;
                    }
                    else
                    {
                        imageIndex = 4;
                    }

                    break;

                default:
                    if (isChomping)
                    {
                        imageIndex = 3;
                    }
                    else
                    {
                        imageIndex = 2;
                    }

                    break;
            }
            return imageIndex;
        }
    }
}
