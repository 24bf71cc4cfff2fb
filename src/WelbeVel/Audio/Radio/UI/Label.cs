/*
 * Concrete, empty subclass of the abstract BaseLabel so it can be added as a component.
 */
namespace WelbeVel.Audio.Radio.UI {

    public class Label : BaseLabel {

    }

}
