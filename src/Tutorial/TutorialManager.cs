/*
 * Steps through an array of TutorialInfo windows and fades a CanvasGroup in and out. Awake numbers
 * every window, hides them all and shows only the first. Each OnContinue call hides the given
 * window, raises OnShowWindow with the next index and OnShowNextWindow, then shows the next window
 * or, past the last one, fades out and raises OnTutorialCompleted. Show and Hide share one fade
 * coroutine, which ignores a new request while a fade is running and sets raycast blocking and
 * interactivity only when the fade finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System;

namespace Tutorial
{
    public class TutorialManager : MonoBehaviour
    {
        [UnityEngine.Space]
        public UnityEvent OnTutorialStarted;
        public UnityEvent OnTutorialCompleted, OnShowNextWindow;

        public ShowWindowEvent OnShowWindow;

        [Serializable]
        public class ShowWindowEvent : UnityEvent<int>
        {
        }

        [UnityEngine.SerializeField]
        private CanvasGroup _canvasGroup;

        [UnityEngine.SerializeField]
        private TutorialInfo[] _infos;

        [UnityEngine.SerializeField]
        private float _animationDuration = 1;

        private bool _isAnimating;
        private float _progress;

        public void Show()
        {
            StartCoroutine(Animate(true));

            if(OnTutorialStarted != null)
                OnTutorialStarted.Invoke();
        }

        public void Hide()
        {
            StartCoroutine(Animate(false));
        }

        private void Awake()
        {
            for(int i = 0; i < _infos.Length; i++)
            {
                TutorialInfo info = _infos[i];
                if (info != null)
                {
                    info.SetID(i);
                    info.Hide();

                    if(i == 0)
                    {
                        info.Show();
                    }
                }
            }
        }

        public void OnContinue(int index)
        {
            // Resets Time.timeScale to 1 on every step, whatever its earlier value.
            Time.timeScale = 1;
            DisableWindow(index);
            // From here index names the next window; for example with 4 windows, continuing from 3
            // gives 4, which skips EnableWindow and ends the tutorial.
            index++;

            // OnShowWindow is raised even for the index one past the last window.
            ShowWindow(index);

            ShowNextWindow();

            if (index <= (_infos.Length - 1))
                EnableWindow(index);

            if (index > (_infos.Length - 1))
            {
                Hide();
                TutorialCompleted();
            }
        }

        private void EnableWindow(int index)
        {
            // ValidateIndex clamps into range, so an out-of-range index shows the first or last
            // window instead of throwing.
            _infos[ValidateIndex(index)].Show();
        }

        private void DisableWindow(int index)
        {
            _infos[ValidateIndex(index)].Hide();
        }

        private void TutorialCompleted()
        {
            if (OnTutorialCompleted != null)
                OnTutorialCompleted.Invoke();
        }

        private void ShowNextWindow()
        {
            if (OnShowNextWindow != null)
                OnShowNextWindow.Invoke();
        }

        private void ShowWindow(int index)
        {
            if (OnShowWindow != null)
                OnShowWindow.Invoke(index);
        }

        private IEnumerator Animate(bool isShowing)
        {
            // A second Show or Hide during a running fade is dropped, not queued.
            if (_isAnimating)
                yield break;
            
            float counter = 0.0f;

            _isAnimating = true;

            while(_isAnimating)
            {
                counter += Time.deltaTime;

                _progress = counter / _animationDuration;

                // Update stuff
                UpdateAnimation(isShowing);

                // The check runs after UpdateAnimation, so the final frame's progress can exceed
                // 1; UpdateAnimation clamps the alpha to cover that.
                if(counter > _animationDuration)
                {
                    _isAnimating = false;
                }

                // Yielding a plain value makes Unity resume on the next frame, as null would.
                yield return _progress;
            }

            AnimationCompleted(isShowing);
        }

        private void UpdateAnimation(bool isShowing)
        {
            _canvasGroup.alpha = (isShowing) ? _progress : 1 - _progress;
            _canvasGroup.alpha = Mathf.Clamp(_canvasGroup.alpha, 0, 1);
        }

        private void AnimationCompleted(bool isShowing)
        {
            _canvasGroup.blocksRaycasts = isShowing;
            _canvasGroup.interactable = isShowing;
        }

        /// <summary>
        /// Clamps to 0 through Length - 1; for example with 4 windows, -2 becomes 0 and 9 becomes
        /// 3.
        /// </summary>
        private int ValidateIndex(int index)
        {
            if (index >= (_infos.Length - 1))
                return _infos.Length - 1;
            else if(index <= 0)
            {
                return 0;
            }
            else
            {
                return index;
            }
        }
    }
}
