/*
 * Wraps the Text component on the same object; Awake caches it, so SetLabel only works after Awake
 * has run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Audio.Radio.UI {

    [RequireComponent(typeof(Text))]
    public abstract class BaseLabel : MonoBehaviour {

        protected Text _label;

        protected virtual void Awake() {

            _label = GetComponent<Text>();
        }

        public void SetLabel(string text) {

            _label.text = text;
        }
    }

}
