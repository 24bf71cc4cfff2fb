/*
 * Fills station UI from a station array and offers helpers that build station and disable buttons
 * at runtime. The base SetStations pairs each station with the inspector-assigned
 * _stationInformations entry at the same index. Subclasses such as RadialSelection instead build
 * the objects with CreateInformationObject and CreateDisableRadioButton and then call SetStation.
 * Each built station button carries its array index as the ID sent to CarRadio.SwitchStation, so
 * button order must match the station array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base class for creating a selection screen for stations. <br />
/// Can be exteded with different kind of selection screens.
/// </summary>
namespace WelbeVel.Audio.Radio.UI {

    public class StationSelectionScreen : MonoBehaviour {

        // ============
        // Station Informations
        // ============

        [Header("Station Information Object")]
        [SerializeField]
        protected ShowStationInformation[] _stationInformations;
        /// <summary>
        /// The base class never assigns this; RadialSelection stores the disable button it builds
        /// here.
        /// </summary>
        protected Button _disableButton;

        protected Station[] _stations;

        /// <summary>
        /// Set the stations for the selection screen. Overwrite this to create a
        /// custom selection screen.<br />
        /// Can also be used to update UI at a later point in time.
        /// </summary>
        /// <param name="stations">Stations.</param>
        public virtual void SetStations(Station[] stations) {

            // Only null is rejected; an empty array leaves nothing to update. A null entry in
            // _stationInformations skips its station.
            if (stations == null) {

                throw new ArgumentNullException("Looks like you provided a empty station array");
            }

            _stations = stations;

            for (int i = 0; i < _stations.Length; i++) {

                ShowStationInformation stationInformation = _stationInformations[i];
                Station station = _stations[i];

                // ============
                // Set up station object.
                // ============

                if (stationInformation != null) {

                    // ============
                    // Set Station
                    // ============

                    SetStation(station, stationInformation);
                }
            }
        }

        protected void SetStation(Station station, ShowStationInformation stationInformation) {

            stationInformation.SetInformation(station);
        }

        protected virtual void DisableRadio() {

            CarRadio.Instance.TurnOff();
        }

        /// <summary>
        /// Makes a GameObject with a UI Image and a Button whose targetGraphic is that image, so
        /// the button's transitions tint it; callers add the click listener themselves.
        /// </summary>
        protected GameObject CreateDisableRadioButton(Transform parent) {

            GameObject buttonObj = new GameObject("Disable Button");
            buttonObj.transform.SetParent(parent, false);
            UnityEngine.UI.Image image = buttonObj.AddComponent<UnityEngine.UI.Image>();
            Button button = buttonObj.AddComponent<Button>();
            button.targetGraphic = image;

            return buttonObj;
        }

        /// <summary>
        /// The station object gets only an image part. Because _ignoreComponents is set here first,
        /// its missing name and description labels are skipped instead of throwing when SetStation
        /// later fills it.
        /// </summary>
        protected GameObject CreateInformationObject(int id) {

            GameObject stationObj = new GameObject("Station");
            RectTransform rectTrans = stationObj.AddComponent<RectTransform>();
            ShowStationInformation stationInfo = stationObj.AddComponent<ShowStationInformation>();

            // ============
            // Button.
            // ============

            Image image = CreateButton(stationObj.transform, id);

            // ============
            // Station Information
            // ============

            stationInfo.SetIgnoreComponents(true);
            stationInfo.SetImage(image);

            return stationObj;
        }

        private Label CreateNameLabel(Transform parent) {

            return CreateLabel(parent, "Label Station Name");
        }

        private Label CreateDescriptionLabel(Transform parent) {

            return CreateLabel(parent, "Label Station Description");
        }


        /// <summary>
        /// Text is added before Label so the Label's Awake, which runs as it is added to this
        /// active object, finds the Text to cache.
        /// </summary>
        private Label CreateLabel(Transform parent, string name) {

            GameObject descriptionObj = new GameObject(name);
            descriptionObj.transform.SetParent(parent, false);

            Text text = descriptionObj.AddComponent<Text>();
            Label label = descriptionObj.AddComponent<Label>();

            return label;
        }

        /// <summary>
        /// Creates the button.
        /// </summary>
        /// <returns>The button.</returns>
        /// <param name="parent">Parent.</param>
        private Image CreateButton(Transform parent, int id) {

            GameObject buttonObj = new GameObject("Station Button");
            buttonObj.transform.SetParent(parent, false);
            UnityEngine.UI.Image image = buttonObj.AddComponent<UnityEngine.UI.Image>();
            Button button = buttonObj.AddComponent<Button>();
            button.targetGraphic = image;

            // The unqualified Image here is this namespace's Image, a BaseImage, which takes
            // precedence over the UnityEngine.UI type from the using directive; both end up on the
            // same object.
            Image stationImage = buttonObj.AddComponent<Image>();
            SwitchStationButton switchButton = buttonObj.AddComponent<SwitchStationButton>();
            // The id is the index from the caller's loop, and the button sends it to
            // CarRadio.SwitchStation when clicked.
            switchButton.SetStationID(id);

            return stationImage;
        }
    }

}
