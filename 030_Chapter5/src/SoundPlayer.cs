using System;
using System.Runtime.InteropServices;

namespace Chapter5
{
	public class SoundPlayer
	{
		[DllImport("winmm.dll", EntryPoint = "PlaySound")]

		public static extern Int64 PlaySound(
				String lpszName, Int64 hModule, Int64 dwFlags);

		static void Main()
		{
			// Flags 0 plays synchronously, so Main returns only after playback ends.
			PlaySound("media\\Mouse.wav", 0, 0);
		}
	}
}
