using System;
using System.IO;
using System.Media;

namespace Daltalor.Client
{
	/// <summary>
	/// Plays one sound at a time without blocking the caller; a new sound or Stop ends the current
	/// one. Missing sounds and missing audio devices are ignored.
	/// </summary>
	public static class SoundPlayerAsync
	{
		static SoundPlayer player;

		public static void Play(Stream sound)
		{
			Stop();
			if (sound == null || Daltalor.BO.Communication.Settings == null || Daltalor.BO.Communication.Settings.Muted)
				return;
			try
			{
				sound.Position = 0;
				player = new SoundPlayer(sound);
				player.Play();
			}
			catch (Exception)
			{
				player = null;
			}
		}

		public static void Stop()
		{
			try
			{
				if (player != null)
					player.Stop();
			}
			catch (Exception)
			{
			}
			player = null;
		}
	}
}
