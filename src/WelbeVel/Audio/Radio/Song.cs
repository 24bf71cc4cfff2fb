using System;
using UnityEngine;

namespace WelbeVel.Audio.Radio
{
	/// <summary>
	/// Serializable so songs can be edited inside a Station in the inspector.
	/// </summary>
	[Serializable]
	public class Song
	{
		#region Private Members

		/// <summary>
		/// Name of the current song.
		/// </summary>
		[Header("Name of the song")]
		[SerializeField]
		private string _name;

		/// <summary>
		/// Description of the current song.
		/// </summary>
		[Header("Description of the song")]
		[SerializeField]
		private string _description;

		/// <summary>
		/// Audio to paused, duh.
		/// </summary>
		[Header("Audioclip of the song")]
		[SerializeField]
		private AudioClip _audioClip;

		/// <summary>
		/// Image of the song.
		/// </summary>
		[Header("Image of the song")]
		[SerializeField]
		private Sprite _songImage;

		#endregion

		#region Getters

		/// <summary>
		/// Name of the current song.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Description of the current song.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Audio to paused.
		/// </summary>
		public AudioClip Clip
		{
			get { return _audioClip; }
		}

		/// <summary>
		/// Image of the song.
		/// </summary>
		public Sprite SongImage
		{
			get { return _songImage; }
		}

		/// <summary>
		/// Song time in seconds.
		/// </summary>
		public float Length
		{
			// A song with no clip has length 0, so it adds nothing to the station total and
			// PlayRoutine moves past it at once.
			get { return _audioClip == null ? 0 : _audioClip.length; }
		}

		#endregion
	}
}
