/*
 * Draws each game shape with GDI+ fills around the object's imagePosX and imagePosY, reading the
 * direction, imageWidth and imageHeight inherited through PlayerImageArray from AnimatedImage. The
 * polygon methods build a fresh Point array on every call, so a shape follows the position that
 * Animate, ConstrainToBox or WrapInBox has just set. The alien, tank, asteroid, lamp and flower
 * shapes are laid out around the anchor as their centre, while Window and TV use it as their
 * top-left corner. Exhuast and startAngle map the direction values 1 to 8 to an offset or an
 * angle, and Flower and Lamp reuse the arrays from sharpTriangle and Trapezoid.
 */
using System.Drawing;

namespace GameClasses
{
	/// <summary>
	/// This class draws shapes with eight different directions. Shapes such as Ships, Aliens, and
	/// exhausts emanating from the ship.
	/// </summary>
	
	public class Shapes : PlayerImageArray
	{

		/// <summary>
		/// The argument n is not used. Passing 0 to the base gives an empty image array, so the
		/// inherited PlayerImageArray.Display never draws, and drawing has to go through the shape
		/// methods below.
		/// </summary>
		public Shapes(int n) : base(0)
		{}
		
		/// <summary>
		/// Create the polygon with an anchor point
		/// </summary>
		/// <param name="posX"></param>
		/// <param name="posY"></param>

		public Shapes(int posX, int posY) : base(0)
		{
			// These assignments run after the base constructors and overwrite the fields they set.
			// With isActive false, AnimatedImage's ConstrainToBox, WrapInBox and Deflect leave the
			// object alone until the caller activates it.
			imagePosX = posX;
			imagePosY = posY;
			isActive = false;
			animationStep = DEFAULTSTEP;
		}

		/// <summary>
		/// Draws one 5 by 5 dot whose offset depends on direction, and always returns 0. For
		/// example, direction 4 (EAST) puts the dot at imagePosX-5, imagePosY+10, just left of the
		/// anchor. Any direction outside 1 to 8 draws nothing.
		/// </summary>
		public int Exhuast(Graphics g, Brush bExhaustColor)
		{
			switch(direction)
			{
				case 1:	g.FillEllipse(bExhaustColor, imagePosX+21, imagePosY-1, 5, 5); break;
				case 2: g.FillEllipse(bExhaustColor, imagePosX+10, imagePosY-4, 5, 5); break;
				case 3: g.FillEllipse(bExhaustColor, imagePosX, imagePosY, 5, 5); break;
				case 8: g.FillEllipse(bExhaustColor, imagePosX+25, imagePosY+10, 5, 5); break;
				case 4: g.FillEllipse(bExhaustColor, imagePosX-5, imagePosY+10, 5, 5); break;
				case 7: g.FillEllipse(bExhaustColor, imagePosX+20, imagePosY+22, 5, 5); break;
				case 6: g.FillEllipse(bExhaustColor, imagePosX+10, imagePosY+25, 5, 5); break;
				case 5: g.FillEllipse(bExhaustColor, imagePosX, imagePosY+22, 5, 5); break;
			}

			return 0;
		}

		/// <summary>
		/// Return the starting angle for drawing the pie shape that makes up the body of the ship
		/// </summary>
		/// <returns></returns>

		public int startAngle()
		{
			// Gives a start angle in degrees, which GDI+ measures clockwise from the positive x
			// axis. The angle falls by about 40 to 50 degrees per direction step, from 290 for 1
			// down to -25 for 8. Any other value returns 0.
			switch(direction)
			{
				case 1: return 290;
				case 2: return 250;
				case 3: return 200;
				case 4: return 155;
				case 5: return 105;
				case 6: return 65;
				case 7: return 25;
				case 8: return -25;
				default: return 0;
			}
		}

		/// <summary>
		/// Draw an asteroid
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bAsteroidColor"></param>
		
