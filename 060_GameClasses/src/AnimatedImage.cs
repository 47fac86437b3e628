using System;
using System.Drawing;

namespace GameClasses
{
    /// <summary>
    ///  This class describes an animated image where the position of the image is
    ///  defined by a point on the "cartesian plane".  The point represents the upper
    ///  left corner of the rectangle containing the image.
    /// </summary>

    public class AnimatedImage
    {
        /// <summary>
        /// Default step for image animation
        /// </summary>

        public const int DEFAULTSTEP = 3;

        /// <summary>
        /// Used to indicate directions
        /// </summary>

        public const int SOUTHWEST = 0x1;
        /// <summary>
        /// Directions run clockwise from SOUTHWEST (1) to WEST (8), so RotateDirection can treat
        /// them as a ring of eight and ReverseDirection pairs each value with the one four steps
        /// away.
        /// </summary>
        public const int SOUTH = 0x2;
        public const int SOUTHEAST = 0x3;
        public const int EAST = 0x4;
        public const int NORTHEAST = 0x5;
        public const int NORTH = 0x6;
        public const int NORTHWEST = 0x7;
        public const int WEST = 0x8;
        
        /// <summary>
        /// Width and height are not taken from imageData; they must be set (for example through
        /// RescaleImage) before collision, constraint or display code gives useful results.
        /// </summary>
        public int imageWidth;
        public int imageHeight;

        public int imagePosX;
        public int imagePosY;
        
        /// <summary>
        /// The offset fields are used to allow images of different sizes to be displayed so that the
        /// same point on each image will be in the same place.
        /// </summary>

        public Image imageData;
        /// <summary>
        /// Offsets only shift where the image is drawn; collision and constraint tests still use
        /// imagePosX and imagePosY.
        /// </summary>
        public int imageOffsetX;
        public int imageOffsetY;


        public int animationStep;

        /// <summary>
        /// The box which is used to constrain the animated image inside certain boundaries
        /// </summary>

        public Rectangle constraintBox;

        /// <summary>
        /// The direction in which the object is moving.
        /// </summary>

        public int direction;

        /// <summary>
        /// Flag to specify that an object is visible
        /// </summary>

        public bool isActive;

        /// <summary>
        /// In the multi-image class Bug, all images belong to a main image (the root of rotation)
        /// </summary>

        public AnimatedImage owner;

        /// <summary>
        /// Creates an AnimatedImage object positioned at 0,0
        /// </summary>

        public AnimatedImage() : this(0, 0)
        {}

        /// <summary>
        /// Creates an AnimatedImage object at the position specified by posX,posY.
        /// </summary>
        /// <param name="posX"></param>
        /// <param name="posY"></param>

        public AnimatedImage(int posX, int posY)
        {
            imagePosX = posX;
            imagePosY = posY;
            // New images start inactive, so ConstrainToBox, Deflect and WrapInBox do nothing until
            // isActive is set.
            isActive = false;
            animationStep = DEFAULTSTEP;
        }

        /// <summary>
        /// Moves the image by the direction and step amounts.
        /// </summary>

        public virtual void Animate()
        {
            // A direction outside 1 to 8, including the default of zero, leaves the position
            // unchanged.
            switch (direction)
            {
                // A diagonal step moves animationStep on both axes, so it covers more distance
                // than a straight step: with the default step of 3, about 4.24 pixels against 3.
                case SOUTHWEST:		imagePosX -= animationStep; imagePosY += animationStep;
                    break;
                case SOUTH:			imagePosY += animationStep;
                    break;
                case SOUTHEAST:		imagePosX += animationStep; imagePosY += animationStep;
                    break;
                case WEST:			imagePosX -= animationStep;
                    break;
                case EAST:			imagePosX += animationStep;
                    break;
                case NORTHWEST:		imagePosX -= animationStep; imagePosY -= animationStep;
                    break;
                case NORTH:			imagePosY -= animationStep;
                    break;
                case NORTHEAST:		imagePosX += animationStep; imagePosY -= animationStep;
                    break;
            }
        }
        
        /// <summary>
        /// For derived classes, a method to rescale the image.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>

        public virtual void RescaleImage(int width, int height)
        {
            imageWidth			= width;
            imageHeight			= height;
        }
        
        /// <summary>
        /// Draw the image
        /// </summary>
        /// <param name="g"></param>

