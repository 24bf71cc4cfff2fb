using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Audio.Radio.UI
{
    /// <summary>
    /// Awake finds its Image with GetComponent, so the attribute makes sure one exists.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public abstract class BaseImage : MonoBehaviour
    {
        #region Private Variables

        /// <summary>
        /// Reference to the image component.
        /// </summary>
        protected UnityEngine.UI.Image _image;

        #endregion

        #region MonoBehaviours

        /// <summary>
        /// Called when this script is called.
        /// Let's get required reference.
        /// </summary>
        protected virtual void Awake()
        {
            _image = GetComponent<UnityEngine.UI.Image>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set the image sprite to a given raw image.
        /// </summary>
        public virtual void SetImage(Sprite sprite)
        {
            // _image is set in Awake, so this must not be called before Awake has run.
            _image.sprite = sprite;
        }

        #endregion
    }
}
