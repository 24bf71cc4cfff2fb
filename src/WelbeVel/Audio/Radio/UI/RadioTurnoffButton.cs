/*
 * Button that asks the shared CarRadio instance to turn the radio off when clicked.
 */
namespace WelbeVel.Audio.Radio.UI {

	public class RadioTurnOffButton : BaseButton {

		protected override void OnClick() {

			CarRadio.Instance.TurnOff();
		}
	}

}