		public void Asteroid(Graphics g, Brush bAsteroidColor)
		{
			Point[] aPoints;

			// The twelve points make a plus-like outline reaching 2/5 of the width and height on
			// each side of the anchor. Integer division truncates, so a width of 24 gives 4 and 9,
			// not 4.8 and 9.6. A zero width or height collapses the outline into a line.
			Point[] poly =
				{
					new Point(imagePosX - imageWidth/5, imagePosY - 2*imageHeight/5),
					new Point(imagePosX + imageWidth/5, imagePosY - 2*imageHeight/5),
					new Point(imagePosX + imageWidth/5, imagePosY - 1*imageHeight/5),
					new Point(imagePosX + 2*imageWidth/5, imagePosY - 1*imageHeight/5),
					new Point(imagePosX + 2*imageWidth/5, imagePosY + 1*imageHeight/5),
					new Point(imagePosX + imageWidth/5, imagePosY + 1*imageHeight/5),
					new Point(imagePosX + imageWidth/5, imagePosY + 2*imageHeight/5),
					new Point(imagePosX - imageWidth/5, imagePosY + 2*imageHeight/5),
					new Point(imagePosX - imageWidth/5, imagePosY + 1*imageHeight/5),
					new Point(imagePosX - 2*imageWidth/5, imagePosY + 1*imageHeight/5),
					new Point(imagePosX - 2*imageWidth/5, imagePosY - 1*imageHeight/5),
					new Point(imagePosX - imageWidth/5, imagePosY - 1*imageHeight/5)
				};
			aPoints = poly;
			g.FillPolygon(bAsteroidColor, aPoints);
		}

        /// <summary>
        /// Alien 0
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bAlienColor"></param>
        
        public void Alien0(Graphics g, Brush bAlienColor)
		{
			Point[] aPoints;

			// The outline spans 20 by 20 centred on the anchor and repeats its first point at the
			// end. Its narrow middle band runs from x-5 to x+5, and its bottom edge runs the full
			// width.
			Point[] poly =
				{
					new Point(imagePosX-10,imagePosY-10),
					new Point(imagePosX-5,imagePosY-10),
					new Point(imagePosX-5,imagePosY-5),
					new Point(imagePosX+5,imagePosY-5),
					new Point(imagePosX+5,imagePosY-10),
					new Point(imagePosX+10,imagePosY-10),
					new Point(imagePosX+10,imagePosY-5),
					new Point(imagePosX+5,imagePosY-5),
					new Point(imagePosX+5,imagePosY+5),
					new Point(imagePosX+10,imagePosY+5),
					new Point(imagePosX+10,imagePosY+10),
					new Point(imagePosX-10,imagePosY+10),
					new Point(imagePosX-10,imagePosY+5),
					new Point(imagePosX-5,imagePosY+5),
					new Point(imagePosX-5,imagePosY-5),
					new Point(imagePosX-10,imagePosY-5),
					new Point(imagePosX-10,imagePosY-10)
				};

			aPoints = poly;
            
			g.FillPolygon (bAlienColor, aPoints);
		}
        
		/// <summary>
		/// Alien 1
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bAlienColor"></param>

		public void Alien1(Graphics g, Brush bAlienColor)
		{
			Point[] aPoints;

			// Matches Alien0 except along the bottom, where the edge steps up to y+5 between x-5
			// and x+5. This splits the lower part into two separate feet.
			Point[] poly =
				{
					new Point(imagePosX-10,imagePosY-10),
					new Point(imagePosX-5,imagePosY-10),
					new Point(imagePosX-5,imagePosY-5),
					new Point(imagePosX+5,imagePosY-5),
					new Point(imagePosX+5,imagePosY-10),
					new Point(imagePosX+10,imagePosY-10),
					new Point(imagePosX+10,imagePosY-5),
					new Point(imagePosX+5,imagePosY-5),
					new Point(imagePosX+5,imagePosY+5),
					new Point(imagePosX+10,imagePosY+5),
					new Point(imagePosX+10,imagePosY+10),
					new Point(imagePosX+5,imagePosY+10),
					new Point(imagePosX+5,imagePosY+5),
					new Point(imagePosX-5,imagePosY+5),
					new Point(imagePosX-5,imagePosY+10),
					new Point(imagePosX-10,imagePosY+10),
					new Point(imagePosX-10,imagePosY+5),
					new Point(imagePosX-5,imagePosY+5),
					new Point(imagePosX-5,imagePosY-5),
					new Point(imagePosX-10,imagePosY-5),
					new Point(imagePosX-10,imagePosY-10)
				};

			aPoints = poly;
            
			g.FillPolygon (bAlienColor, aPoints);
		}

		/// <summary>
		/// Alien 2
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bAlienColor"></param>