        public virtual void Display(Graphics g)
        {
            g.DrawImage(imageData, imagePosX+imageOffsetX, imagePosY+imageOffsetY, imageWidth, imageHeight);
        }
        
        /// <summary>
        /// Determine if the point occurs inside the image.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>

        public virtual bool ContainsPoint(int x, int y)
        {
            // Edges are inclusive, so a point exactly on the right or bottom edge counts as
            // inside: an image at 10 with width 20 contains x = 30.
            return  (x >= imagePosX && x <= imagePosX + imageWidth &&
                y >= imagePosY && y <= imagePosY + imageHeight);
        }

        /// <summary>
        /// Determine if a rectangle (x, y, width, height) intersects the image
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>

        public virtual bool Intersects(int x, int y, int width, int height)
        {
            int ex = x + width;
            int ey = y + height;
            int sx = imagePosX;
            int sy = imagePosY;
            int ux = imagePosX + imageWidth;
            int uy = imagePosY + imageHeight;

            // Each axis holds if either span has an end inside the other; edges that only touch
            // count as intersecting, so two images meeting at x = 30 collide.
            return	(((x >= sx && x <= ux) || (ex >= sx && ex <= ux) || (sx >= x && sx <= ex) || (ux >= x && ux <= ex))
                && ((y >= sy && y <= uy) || (ey >= sy && ey <= uy) || (sy >= y && sy <= ey) || (uy >= y && uy <= ey)));
        }

        /// <summary>
        /// Determine if the two images intersect
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>

        public virtual bool Intersects(AnimatedImage img)
        {
            return Intersects(img.imagePosX, img.imagePosY, img.imageWidth, img.imageHeight);
        }

        /// <summary>
        /// Move the image back within the constraints of imageBox.
        /// </summary>
        /// <returns></returns>

        public virtual bool ConstrainToBox()
        {
            bool returnValue = false;
                
            if(isActive)
            {
                // Only one side per axis is corrected; an image wider than the box is pinned to
                // the right edge and still sticks out on the left.
                if(imagePosX < constraintBox.X)
                {
                    imagePosX = constraintBox.X;
                    returnValue = true;
                }
                else if(imagePosX + imageWidth > constraintBox.X+constraintBox.Width)
                {
                    // Example: box X 0, width 200, image width 20 puts the image at x = 180.
                    imagePosX = constraintBox.X+constraintBox.Width - imageWidth;
                    returnValue = true;
                }

                if(imagePosY < constraintBox.Y)
                {
                    imagePosY = constraintBox.Y;
                    returnValue = true;
                }
                else if(imagePosY + imageHeight > constraintBox.Y+constraintBox.Height)
                {
                    imagePosY = constraintBox.Y+constraintBox.Height - imageHeight;
                    returnValue = true;
                }
            
                return returnValue;
            }
            
            return false;
        }

        /// <summary>
        /// Determine if moving outside the constraint box and if so,
        /// changing the direction to "bounce" back within the
        /// constrainbox rectangle.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>

