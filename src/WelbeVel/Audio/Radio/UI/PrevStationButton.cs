/*
 * Button that asks the shared CarRadio instance to move to the previous station when clicked.
 */
namespace WelbeVel.Audio.Radio.UI {

    public class PrevStationButton : BaseButton {

        protected override void OnClick() {

                CarRadio.Instance.PrevStation();
        }
    }

}
