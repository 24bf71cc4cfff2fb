/*
 * Button that asks the shared CarRadio instance to move to the next station when clicked.
 */
namespace WelbeVel.Audio.Radio.UI {
    public class NextStationButton : BaseButton {

        protected override void OnClick() {

                CarRadio.Instance.NextStation();
        }
    }

}
