/*
 * Maps the games' direction names onto AnimatedImage's compass constants, so a value passes
 * straight to image code. Down, Left and Right are aliases and compare equal to SOUTH, WEST and
 * EAST.
 */
namespace GameClasses
{
	/// <summary>
	/// Direction names the games use, with AnimatedImage's compass values.
	/// </summary>
	public static class Direction
	{
		public const int Null = 0;
		public const int SOUTH_WEST = AnimatedImage.SOUTHWEST;
		public const int SOUTH = AnimatedImage.SOUTH;
		public const int SOUTH_EAST = AnimatedImage.SOUTHEAST;
		public const int EAST = AnimatedImage.EAST;
		public const int NORTH_EAST = AnimatedImage.NORTHEAST;
		public const int NORTH = AnimatedImage.NORTH;
		public const int NORTH_WEST = AnimatedImage.NORTHWEST;
		public const int WEST = AnimatedImage.WEST;
		public const int Down = SOUTH;
		public const int Left = WEST;
		public const int Right = EAST;
	}
}
