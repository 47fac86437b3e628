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
	}
}
