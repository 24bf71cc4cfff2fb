using System;
using UnityEngine;

namespace WelbeVel.Audio.Radio
{
	/// <summary>
	/// Serializable so stations can be edited in the inspector as part of CarRadio.
	/// </summary>
	[Serializable]
	public class Station
	{
		#region Private Members

		/// <summary>
		/// Name of station.
		/// </summary>
		[Header("Name of the station")]
		[SerializeField]
		private string _name;

		/// <summary>
		/// Description of this station.
		/// </summary>
		[Header("Description of the station")]
		[SerializeField]
		private string _description;

		/// <summary>
		/// Songs for this station
		/// </summary>
		[Header("List with songs for this station")]
		[SerializeField]
		private Song[] _songs;

		/// <summary>
		/// Image of this station.
		/// </summary>
		[Header("Image of the station")]
		[SerializeField]
		private Sprite _stationImage;

		/// <summary>
		/// Station total play time (sum of length of all songs)
		/// </summary>
		[Header("Total Station Play Time (Serialized for debugging)")]
		[SerializeField]
		private float _totalStationPlayTime;

		/// <summary>
		/// Current play time of this station.
		/// </summary>
		[Header("Current Station Play Time (Serialized for debugging)")]
		[SerializeField]
		private float _currentPlayTime;

		#endregion

		#region Getters

		/// <summary>
		/// Name of station.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Description of this station.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Songs for this station.
		/// </summary>
		public Song[] Songs
		{
			get { return _songs; }
		}

		/// <summary>
		/// Image of this station.
		/// </summary>
		public Sprite StationImage
		{
			get { return _stationImage; }
		}

		/// <summary>
		/// Station total play time (sum of length of all songs).
		/// </summary>
		public float TotalStationPlayTime
		{
			get { return _totalStationPlayTime; }
		}

		/// <summary>
		/// Current play time of this station
		/// </summary>
		public float CurrentPlayTime
		{
			get { return _currentPlayTime; }
		}

		#endregion

		#region Public API

		/// <summary>
		/// Called once, used to calculate total play time,
		/// total play time is used to paused the player/show station is on pause.
		/// </summary>
		public void CalculateTotalPlayTime()
		{
			// Sum of song lengths in seconds; songs without a clip add 0. Example: 120 + 180 =
			// 300.
			float totalPlayTime = 0;

			foreach (var song in _songs)
				totalPlayTime += song.Length;

			_totalStationPlayTime = totalPlayTime;
		}

		/// <summary>
		/// Set current play time of song (loaded from file)
		/// </summary>
		public void SetCurrentPlayTime(float currentPlayTime)
		{
			// Not clamped; a value at or past the total is reset to 0 on the next Update.
			_currentPlayTime = currentPlayTime;
		}

		/// <summary>
		/// This method should be callend every frame. Castrate it in a parent object to avoid too many update methods.
		/// </summary>
		public void Update()
		{
			// Uses scaled time, so a station stands still while timeScale is 0.
			_currentPlayTime += Time.deltaTime;

			// Wraps to 0 instead of subtracting, so any overshoot is dropped. With a total of 0,
			// the time resets every frame.
			if (_currentPlayTime >= _totalStationPlayTime)
				_currentPlayTime = 0;
		}

		/// <summary>
		/// return the currently playing song and at what time the song should be played.
		/// </summary>
		/// <returns></returns>
		public SongPlayInfo GetSongCurrentlyPlaying()
		{
			float totalSongPlayTime = 0;

			// Returns the first song whose running end time is at or past the station time.
			// Example: lengths 120 and 180 at time 150 pick the second song, with offset 150 - (300
			// - 180) = 30.
			for (var index = 0; index < _songs.Length; index++)
			{
				var song = _songs[index];
				float songLength = song.Length;

				totalSongPlayTime += songLength;

				if (totalSongPlayTime >= _currentPlayTime)
				{
					// A station time of exactly 0 always starts the chosen song at 0.
					float playTime = _currentPlayTime == 0 ? 0 : _currentPlayTime - (totalSongPlayTime - songLength);

					return new SongPlayInfo(song, playTime);
				}
			}

			// Null when there are no songs or the station time is past the end of the last song.
			return null;
		}
		#endregion
	}
}
