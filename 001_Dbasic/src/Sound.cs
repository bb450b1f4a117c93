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
		/// Starts playing and returns at once; a missing file or one that is not a wave file
		/// throws from SoundPlayer.
		/// </summary>
		public void Play()
		{
			new SoundPlayer(file).Play();
		}
	}
}
