/// <summary>
/// Default Station Information Class.<br />
/// Show the information about a station, like the name, description.
/// </summary>
namespace WelbeVel.Audio.Radio.UI {

    public class ShowStationInformation : BaseInformation<Station> {

        public override void SetInformation(Station info) {
            base.SetInformation(info);

            SetName(info.Name);
            SetDescription(info.Description);
            SetImage(info.StationImage);
        }
    }

}
