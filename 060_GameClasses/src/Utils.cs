using System;
using System.IO;
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace GameClasses
{
	/// <summary>
	/// Utility class that produces common functions needed in the game.
	/// </summary>
	
	public class Utils
	{
		/// <summary>
		/// Win API function call to play a sound
		/// </summary>
		/// <param name="lpszName"></param>
		/// <param name="hModule"></param>
		/// <param name="dwFlags"></param>
		/// <returns></returns>

		[DllImport("winmm.dll")]
		public  static  extern int  PlaySound(string lpszName,IntPtr hModule,uint dwFlags);

		/// <summary>
		/// All the config files for the program
		/// </summary>
		public static NameValueCollection Config = ConfigurationSettings.AppSettings;

		/// <summary>
		/// A "utility" function for loading an image from disk--this method displays
		/// an appropriate error message if the file is not found.
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		
		public static Image LoadImage(string strFileName)
		{
			Image img = null;

			try
			{
				// Only FileNotFoundException is caught; a file that exists but is not a valid
				// image throws OutOfMemoryException to the caller.
				img = Image.FromFile(strFileName.Replace('\\', '/'));
			}
			catch(FileNotFoundException e)
			{
				MessageBox.Show("Please check that the following file exists:\n\n" +
					e.Message + "\n\nCorrect the file referenced in the config file.",
					"File Not Found!");
				// Application.Exit does not end this method; null is still returned, and the
				// caller must handle it.
				Application.Exit();
			}

			return img;
		}
		
		/// <summary>
		/// Play a sound from a file
		/// </summary>
		/// <param name="strFileName"></param>

		public static void PlaySound(string strFileName)
		{
			// Sounds are played in their own thread to minimize impact
			// to the current path of execution.
			ThreadedSound sound = new ThreadedSound(strFileName);
			// Each sound starts a new foreground thread, which can keep the process alive until
			// the sound has finished.
			Thread thread = new Thread(new ThreadStart(sound.Play));
			thread.Start();
		}

		/// <summary>
		/// A private class that just spawns a thread to let the sound play in an asynchronous manner.
		/// </summary>
		
		private class ThreadedSound
		{
			public string strFileName;
			
			public ThreadedSound(string file) {strFileName = file;}
			/// <summary>
			/// This calls the winmm overload with a null module and zero flags, so the call blocks
			/// until the sound ends, which is why it runs on its own thread.
			/// </summary>
			public void Play() {Utils.PlaySound(strFileName, IntPtr.Zero, 0);}
		}
	}
}
