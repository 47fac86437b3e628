using System.Media;
using System.Windows.Forms;

namespace GameClasses
{
	/* *
	 * Player - class defining player's information
	 * posX - X position of player's character
	 * posY - Y position of player's character
	 * score - current player's score
	 * deaths - amount of times player's character has 'died'
	 * */
	public class Player : AnimatedImage
	{
		public int score;
		public int deaths;
		
		public Player() {}
		
		/// <summary>
		/// Position is handed to AnimatedImage; score and deaths start at zero, as neither
		/// constructor sets them.
		/// </summary>
		public Player(int posX, int posY) : base(posX, posY) {}

		/// <summary>
		/// A player shown by the picture in the file, sized like it, facing the given direction.
		/// </summary>
		public Player(string fileName, int direction)
		{
			imageData = Utils.LoadImage(fileName);
			if(imageData != null)
			{
				imageWidth = imageData.Width;
				imageHeight = imageData.Height;
			}
			this.direction = direction;
		}

		/// <summary>
		/// Direction names for a paddle, with AnimatedImage's compass values.
		/// </summary>
		public class Direction
		{
			public const int NONE = 0;
			public const int DOWN_LEFT = SOUTHWEST;
			public const int DOWN = SOUTH;
			public const int DOWN_RIGHT = SOUTHEAST;
			public const int RIGHT = EAST;
			public const int UP_RIGHT = NORTHEAST;
			public const int UP = NORTH;
			public const int UP_LEFT = NORTHWEST;
			public const int LEFT = WEST;
		}
	}
}