        public virtual bool Deflect(int x, int y, int width, int height)
        {		
            // The new direction is picked only from the current direction and the image's position
            // against the given edges; the method never checks that an overlap happened and
            // returns true whenever the image is active.
            if(isActive)
            {
                switch(direction)
                {
                    // Against the left edge the image keeps moving south but turns east; against
                    // any other edge it turns north and keeps moving west.
                    case SOUTHWEST: // SOUTHWEST

                        if(imagePosX <= x)
                            direction = SOUTHEAST;
                        else
                            direction = NORTHWEST;

                        break;

                    case SOUTH:	// SOUTH

                        direction = NORTH;
                        break;

                    case SOUTHEAST:	// SOUTHEAST

                        // Reaching the right edge turns the image west; otherwise it turns north.
                        if(imagePosX + imageWidth >= x + width)
                            direction = SOUTHWEST;
                        else
                            direction = NORTHEAST;

                        break;

                    case WEST:	// WEST

                        direction = EAST;
                        break;

                    case EAST:	// EAST

                        direction = WEST;
                        break;

                    case NORTHWEST:	// NORTHWEST

                        // At or above the top edge the image turns south; otherwise it turns east.
                        if(imagePosY <= y)
                            direction = SOUTHWEST;
                        else
                            direction = NORTHEAST;

                        break;

                    case NORTH:	// NORTH

                        direction = SOUTH;
                        break;

                    case NORTHEAST:	// NORTHEAST

                        if(imagePosY <= y)
                            direction = SOUTHEAST;
                        else
                            direction = NORTHWEST;

                        break;
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Version of Deflect for reflecting against another image
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>

        public virtual bool Deflect(AnimatedImage img)
        {
            return Deflect(img.imagePosX, img.imagePosY, img.imageWidth, img.imageHeight);
        }

        /// <summary>
        /// Version of Deflect that is based upon the contraint box
        /// </summary>
        /// <returns></returns>

        public virtual bool Deflect()
        { 
            return Deflect(constraintBox.X, constraintBox.Y, constraintBox.Width, constraintBox.Height);
        }

        /// <summary>
        /// A version of ConstrainToBox, except WrapInBox moves the image around to the other side
        /// to preserve the original direction.
        /// </summary>
        /// <returns></returns>

        public virtual bool WrapInBox()
        {
            bool returnValue = false;

            if(isActive)
            {
                if(imagePosX < constraintBox.X)
                {
                    // A wrap moves the image to the far edge but keeps its direction, so it
                    // carries on out of the opposite side.
                    imagePosX = constraintBox.X+constraintBox.Width - imageWidth;
                    returnValue = true;
                }
                else if(imagePosX + imageWidth > constraintBox.X+constraintBox.Width)
                {
                    imagePosX = constraintBox.X;
                    returnValue = true;
                }

                if(imagePosY < constraintBox.Y)
                {
                    imagePosY = constraintBox.Y+constraintBox.Height - imageHeight;
                    returnValue = true;
                }
                else if(imagePosY + imageHeight > constraintBox.Y+constraintBox.Height)
                {
                    imagePosY = constraintBox.Y;
                    returnValue = true;
                }

                return returnValue;
            }

            return false;
        }

        /// <summary>
        /// Move the image to a random position (within the constraint box) and random direction.
        /// </summary>

        public void RandomizePosition()
        {
            // A new Random is seeded from the clock, so several calls in quick succession can give
            // the same position and direction.
            Random rand = new Random();
            // The position is measured from constraintBox.X and Y; Random.Next throws if the
            // image is wider or taller than the box.
            imagePosX = constraintBox.X + rand.Next(constraintBox.Width - imageWidth);
            imagePosY = constraintBox.Y + rand.Next(constraintBox.Height - imageHeight);
            // The upper bound of Random.Next is exclusive, so this yields 1 to 8.
            direction = rand.Next(1,9);
        }

        /// <summary>
        /// Reverse the direction of the image. This method has to be manipulated to match the drawing
        /// of the image when it's used as part of rotating points. Some odd behaviour may surface when 
        /// this method used.
        /// </summary>

        public virtual void ReverseDirection()
        {
            switch(direction)
            {
                case SOUTHWEST:
                    direction = NORTHEAST;
                    break;
                case SOUTH:
                    direction = NORTH;
                    break;
                case SOUTHEAST:
                    direction = NORTHWEST;
                    break;
                case WEST:
                    direction = EAST;
                    break;
                case EAST:
                    direction = WEST;
                    break;
                case NORTHWEST:
                    direction = SOUTHEAST;
                    break;
                case NORTH:
                    direction = SOUTH;
                    break;
                case NORTHEAST:
                    direction = SOUTHWEST;
                    break;
            }
        }
        
        /// <summary>
        /// Rotating the direction adds the increment to the current direction and wraps the
        /// result back into the range 1 to 8.
        /// </summary>
        /// <param name="increment"></param>

        public virtual void RotateDirection(int increment)
        {
            // Example: direction 7 plus 3 gives 10, which wraps to 2; direction 1 minus 2 gives
            // -1, which becomes 7.
            int n = increment + direction;
            
            if(n > 8)
            {
                n %= 8;
                // A multiple of 8 gives remainder 0 and maps to 8, since the valid range is 1 to
                // 8.
                if(n == 0)
                    n = 8;
            }
            else if(n < 1)
            {
                // The C# remainder keeps the sign, so -1 % 8 is -1 and adding 8 gives 7. An exact
                // multiple such as -8 gives 8.
                n = (n % 8) + 8;
            }		
            
            direction = n;
        }
    }
}
