using System;
using System.Drawing;

namespace GameClasses
{
	/// <summary>
	/// A player whose image is chosen from an array of images according to its direction.
	/// </summary>

	public class PlayerImageArray : Player
	{
		protected Image[] aImages;
		
		public PlayerImageArray(int nImages) : base(0,0)
		{
			aImages = new Image[nImages];
		}

		/// <summary>
		/// Load an image into the array of images for changing the image according to the direction
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="position"></param>
		
		public void LoadImage(string fileName, int position)
		{
			// An index outside the array is ignored rather than reported.
			if((position < 0) || position >= aImages.GetLength(0))
				return;

			aImages[position] = Utils.LoadImage(fileName);
		}

		/// <summary>
		/// Load a series of images delimited by the replace character. In the case of png files,
		/// the pattern for filenames should look like baseFileName%%.png where %% represents the 
		/// replacement character, and it is used in conjunction with a lowerBound and upperBound
		/// to generate a series of filenames as the %% pattern is replaced with lower .. upper.
		/// </summary>
		/// <param name="filePattern"></param>
		/// <param name="lowerBound"></param>
		/// <param name="upperBound"></param>
		
		public void LoadImages(string filePattern, int lowerBound, int upperBound)
		{
			// The whole range is skipped if either bound is out of range; an empty range, lower
			// above upper, loads nothing.
			if((lowerBound < 0) || upperBound >= aImages.GetLength(0))
				return;

			for(int i = lowerBound; i <= upperBound; i++)
				aImages[i] = Utils.LoadImage(filePattern.Replace("%%", i.ToString()));
		}
		
		public override void Display (Graphics g)
		{
			// The direction is used as the array index, so directions 1 to 8 need an array of at
			// least nine slots; slot 0 is reached only with direction zero. A slot that was never
			// loaded holds null, and DrawImage throws on it.
			if((direction >=0) && (direction < aImages.GetLength(0)))
				g.DrawImage(aImages[direction],imagePosX, imagePosY, imageWidth, imageHeight);
		}
	}
}
