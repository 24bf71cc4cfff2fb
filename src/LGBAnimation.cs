/*
 * Fades a brake indicator image and gates a landing gear toggle using the BaseAnimation timer.
 * Enabling starts a run of _animationTime seconds, and each restart flips _forward so the alpha
 * rises from 0 to 1 and then falls back. The toggle becomes interactable above 0.9 alpha and
 * non-interactable below 0.1, keeping its last state in between.
 */
using UnityEngine;
using UnityEngine.UI;

public class LGBAnimation : BaseAnimation {

    [UnityEngine.Header("The Animation time"), UnityEngine.Space]
    [UnityEngine.SerializeField]
    private float _animationTime = 3.0f;

    [UnityEngine.SerializeField]
    private Image _brakeOnImage;

    [UnityEngine.SerializeField]
    private Toggle _landingGearsToggle;

    private bool _forward;
    private float _speed;

    private void OnEnable()
    {
        StartAnimation(_animationTime, 0.0f);

        // Setting _forward after StartAnimation still works because the first UpdateValues runs
        // only after the coroutine's first wait.
        _forward = true;
    }

    private void OnDisable()
    {
        StopAnimation();
        ResetAnimation();
    }

    protected override void onRestart()
    {
        base.onRestart();

        _forward = !_forward; // Switch the direction
    }

    protected override void UpdateValues()
    {
        float alpha = _forward ? Progress : 1.0f - Progress;

        if (_brakeOnImage != null)
        {
            Color colProperty = _brakeOnImage.color;
            colProperty.a = alpha;
            _brakeOnImage.color = colProperty;
        }

        if (_landingGearsToggle != null)
        {
            if (alpha > 0.9f)
            {
                _landingGearsToggle.interactable = true;
            }
            if (alpha < 0.1f)
            {
                _landingGearsToggle.interactable = false;
            }
        }
    }


}
