/*
 * Shows a Song's name, description, image and length once per SetInformation call, and refreshes a
 * play-time label every frame from CarRadio.Instance.CurrentSongPlayTime.
 */
using System;
using UnityEngine;

/// <summary>
/// Default Song Information Class.<br />
/// Show the information about a song, like the name, description.<br />
/// Also the songlength and the current played song time.
/// </summary>
namespace WelbeVel.Audio.Radio.UI {

    public class ShowSongInformation : BaseInformation<Song> {

        // ============
        // Song Length Label
        // ============

        [Header("Song Length Label")]
        [SerializeField]
        private BaseLabel _lengthLabel;

        // ============
        // Play Time Label
        // ============

        [Header("Play Time Label")]
        [SerializeField]
        private BaseLabel _playTimeLabel;

        public override void SetInformation(Song info) {
            base.SetInformation(info);

            // A null info throws here before any field is shown. The name, description and image
            // steps throw on a null field or a missing part, which leaves the later parts
            // unchanged.
            SetName(info.Name);
            SetDescription(info.Description);
            SetImage(info.SongImage);
            SetLength(info.Length);
        }

        private void SetLength(float length) {

            if (!_ignoreComponents && _lengthLabel == null) {
                throw new NullReferenceException("It looks like the length label is not set in the inspector");
            }

            if (_lengthLabel != null) {

                // The float is shown with default formatting; for example, 183.5 becomes "183.5".
                _lengthLabel.SetLabel(length.ToString());
            }
        }

        private void SetPlaytime(float playTime) {

            if (!_ignoreComponents && _playTimeLabel == null) {
                throw new NullReferenceException("It looks like the playtime label is not set in the inspector");
            }

            if (_playTimeLabel != null) {

                _playTimeLabel.SetLabel(playTime.ToString());
            }
        }

        /// <summary>
        /// Runs every frame whether or not SetInformation was called, so a missing play-time label
        /// throws each frame unless _ignoreComponents is true.
        /// </summary>
        private void Update() {

            float playtime = CarRadio.Instance.CurrentSongPlayTime;

            SetPlaytime(playtime);
        }
    }

}