		public void Alien2(Graphics g, Brush bAlienColor)
		{
			Point[] aPoints;
			
			// The top is narrower here, only x-5 to x+5. The gap between the legs starts at the
			// anchor's own y rather than at y+5.
			Point[] poly =
				{
					new Point(imagePosX - 5, imagePosY - 10),
					new Point(imagePosX + 5, imagePosY - 10),
					new Point(imagePosX + 5, imagePosY - 5),
					new Point(imagePosX + 10, imagePosY - 5),
					new Point(imagePosX + 10, imagePosY + 10),
					new Point(imagePosX + 5, imagePosY + 10),
					new Point(imagePosX + 5, imagePosY + 0),
					new Point(imagePosX - 5, imagePosY + 0),
					new Point(imagePosX - 5, imagePosY + 10),
					new Point(imagePosX - 10, imagePosY + 10),
					new Point(imagePosX - 10, imagePosY - 5),
					new Point(imagePosX - 5, imagePosY - 5),
					new Point(imagePosX - 5, imagePosY - 10)
				};

			aPoints = poly;
            
			g.FillPolygon (bAlienColor, aPoints);
		}

		/// <summary>
		/// Alien 3
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bAlienColor"></param>

		public void Alien3(Graphics g, Brush bAlienColor)
		{
			Point[] aPoints;
			
			// The top bar spans the full 20 pixels, and the legs are separated below y+5 as in
			// Alien1.
			Point[] poly =
				{
					new Point(imagePosX - 10, imagePosY - 10),
					new Point(imagePosX + 10, imagePosY - 10),
					new Point(imagePosX + 10, imagePosY - 5),
					new Point(imagePosX +  5, imagePosY - 5),
					new Point(imagePosX +  5, imagePosY + 5),
					new Point(imagePosX + 10, imagePosY + 5),
					new Point(imagePosX + 10, imagePosY + 10),
					new Point(imagePosX +  5, imagePosY + 10),
					new Point(imagePosX +  5, imagePosY + 5),
					new Point(imagePosX -  5, imagePosY + 5),
					new Point(imagePosX -  5, imagePosY + 10),
					new Point(imagePosX - 10, imagePosY + 10),
					new Point(imagePosX - 10, imagePosY + 5),
					new Point(imagePosX -  5, imagePosY + 5),
					new Point(imagePosX -  5, imagePosY - 5),
					new Point(imagePosX - 10, imagePosY - 5),
					new Point(imagePosX - 10, imagePosY - 10)
				};

			aPoints = poly;
            
			g.FillPolygon (bAlienColor, aPoints);
		}

		/// <summary>
		/// Tank
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bTankColor"></param>
		/// <param name="bCannonColor"></param>

		public void Tank(Graphics g, Brush bTankColor, Brush bCannonColor)
		{
			Point[] aPoints;

			// The body outline is the same as Alien0's.
			Point[] poly =
				{
					new Point(imagePosX - 10, imagePosY - 10),
					new Point(imagePosX + 10, imagePosY - 10),
					new Point(imagePosX + 10, imagePosY - 5),
					new Point(imagePosX +  5, imagePosY - 5),
					new Point(imagePosX +  5, imagePosY + 5),
					new Point(imagePosX + 10, imagePosY + 5),
					new Point(imagePosX + 10, imagePosY + 10),
					new Point(imagePosX - 10, imagePosY + 10),
					new Point(imagePosX - 10, imagePosY + 5),
					new Point(imagePosX -  5, imagePosY + 5),
					new Point(imagePosX -  5, imagePosY - 5),
					new Point(imagePosX - 10, imagePosY - 5),
					new Point(imagePosX - 10, imagePosY - 10)
				};

			aPoints = poly;
			// The body is filled first, so the pie drawn after it paints over any part of the body
			// it overlaps.
			g.FillPolygon(bTankColor, aPoints);

			// Cannon is drawn around the point 
			g.FillPie(bCannonColor, imagePosX - 12, imagePosY - 12, imageWidth, imageHeight, imagePosX, imageHeight);
		}
		
		/// <summary>
		/// Window
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bWindowColor"></param>

		public void Window(Graphics g, Brush bWindowColor)
		{
			// A new brush is made on every call and disposed once the window is drawn.
			Brush frameBrush = new SolidBrush(Color.Gray);
			// The anchor is the top-left corner of a 24 by 24 gray square. The inner 20 by 20 fill
			// leaves a 2 pixel frame. The two 3 pixel bars at offset 11 cross at the centre, and
			// they are drawn after the fill so they stay visible.
			g.FillRectangle(frameBrush, imagePosX, imagePosY, 24, 24);
			g.FillRectangle(bWindowColor, imagePosX + 2, imagePosY + 2, 20, 20);
			g.FillRectangle(frameBrush, imagePosX + 11, imagePosY, 3, 24);
			g.FillRectangle(frameBrush, imagePosX, imagePosY + 11, 24, 3);
			// Disposed once, after its last use in the calls above.
			frameBrush.Dispose();
		}
		
