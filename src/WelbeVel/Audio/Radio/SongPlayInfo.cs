namespace WelbeVel.Audio.Radio
{
	/// <summary>
	/// Contains song, and most important, where the song were on play time, so we could
	/// resume the radio at a particular time.
	/// </summary>
	public class SongPlayInfo
	{
		/// <summary>
		/// Fixed pair of a song and the offset into it, in seconds.
		/// </summary>
		public readonly Song Song;
		public readonly float PlayTime;

		public SongPlayInfo(Song song, float playTime)
		{
			Song = song;
			PlayTime = playTime;
		}
	}
}
