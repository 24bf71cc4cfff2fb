/*
 * Builds a ring of station buttons plus one button that turns the radio off, spaced evenly on a
 * circle of radius RANGE around this object. Unlike the base version, SetStations creates the
 * station objects itself and fills a fresh _stationInformations array with their
 * ShowStationInformation components.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Create a UI in the shape of a circle from the given station array.
/// </summary>
namespace WelbeVel.Audio.Radio.UI {

    public class RadialSelection : StationSelectionScreen {

        [SerializeField]
        [Header("")]
        private float RANGE = 300.0f;

        public override void SetStations(Station[] stations) {

            // Null and empty arrays are both rejected here, while the base version accepts an
            // empty array.
            if ((stations == null) || stations.Length == 0) {

                throw new ArgumentNullException("Looks like you provided a empty station array");
            }

            _stations = stations;
            _stationInformations = new ShowStationInformation[_stations.Length];

            // n counts one extra slot for the disable button, which takes the last index.
            for (int i = 0, n = _stations.Length + 1; i < n; i++) {

                GameObject buttonObj = null;

                if (i < _stations.Length) {

                    // ============
                    // Create Station Button
                    // ============

                    buttonObj = CreateInformationObject(i);

                    // ============
                    // Get Station Information and Station.
                    // ============

                    ShowStationInformation stationInformation = buttonObj.GetComponent<ShowStationInformation>();
                    Station station = _stations[i];

                    _stationInformations[i] = stationInformation;

                    if (stationInformation != null) {

                        SetStation(station, stationInformation);
                    }
                }
                else {

                    // ============
                    // Create Disable Button
                    // ============

                    buttonObj = CreateDisableRadioButton(transform);
                    _disableButton = buttonObj.GetComponent<Button>();
                    _disableButton.onClick.AddListener(DisableRadio);
                }

                buttonObj.transform.SetParent(transform);

                // For three stations n is 4, so the angles are 0, π/2, π and 3π/2, giving
                // positions (0,300), (300,0), (0,-300) and (-300,0). Sin for x and cos for y start
                // at the top and go clockwise, which leaves the disable button at the left.
                float angle = ((2 * Mathf.PI) / n) * i;

                float x = Mathf.Sin(angle);
                float y = Mathf.Cos(angle);

                buttonObj.transform.localPosition = new Vector3(x, y, 0) * RANGE;
                // SetParent above keeps the world transform, which can change the local scale, so
                // the scale is reset here.
                buttonObj.transform.localScale = Vector3.one;
            }

        }

        private void OnDestroy() {
            _disableButton.onClick.RemoveListener(DisableRadio);
        }


    }

}
