using DG.Tweening;
using UnityEngine;

/// <summary>
/// Cross-fades UI panels. Runs on unscaled time, so it also works while the game is paused.
/// </summary>
public class FadeManager : MonoBehaviour
{
    public static FadeManager instance;

    public float FadeTime = 0.3f;
    public bool inTransition;
    private int _running;

    public void Init()
    {
        if (instance != null)
            return;
        instance = this;
    }

    void Awake()
    {
        // The game scene has no MenuManager to call Init.
        Init();
    }

    /// <summary>
    /// Fades fadeOut to 0 and deactivates it (its alpha is back at 1 for the next plain SetActive),
    /// while fadeIn is activated and fades to 1. Either may be null. onComplete runs when done.
    /// </summary>
    public void DoFade(CanvasGroup fadeOut, CanvasGroup fadeIn, TweenCallback onComplete = null)
    {
        inTransition = true;
        _running++;
        if (fadeOut != null)
        {
            DOTween.Kill(fadeOut);
            fadeOut.interactable = false;
            fadeOut.DOFade(0f, FadeTime).SetUpdate(true).OnComplete(() =>
            {
                fadeOut.gameObject.SetActive(false);
                fadeOut.alpha = 1f;
                fadeOut.interactable = true;
            });
        }
        if (fadeIn != null)
        {
            DOTween.Kill(fadeIn);
            fadeIn.alpha = 0f;
            fadeIn.interactable = true;
            fadeIn.gameObject.SetActive(true);
            fadeIn.DOFade(1f, FadeTime).SetUpdate(true);
        }
        DOVirtual.DelayedCall(FadeTime, () =>
        {
            if (--_running == 0)
                inTransition = false;
            if (onComplete != null)
                onComplete();
        }, true);
    }
}