		/// <summary>
		/// Flower
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bFlowerColor"></param>
		/// <param name="pFlowerColor"></param>

		public void Flower(Graphics g, Brush bFlowerColor, Pen pFlowerColor)
		{
			// Draw the 'leaves' for the flower
			g.DrawArc(pFlowerColor, imagePosX, imagePosY - 8, 5, 15, 0, 180);
			// The four arcs sit around the area where the centre ellipse is filled next, and that
			// ellipse covers their inner ends.
			g.DrawArc(pFlowerColor, imagePosX - 10, imagePosY - 8, 15, 5, 90, 180);	
			g.DrawArc(pFlowerColor, imagePosX, imagePosY - 17, 5, 15, 180, 180);
			g.DrawArc(pFlowerColor, imagePosX + 1,imagePosY - 8, 15, 5, 270, 180);
			
			// Draw the center of the flower
			g.FillEllipse(bFlowerColor, imagePosX - 2, imagePosY - 10, 10, 10);
			
			// Draw the stem
			Point[] p = sharpTriangle();
			// The stem runs from 5 above the anchor to 10 below it. It is filled last, so it lies
			// over the lower part of the centre ellipse.
			g.FillPolygon(bFlowerColor, p);
		}

		/// <summary>
		/// TV
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bTVColor"></param>
		/// <param name="pTVColor"></param>

		public void TV(Graphics g, Brush bTVColor, Pen pTVColor)
		{
			// Draw the 'rabbit ears'
			Brush stripBrush = new SolidBrush(Color.Gray);
			// The gray strip brush is made on every call and disposed once the TV is drawn.
			g.FillRectangle(stripBrush, imagePosX, imagePosY, 25, 15);
			// The ellipse and the two small circles are filled after the gray strip, so they show
			// on top of it. The two lines then rise 5 pixels above the strip's top edge.
			g.FillEllipse(bTVColor, imagePosX + 1, imagePosY + 1, 15, 13);
			g.FillEllipse(bTVColor, imagePosX + 18, imagePosY + 2, 5, 5);
			g.FillEllipse(bTVColor, imagePosX + 18, imagePosY + 7, 5, 5);
			g.DrawLine(pTVColor, imagePosX + 12, imagePosY, imagePosX + 5, imagePosY - 5);
			g.DrawLine(pTVColor, imagePosX + 14, imagePosY, imagePosX + 19,imagePosY - 5);
			// Disposed only after the last call that uses it.
			stripBrush.Dispose();
		}
		
		/// <summary>
		/// Lamp
		/// </summary>
		/// <param name="g"></param>
		/// <param name="LampColor"></param>
		/// <param name="LampshadeColor"></param>

		public void Lamp(Graphics g, Brush LampColor, Brush LampshadeColor)
		{
			// The triangle reaches 5 above the anchor and the shade covers y-10 to y. Because the
			// shade is filled second, it hides the triangle's tip. Patterns.ItemPattern28 passes
			// the same brush for both parts.
			Point[] p = sharpTriangle();
			Point[] t = Trapezoid();
			g.FillPolygon(LampColor, p);
			g.FillPolygon(LampshadeColor, t);
		}
		/// <summary>
		/// Trapezoid
		/// </summary>
		/// <returns></returns>

		public Point[] Trapezoid()
		{
			Point[] aPoints;
			
			// The top edge is 10 pixels wide at y-10, and the bottom edge is 20 pixels wide at the
			// anchor's y.
			Point[] poly =
				{
					new Point(imagePosX - 5, imagePosY - 10),
					new Point(imagePosX + 5, imagePosY - 10),
					new Point(imagePosX + 10, imagePosY),
					new Point(imagePosX - 10, imagePosY)
				};
			
			aPoints = poly;
			
			return aPoints;
		}
		/// <summary>
		/// Sharp Triangle
		/// </summary>
		/// <returns></returns>

		public Point[] sharpTriangle()
		{
			Point[] aPoints;
			
			// The apex is 5 above the anchor, and the base is 6 pixels wide and 10 below it. A new
			// array is returned on each call, so a caller can keep it without later calls changing
			// it.
			Point[] poly =
				{
					new Point(imagePosX, imagePosY - 5),
					new Point(imagePosX + 3, imagePosY + 10),
					new Point(imagePosX - 3, imagePosY + 10)
				};
			
			aPoints = poly;
			
			return aPoints;
		}
	}
}
