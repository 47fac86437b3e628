using System.Drawing;

namespace GameClasses
{
	/// <summary>
	/// Draws a shape chosen by a running count.
	/// </summary>
	public class Patterns : Shapes
	{		
		public Patterns(int n) : base(0)
		{}
		
		public Patterns(int posX, int posY) : base(0)
		{
			imagePosX = posX;
			imagePosY = posY;
			isActive = false;
			animationStep = DEFAULTSTEP;
		}

		/// <summary>
		/// Item Pattern 28
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bItemColor"></param>
		/// <param name="pItemColor"></param>
		/// <param name="current"></param>
		
		public void ItemPattern28(Graphics g, Brush bItemColor, Pen pItemColor, int current)
		{
			// Each figure holds for seven values, except the lamp, which holds for eight (21 to
			// 28); values outside 0 to 28 draw nothing.
			if ((current >= 0) && (current <= 6))
				Window(g, bItemColor);
			else if ((current >= 7) && (current <= 13))
				Flower(g, bItemColor, pItemColor);
			else if ((current >= 14) && (current <= 20))
				TV(g, bItemColor, pItemColor);
			else if ((current >= 21) && (current <= 28))
				Lamp(g, bItemColor, bItemColor);
		}
		
		/// <summary>
		/// Alien Pattern 20
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bAlienColor"></param>
		/// <param name="current"></param>

		public void AlienPattern20(Graphics g, Brush bAlienColor, int current)
		{
			// Each figure holds for five values; outside 0 to 19 nothing is drawn.
			if((current >= 0) && (current <= 4))
				Alien0(g, bAlienColor);
			else if((current >= 5) && (current <= 9))
				Alien1(g, bAlienColor);
			else if((current >= 10) && (current <= 14))
				Alien2(g, bAlienColor);
			else if((current >= 15) && (current <= 19))
				Alien3(g, bAlienColor);
		}
		
		/// <summary>
		/// Item Pattern 1
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bAlienColor"></param>
		/// <param name="current"></param>

		public void ItemPattern1(Graphics g, Brush bAlienColor, int current)
		{
			// This draws exactly the same figures as AlienPattern20.
			if((current >= 0) && (current <= 4))
				Alien0(g, bAlienColor);
			else if((current >= 5) && (current <= 9))
				Alien1(g, bAlienColor);
			else if((current >= 10) && (current <= 14))
				Alien2(g, bAlienColor);
			else if((current >= 15) && (current <= 19))
				Alien3(g, bAlienColor);
		}
	}
}
