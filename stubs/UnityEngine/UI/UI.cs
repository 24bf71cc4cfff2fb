// Stand-in for UnityEngine.UI (uGUI) and UnityEngine.Canvas/CanvasGroup: state only, no drawing or layout.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Keeps uGUI state without drawing or layout. Selectable checks CanvasGroups up the hierarchy.
    /// Button and Toggle react to left clicks only when active and interactable. A Toggle turning
    /// on in an active group makes ToggleGroup switch the other toggles off. Slider clamps and
    /// rounds its value and reports changes.
    /// </summary>
    public class Canvas : Behaviour { }
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color _color = Color.white;
        public virtual Color color { get => _color; set => _color = value; }
        public bool raycastTarget = true;
        public RectTransform rectTransform => (transform as RectTransform) ?? GetComponent<RectTransform>();
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string _text = "";
        public virtual string text { get => _text; set => _text = value; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] float _fill = 1;
        public float fillAmount { get => _fill; set => _fill = value < 0 ? 0 : value > 1 ? 1 : value; }
    }

    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        // Unity's rule: not interactable if any CanvasGroup up the hierarchy (until one ignoring its parents) says so.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.enabled && g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool _isOn;
        [SerializeField] ToggleGroup _group;
        public bool isOn { get => _isOn; set => Set(value, true); }
        public ToggleGroup group { get => _group; set => SetGroup(value, true); }
        protected override void OnEnable() => SetGroup(_group, false);
        protected override void OnDisable() => SetGroup(null, false);
        void SetGroup(ToggleGroup g, bool keep)
        {
            if (_group != null) _group.UnregisterToggle(this);
            if (keep) _group = g;
            if (g != null && IsActive()) { g.RegisterToggle(this); if (_isOn) g.NotifyToggleOn(this); }
        }
        void Set(bool value, bool send)
        {
            if (_isOn == value) return;
            _isOn = value;
            if (_group != null && IsActive() && (_isOn || (!_group.AnyTogglesOn() && !_group.allowSwitchOff)))
            {
                _isOn = true;
                _group.NotifyToggleOn(this);
            }
            if (send) onValueChanged.Invoke(_isOn);
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> _toggles = new List<Toggle>();
        public void RegisterToggle(Toggle t) { if (!_toggles.Contains(t)) _toggles.Add(t); }
        public void UnregisterToggle(Toggle t) => _toggles.Remove(t);
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in _toggles.ToArray()) if (t != toggle) t.isOn = false;
        }
        public bool AnyTogglesOn() => _toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => _toggles.Where(t => t.isOn);
        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in _toggles.ToArray()) t.isOn = false;
            allowSwitchOff = old;
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float _min, _max = 1, _value;
        [SerializeField] bool _whole;
        public float minValue { get => _min; set { _min = value; Set(_value); } }
        public float maxValue { get => _max; set { _max = value; Set(_value); } }
        public bool wholeNumbers { get => _whole; set { _whole = value; Set(_value); } }
        public float value { get => _whole ? System.MathF.Round(_value) : _value; set => Set(value); }
        void Set(float v)
        {
            v = v < _min ? _min : v > _max ? _max : v;
            if (_whole) v = System.MathF.Round(v);
            if (_value == v) return;
            _value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
