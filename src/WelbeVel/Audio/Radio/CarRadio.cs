using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;
using UnityEngine.Events;

namespace WelbeVel.Audio.Radio
{
	/// <summary>
	/// Setup gets the AudioSource with GetComponent, so this attribute ensures one exists.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class CarRadio : MonoBehaviour
	{
		#region Private Constants

		/// <summary>
		/// A singleton saves under this key alone; other instances add their object's name, which
		/// stays the same from one run to the next.
		/// </summary>
		private const string SAVE_KEY_PREFIX = "CAR_RADIO_SAVE_KEY";

		#endregion

		#region Static Members

		/// <summary>
		/// Reference to the instance.
		/// </summary>
		private static CarRadio _instance;

		/// <summary>
		/// Reference to the instance.
		/// </summary>
		public static CarRadio Instance
		{
			// Stays null unless an instance with _actAsSingleton has run Awake.
			get { return _instance; }
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Should the current state been loaded/saved, true on default
		/// </summary>
		[Header("Should the current state been loaded/saved, true on default")]
		[SerializeField]
		private bool _saveLoadCurrentState = true;

		/// <summary>
		/// Should this scrip act as an singleton, this also change save/load key
		/// </summary>
		[Header("Should this scrip act as an singleton, this also change save/load key")]
		[SerializeField]
		private bool _actAsSingleton = true;

		/// <summary>
		/// This determines if the radio should be on,  and start playing songs if there are any available.
		/// </summary>
		[Header("Should play automatic")]
		[SerializeField]
		private bool _playAutomatic;

		/// <summary>
		/// Audio mixer group to link audioSource with.
		/// </summary>
		[Header("Audio Mixer Group")]
		[SerializeField]
		private AudioMixerGroup _audioMixerGroup;

		/// <summary>
		/// Wrap the station list, example 1 is last, next index is 1, example 1 is first, prev index is last.
		/// </summary>
		[Header("Wrap station list (goes from end list to begin)")]
		[SerializeField]
		private bool _wrapStationList = false;

		/// <summary>
		/// Reference to all available stations.
		/// </summary>
		[Header("Stations")]
		[SerializeField]
		private Station[] _stations;

		/// <summary>
		/// Is the radio on or off?
		/// </summary>
		private bool _isOn;

		/// <summary>
		/// Current Station index
		/// </summary>
		private int _stationIndex;

		/// <summary>
		/// Current song index.
		/// </summary>
		private int _songIndex;

		/// <summary>
		/// Currenttly played station
		/// </summary>
		private Station _currentStation;

		/// <summary>
		/// Currently played song
		/// </summary>
		private Song _currentSong;

		/// <summary>
		/// Reference to the audiosource component on this gameobject.
		/// Used to play audio
		/// </summary>
		private AudioSource _audioSource;

		/// <summary>
		/// Key to save or load data from.
		/// </summary>
		private string _saveKey;

		/// <summary>
		/// Object which will hold all the current time right of all stations.
		/// This will be saved/loaded from player prefs.
		/// </summary>
		private SaveData _saveData;

		/// <summary>
		/// The PlayRoutine started last, so that turning off or on again stops it.
		/// </summary>
		private Coroutine _playRoutine;

		#endregion

		#region Setters

		/// <summary>
		/// Indicates whether the radio player is on or off(paused)
		/// </summary>
		public bool IsOn
		{
			get { return _isOn; }
		}

		#endregion

		#region Getters

		/// <summary>
		/// Current station being played.
		/// </summary>
		public Station CurrentStation
		{
			get { return _currentStation; }
		}

		/// <summary>
		/// Current song being played.
		/// </summary>
		public Song CurrentSong
		{
			get { return _currentSong; }
		}

		/// <summary>
		/// Current play time of current song being played.
		/// </summary>
		public float CurrentSongPlayTime
		{
			// Returns 0 when no song has been chosen yet.
			get { return _currentSong == null ? 0 : _audioSource.time; }
		}

        /// <summary>
        /// All the available stations.
        /// </summary>
	    public Station[] Stations
	    {
	        get { return _stations; }
	    }

        #endregion

		#region Unity Events

		/// <summary>
		/// Awake is called when the script instance is being loaded.
		/// </summary>
		private void Awake()
		{
            // Destroy takes effect at the end of the frame, so Setup and Instantiation still run
            // on a duplicate that SingletonSetup has marked for destruction.
            SingletonSetup();
            Setup();
			// Instantiation comes after Setup because TurnOn and ChangeStation use the
			// _audioSource that Setup assigns.
			Instantiation();
		}

		/// <summary>
		/// This function is called when the object becomes disabled or inactive.
		/// </summary>
		private void OnDisable()
		{
			// Times are stored by station index, so _stations must keep the same order
			// for Load to apply them correctly.
			_saveData = new SaveData();
			_saveData.StationCurrentTimes = new float[_stations.Length];

			for (int index = 0; index < _stations.Length; index++)
			{
				var station = _stations[index];
				float currentStationCurrentPlayTime = station.CurrentPlayTime;
				_saveData.StationCurrentTimes[index] = currentStationCurrentPlayTime;
			}

			Save();
		}

		/// <summary>
		/// Update is called once per frame.
		/// </summary>
		private void Update()
		{
			// Every station advances each frame, even when the radio is off or tuned elsewhere, so
			// returning to a station picks up where it would be now.
			foreach (var station in _stations)
				station.Update();
		}

		#endregion

		#region Unity Editor

		/// <summary>
		/// This function is called when the component is first added or reset in the inspector (Called in the editor only).
		/// </summary>
		private void Reset()
		{
			Setup();
		}

		/// <summary>
		/// Context option to call setup method from. 
		/// </summary>
		[ContextMenu("Setup")]
		private void ContextMenuSetupButton()
		{
			Setup();
		}

		#endregion

		#region Public API
		
		/// <summary>
		/// Turns the CarRadio on.
		/// </summary>
		public void TurnOn()
		{
			ChangeDeviceState(true);
			// Turning on tunes in again: the station's song where its clock is now.
			if (_stations.Length > 0) ChangeStation(_stationIndex);
		}

		/// <summary>
		/// Turns the CarRadio off.
		/// </summary>
		public void TurnOff()
		{
			ChangeDeviceState(false);
		}

		/// <summary>
		/// Switch to any station based on index.
		/// </summary>
		/// <param name="index"></param>
		public void SwitchStation(int index)
		{
			// Turning on first starts PlayRoutine, so songs advance after the switch.
			if (!_isOn)
				ChangeDeviceState(true);

			// ValidateStationIndex clamps the index or wraps it, depending on _wrapStationList.
			_stationIndex = index;
			ValidateStationIndex();
			ChangeStation(_stationIndex);
		}

		/// <summary>
		/// Next station.
		/// </summary>
		public void NextStation()
		{
			if (!_isOn)
				ChangeDeviceState(true);

			// With 3 stations at index 2, the next index is 3. That becomes 0 with wrapping and
			// stays 2 without it.
			SwitchStation(_stationIndex + 1);
		}

		/// <summary>
		/// Previous station.
		/// </summary>
		public void PrevStation()
		{
			if (!_isOn)
				ChangeDeviceState(true);

			SwitchStation(_stationIndex - 1);
		}

		#endregion

	    #region Setup

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        private void SingletonSetup()
        {
            if (!_actAsSingleton)
                return;

            // A second instance destroys its whole GameObject, not only this component.
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;
        }

		/// <summary>
		/// Setup all components and change all changeables.
		/// </summary>
		private void Setup()
		{
			if (_audioSource == null)
				_audioSource = GetComponent<AudioSource>();

			// A mixer group already set on the AudioSource wins over the serialized
			// _audioMixerGroup.
			if (_audioSource.outputAudioMixerGroup == null)
				_audioSource.outputAudioMixerGroup = _audioMixerGroup;

			//Why this callback. Well this allows us to tell other classes, which needs every time the current stations for this device,
			//to start listening for changes. Not a huge fan of singletons, as they can create bugs and have problems with two instances.
		    if (OnGetAllStations != null)
				OnGetAllStations.Invoke(_stations);
		}

		/// <summary>
		/// Instantiation is ment for just to be called once during Awake.
		/// 
		/// Loads the save data, if any is present.
		/// If playAutomatic is true, plays any available song from the first station.
		/// </summary>
		private void Instantiation()
		{
			//Setup the totalstation play time for every station.
			foreach (Station station in _stations)
				station.CalculateTotalPlayTime();

			//Should we load save data.
			if (_saveLoadCurrentState)
			{
				Load();

				//Did we find any save data then apply it.
				if (_saveData != null)
				{
					//Replace the current play time of every station with the play time retrieved from save data.
					for (var index = 0; index < _stations.Length && index < _saveData.StationCurrentTimes.Length; index++)
					{
						// Read by station index; a station added after the save keeps its own
						// time.
						var currentStationCurrentPlayTime = _saveData.StationCurrentTimes[index];
						var station = _stations[index];
						station.SetCurrentPlayTime(currentStationCurrentPlayTime);
					}
				}
			}

			//Should this device play songs automatically.
			if (_playAutomatic)
			{
				ChangeDeviceState(true); //Turn radio on.
				// Only the station and song events are skipped; OnRadioStateChanged is already
				// raised.
				ChangeStation(0, false); //Switch to first station, don't trigger events.
			}
		}

		/// <summary>
		/// Loads the saved data from player prefs.
		/// </summary>
		private void Load()
		{
			// The key has to match the one Save builds, or a different entry is read.
			if (_actAsSingleton)
				_saveKey = SAVE_KEY_PREFIX;
			else
				_saveKey = string.Format("{0}_{1}", SAVE_KEY_PREFIX, name);

			var saveDataString = PlayerPrefs.GetString(_saveKey);
			_saveData = JsonUtility.FromJson<SaveData>(saveDataString);
		}

		/// <summary>
		/// Saves the current station play time to player prefs.
		/// </summary>
		private void Save()
		{
			if (_actAsSingleton)
				_saveKey = SAVE_KEY_PREFIX;
			else
				_saveKey = string.Format("{0}_{1}", SAVE_KEY_PREFIX, name);

			var saveDataString = JsonUtility.ToJson(_saveData);
			PlayerPrefs.SetString(_saveKey, saveDataString);
		}

        #endregion

	    #region Play

        /// <summary>
        /// On or off
        /// </summary>
        private void ChangeDeviceState(bool state)
        {
            // _isOn is set before the event, so listeners that read IsOn see the new state.
            _isOn = state;
            RadioStateChanged(state);

            // The routine started before is stopped first, so one PlayRoutine runs at a time.
            if (_playRoutine != null)
                StopCoroutine(_playRoutine);

            if (_isOn)
                _playRoutine = StartCoroutine(PlayRoutine());
            else
                Stop();
        }

        /// <summary>
        /// Check if station index exeeds array length or goes under 0 etc.
        /// </summary>
        private void ValidateStationIndex()
		{
			// With 4 stations and an index of 4: wrapping gives 0, clamping gives 3. An index of
			// -1 gives 3 or 0.
			if (_stationIndex > _stations.Length - 1) //If index is greater than the last index of the stations array
			{
				if (_wrapStationList)
					_stationIndex = 0;
				else
					_stationIndex = _stations.Length - 1;
			}
			else if (_stationIndex < 0) //If index is smaller than 0
			{
				if (_wrapStationList)
					_stationIndex = _stations.Length - 1;
				else
					_stationIndex = 0;
			}
		}

		/// <summary>
		/// Check if song index exeeds array length or goes under 0 etc.
		/// </summary>
		private void ValidateSongIndex()
		{
			if (_currentStation == null)
				_songIndex = 0; //Should not happen, but if no station check is needed, index will default to 0.

			// With 3 songs, an index of 3 becomes 0, and an index of 0 or below becomes 2.
			if (_songIndex > _currentStation.Songs.Length - 1) //If index is out of array bounds, reset index
				_songIndex = 0;
			else if (_songIndex <= 0) //If index is below or equal 0, then set index to last index
				_songIndex = _currentStation.Songs.Length - 1;
		}

		/// <summary>
		/// Change current station to another station based on index.
		/// </summary>
		private void ChangeStation(int index, bool triggerEvent = true)
		{
			// The index is not checked here; callers pass a validated index or 0.
			ChangeStation(_stations[index], triggerEvent);
		}

		/// <summary>
		/// Change current station to another station based on reference.
		/// </summary>
		private void ChangeStation(Station station, bool triggerEvent = true)
		{
			_currentStation = station;

			//Will default trigger events be triggered
			if (triggerEvent)
				StationChanged(_currentStation);

			// The station's running time decides which song plays and at what offset, so the radio
			// joins the song where the station currently is.
			SongPlayInfo currentSongAndPlayTime = _currentStation.GetSongCurrentlyPlaying();
			var song = currentSongAndPlayTime == null ? null : currentSongAndPlayTime.Song;
			float playTime = currentSongAndPlayTime == null ? 0 : currentSongAndPlayTime.PlayTime;
			_songIndex = Array.IndexOf(_currentStation.Songs, song);

			if (currentSongAndPlayTime == null)
			{
				Debug.LogWarning("Could not find any song info, based on the current station playtime. So i will play a random song.");

				// Fallback when no song matches: any song, starting somewhere in its first half.
				_songIndex = UnityEngine.Random.Range(0, _currentStation.Songs.Length);
				song = _currentStation.Songs[_songIndex];
				playTime = UnityEngine.Random.Range(0, song.Length/2);
			}

			ChangeSong(song, playTime, triggerEvent);
		}

		/// <summary>
		/// Changes the song to the next one. 
		/// </summary>
		private void NextSong()
		{
			_songIndex++;
			ValidateSongIndex();
			ChangeSong(_songIndex, 0.0f);
		}

		/// <summary>
		/// Changes the song to the one based on index.
		/// </summary>
		private void ChangeSong(int index, float playTime, bool triggerEvent = true)
		{
			ChangeSong(_currentStation.Songs[index], playTime, triggerEvent);
		}

		/// <summary>
		/// Changes the song based on reference.
		/// </summary>
		private void ChangeSong(Song song, float playTime, bool triggerEvent = true)
		{
			_currentSong = song;
			_audioSource.clip = _currentSong.Clip;
			// Abs keeps the clip position from going negative.
			_audioSource.time = Math.Abs(playTime); //Should never negative.

			// The clip and time are set before Play. The event comes after, so listeners see the
			// new song already playing.
			Play();

			//Will default trigger events be triggered
			if (triggerEvent)
				SongChanged(_currentSong);
		}

		/// <summary>
		/// Play current clip.
		/// </summary>
		private void Play()
		{
			_audioSource.Play();    
		}

		/// <summary>
		/// Stop playing current clip.
		/// </summary>
		private void Stop()
		{
			_audioSource.Stop();
		}

		/// <summary>
		/// Keeps track of the current song, and automatic plays the next song when the song has ended.
		/// </summary>
		private IEnumerator PlayRoutine()
		{
			while (_isOn)
			{
				// Checked once per frame. A clip that reached its end stops by itself, so a stopped
				// source means the song is over; a song with no clip never plays and is skipped at once.
				if (_currentSong != null)
					if (!_audioSource.isPlaying || _audioSource.time >= _currentSong.Length)
						NextSong();

				yield return null;
			}
		}

	    #endregion

        #region Events

        /// <summary>
        /// UnityEvents set up in the inspector; each one is checked for null before it is invoked.
        /// </summary>
        [Space(15)]
        public DeviceStateChangedEvent OnRadioStateChanged;
        public StationChangedEvent OnStationChanged;
        public SongChangedEvent OnSongChanged;
		public GetAllStationsEvent OnGetAllStations;

        private void RadioStateChanged(bool state)
        {
            if (OnRadioStateChanged != null)
                OnRadioStateChanged.Invoke(state);
        }

        private void StationChanged(Station station)
        {
            if (OnStationChanged != null)
                OnStationChanged.Invoke(station);
        }

        private void SongChanged(Song song)
        {
            if (OnSongChanged != null)
                OnSongChanged.Invoke(song);
        }

        #endregion
	}

	#region Save Data

	/// <summary>
	/// Class containing all data to save for the current radio.
	/// </summary>
	[Serializable]
	public class SaveData
	{
		/// <summary>
		/// Contains the current time for every station matching the index of the station being played.
		/// </summary>
		public float[] StationCurrentTimes;
	}

	#endregion
}
