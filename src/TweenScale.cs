/*
 * Tweens this object's uniform scale to ScaleFactor or back to 1 over Speed seconds with the
 * chosen easing.
 */
using DG.Tweening;
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public float Speed = 1f;
    public float ScaleFactor = 0.8f;
    public Ease Easing;
    private Tween tween;

    public void ScaleBack()
    {
        // A tween that is still playing is killed first so two tweens never fight over the scale.
        if (tween != null && tween.IsPlaying())
        { 
            tween.Kill();
        }
        tween = transform.DOScale(1f, Speed).SetEase(Easing);
    }

    public void Scale()
    {
        if (tween != null && tween.IsPlaying())
        { 
            tween.Kill();
        }
        tween = transform.DOScale(ScaleFactor, Speed).SetEase(Easing);
    }
}
