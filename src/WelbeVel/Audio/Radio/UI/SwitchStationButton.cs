/// <summary>
/// Button to switch the current station. <br />
/// For this to work, the stationID must be set, which
/// can be set either from the Inspector or at runtime.
/// </summary>
namespace WelbeVel.Audio.Radio.UI {

    public class SwitchStationButton : BaseButton {

        private int _stationID;

        public int StationID {

            get { return _stationID; }
        }

        protected override void OnClick() {

            CarRadio.Instance.SwitchStation(StationID);
        }

        /// <summary>
        /// Sets the station identifier, which is needed to switch to the next station.
        /// </summary>
        /// <param name="id">Identifier.</param>
        public void SetStationID(int id) {

            _stationID = id;
        }
    }

}
