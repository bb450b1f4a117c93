using System.Media;

namespace Dbasic
{
	/// <summary>
	/// A sound file played by the Sound keyword, through the framework's SoundPlayer (wave files).
	/// </summary>
	public class Sound
	{
		private string file;

		public Sound(string file)
		{
			this.file = file;
		}

		/// <summary>
		/// Loads the file first, so a missing file or one that is not a wave file throws on the
		/// script's thread; then starts playing and returns at once.
		/// </summary>
		public void Play()
		{
			SoundPlayer player = new SoundPlayer(file);
			player.Load();
			player.Play();
		}
	}
}
