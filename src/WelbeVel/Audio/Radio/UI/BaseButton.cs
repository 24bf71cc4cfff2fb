using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Audio.Radio.UI
{
    /// <summary>
    /// Awake finds its Button with GetComponent, so the attribute makes sure one exists.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public abstract class BaseButton : MonoBehaviour
    {
        #region Private Variables

        /// <summary>
        /// Reference to the button component.
        /// </summary>
        protected Button _button;

        #endregion

        #region Abstracts
        
        /// <summary>
        /// When the button is clicked.
        /// </summary>
        protected abstract void OnClick();

        #endregion

        #region MonoBehaviours
        
        /// <summary>
        /// Called when this script is called.
        /// Let's get required reference.
        /// </summary>
        protected virtual void Awake()
        {
            // Awake runs before OnEnable, so _button is set before the first Subscribe.
            _button = GetComponent<Button>();
        }

        /// <summary>
        /// Called when this script is enabled.
        /// Prepare to listen when button are pressed.
        /// </summary>
        protected virtual void OnEnable()
        {
            // Adding the listener in OnEnable and removing it in OnDisable means turning the
            // object off and on never adds a second listener.
            Subscribe(OnClick);
        }

        /// <summary>
        /// Called when this script is disabled.
        /// Prepare to listen again when button are pressed, because of enable/disable.
        /// </summary>
        protected virtual void OnDisable()
        {
            Unsubscribe(OnClick);
        }
        #endregion

        #region Listeners

        /// <summary>
        /// Start listening for the onclick event.
        /// </summary>
        protected virtual void Subscribe(UnityEngine.Events.UnityAction actionMethod)
        {
            // Runtime listener: it is not serialized and does not appear in the inspector.
            _button.onClick.AddListener(actionMethod);
        }

        /// <summary>
        /// Stop listening for the onclick event
        /// </summary>
        protected virtual void Unsubscribe(UnityEngine.Events.UnityAction actionMethod)
        {
            _button.onClick.RemoveListener(actionMethod);
        }

        #endregion
    }
}
