/*
 * Plays a WAV file once through the Windows multimedia library at startup.
 */
using System;
using System.Runtime.InteropServices;

namespace Chapter5
{
	public class SoundPlayer
	{
		[DllImport("winmm.dll", EntryPoint = "PlaySound")]

		public static extern Int32 PlaySound(
				String lpszName, IntPtr hModule, UInt32 dwFlags);

		static void Main()
		{
			// The path is relative to the working directory.
			PlaySound("media\\Mouse.wav", IntPtr.Zero, 0);
		}
	}
}
