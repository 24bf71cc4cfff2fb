/*
 * Sweeps a slider and a speed label with the BaseAnimation timer, flipping direction on each
 * restart. Progress from 0 to 1 becomes the slider value directly and 0 to 100 knots in the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThrottleAnimation : BaseAnimation 
{
    [UnityEngine.Header("The Animation time"), UnityEngine.Space]
    [UnityEngine.SerializeField]
    private float _animationTime = 3.0f;

    [UnityEngine.SerializeField, UnityEngine.Space]
    private Slider _slider;

	[UnityEngine.SerializeField] 
	private Text _speedLabel;

    private bool _forward;
    private float _speed;

	private void OnEnable()
	{
        StartAnimation(_animationTime, 0.0f);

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
        float progress = _forward ? Progress : (1 - Progress);

        if(_slider != null)
		{
            _slider.value = progress;
		}

		if(_speedLabel != null)
		{
            _speed = progress * 100;
			// The custom format pads to three digits; for example progress 0.42 gives 42 and
			// prints as 042 knots.
			_speedLabel.text = _speed.ToString("000 knots");
		} 
	}


}
