/*
 * Concrete, empty subclass of BaseImage so it can be added as a component.
 */
namespace WelbeVel.Audio.Radio.UI {

    public class Image : BaseImage {
    }

}
