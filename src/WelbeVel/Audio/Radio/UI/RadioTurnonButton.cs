/*
 * Button that asks the shared CarRadio instance to turn the radio on when clicked.
 */
namespace WelbeVel.Audio.Radio.UI {

    public class RadioTurnOnButton : BaseButton {

        protected override void OnClick() {

            CarRadio.Instance.TurnOn();
        }
    }

}
