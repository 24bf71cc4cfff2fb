/*
 * Provides a coroutine timer that subclasses turn into an animation by overriding UpdateValues and
 * reading Progress. StartAnimation stores the duration and update interval and starts Animate,
 * which raises OnStarted, advances Progress each step, calls UpdateValues after every wait and
 * finally raises OnCompleted. When Loop is set, completion calls RestartAnimation, which raises
 * OnRestart, resets the state and starts a new run with the same timing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System;

public class BaseAnimation : MonoBehaviour
{
	[UnityEngine.SerializeField][UnityEngine.Header("Is this animation looping")]
    protected bool _loop;

    public UnityEvent OnStarted, OnCompleted, OnRestart;

	private bool _isAnimating;  
	private float _animationTime;
	private float _animateUpdateTime;
	private float _progress;
	private Coroutine _animateRoutine;

	public bool IsAnimating { get { return _isAnimating; } }
	public bool Loop { get { return _loop; } }
	public float AnimationTime { get { return _animationTime; } }
	public float Progress { get { return _progress; } }
	public GameObject ThisGameObject { get { return gameObject; } }

	IEnumerator Animate()
	{
		 float counter = 0.0f;

		_isAnimating = true;

        onStarted();

		while(_isAnimating){

			counter += Time.deltaTime;

			// Progress is elapsed time over duration and can pass 1 on the last step; for example
			// duration 3 and counter 3.02 give about 1.0067.
			_progress = counter / _animationTime;

			if(counter >= _animationTime){
				_isAnimating = false;
			}

			// UpdateValues comes after the wait, so even the step that ends the loop updates
			// values before onCompleted runs.
			yield return new WaitForSeconds(_animateUpdateTime);

			UpdateValues();
		}

        onCompleted();
	}

	public virtual void ResetAnimation()
	{
		_progress = 0.0f;
		_isAnimating = false;
	}

	protected virtual void UpdateValues()
	{
	}

    protected virtual void onCompleted()
    {
        OnCompleted.Invoke();

        if(_loop)
            RestartAnimation();
    }

    protected virtual void onStarted()
    {
        OnStarted.Invoke();
    }

    protected virtual void onRestart()
    {
        OnRestart.Invoke();
    }
		
	public virtual void StartAnimation(float animationTime, float customUpdateTime = 0.0f)
	{
		_animationTime = animationTime;
		_animateUpdateTime = customUpdateTime;
        _animateRoutine = StartCoroutine(Animate());
	}

	/// <summary>
	/// Only stops the coroutine; IsAnimating and Progress keep their values until ResetAnimation is
	/// called.
	/// </summary>
	public virtual void StopAnimation()
	{
        if (_animateRoutine != null)
            StopCoroutine(_animateRoutine);
	}

    public virtual void RestartAnimation()
    {
        onRestart();
        ResetAnimation();
        StartAnimation(_animationTime, _animateUpdateTime);
    }
}
