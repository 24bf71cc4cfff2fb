/*
 * Shows a rating prompt when a listed scene has been loaded often enough and enough hours have
 * passed since the prompt was last closed. PlayerPrefs hold the state: a disabled flag, the time
 * of the last close, and a game-time offset carried across sessions. Start loads the offset and
 * removes this object if the prompt is disabled. Each scene load runs ProcessRateme. The popup's
 * DestroyRateme calls SetNextDisplay, and StarHandler calls ShowGamePage or DisableRateme.
 */
using WelbeVel.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace WelbeVel.Rateme {
    public class RatemeHandler : Singleton<RatemeHandler> {
        public string ProductName;
        public GameObject Prefab;

        #region product ids

        public string AndroidID;
        public string iOSGameID;

        #endregion

        public bool ShowRateButton;
        public bool ShowNeverButton;
        public bool ShowMaybeButton;

        public UnityEvent OnClose;
        public UnityEvent OnShow;

        /// <summary>
        /// Each entry is matched to the active scene by name; Count grows only in memory, and
        /// nothing here writes it to PlayerPrefs.
        /// </summary>
        [HideInInspector] public List<RatemeTimeTable> TimeTables = new List<RatemeTimeTable>();

        [Header("The amount of hours allowed to show again")]
        public int ShowAgainTime = 0;

        public bool UseGameTime = true;

    	void Start() {
            // Game time gathered by earlier sessions, saved in OnApplicationQuit, so the hours
            // count on across restarts.
            offset = PlayerPrefs.GetFloat("timeroffset", 0f);
            AndroidID = Application.bundleIdentifier;
            ValidateRateme();
        }

        void OnValidate() {

            AndroidID = Application.bundleIdentifier;

        }

       

        internal void ShowGamePage() {
            DisableRateme();
            // The prompt is disabled before the store page opens, so a rated game never prompts
            // again.
            Application.OpenURL("market://details?id=" + AndroidID);
        }
       
        void ValidateRateme() {
            if (IsDisabled()) {
                // Removes the handler itself, so scene loads are no longer counted.
                DestroyImmediate(gameObject);
                return;
            }
        }

        void OnLevelWasLoaded() {

            if (WillBeDestroyed)
                return;
            ProcessRateme();
        }


        void ProcessRateme() {
            if (IsDisabled()) {
                return;
            }

            if (!IsAllowedToDisplay()) {
                return;
            }

            var levelName = SceneManager.GetActiveScene().name;
            // Returns null for an unlisted scene; two entries with the same name make
            // SingleOrDefault throw.
            var item = TimeTables.SingleOrDefault(x => x.Name == levelName);

            if (item == null)
                return;

            var pos = TimeTables.IndexOf(item);
            TimeTables[pos].Count++;

            // With ShowAfterCount 3 the prompt shows on the third load of that scene and the count
            // starts over; with 0 it shows on every load.
            if (TimeTables[pos].Count >= TimeTables[pos].ShowAfterCount) {
                ShowNow();
                TimeTables[pos].Count = 0;
            }
        }

        public void ShowNow() {
            Instantiate(Prefab);
            if (OnShow != null)
            {
                OnShow.Invoke();
            }
        }

        internal void DisableRateme() {
            // IsDisabled reads this flag, and it stays set across restarts until Reset.
            PlayerPrefs.SetInt("ratemeDisabled", 1);
            ValidateRateme();
            if (OnClose != null) {
                OnClose.Invoke();
            }
        }

        public bool IsDisabled() {
            return PlayerPrefs.GetInt("ratemeDisabled", 0) == 1;
        }

        public void SetNextDisplay() {
            // In game time the offset is zeroed and the session time stored, so Time.time plus
            // offset measures from this moment; the real-clock branch stores DateTime.Now as a
            // culture-formatted string.
            if (UseGameTime) {
                offset = 0;
                PlayerPrefs.SetFloat("ratemedate", Time.time);
            } else {
                PlayerPrefs.SetString("ratemedate", DateTime.Now.ToString());
            }
            if (OnClose != null) {
                OnClose.Invoke();
            }
        }

        bool IsAllowedToDisplay() {
            if (!PlayerPrefs.HasKey("ratemedate")) {
                return true;
            }
            if (UseGameTime) {
                var nextDate = PlayerPrefs.GetFloat("ratemedate");
                var cur = Time.time + offset;
                // Seconds become hours: closed at 3600 and now at 10800 gives 2, which passes when
                // ShowAgainTime is 2.
                var diff = ((cur - nextDate) / 60f) / 60f;
                var isAllowed = diff >= ShowAgainTime;
                return isAllowed;
            } else {
                var nextDate = Convert.ToDateTime(PlayerPrefs.GetString("ratemedate"));
                var cur = DateTime.Now;
                // The cast truncates, so 1.9 hours counts as 1.
                var diff = (int)(cur - nextDate).TotalHours;
                var isAllowed = diff >= ShowAgainTime;
                return isAllowed;
            }
        }

        /// <summary>
        /// Clears all three saved keys; Unity also calls a MonoBehaviour's Reset from the editor's
        /// Reset command.
        /// </summary>
        public void Reset() {
            PlayerPrefs.DeleteKey("ratemeDisabled");
            PlayerPrefs.DeleteKey("ratemedate");
            PlayerPrefs.DeleteKey("timeroffset");
        }
        float offset = 0;

        /// <summary>
        /// Saves the clock (earlier sessions' offset plus this session's time) so the next launch
        /// can carry on the game-time clock.
        /// </summary>
        void OnApplicationQuit() {
            if (UseGameTime) {
                PlayerPrefs.SetFloat("timeroffset", Time.time + offset);
            }
        }
    }

    [Serializable]
    public class RatemeTimeTable {
        public string Name = string.Empty;
        public int ShowAfterCount = 0;
        public int Count = 0;
    }
}
