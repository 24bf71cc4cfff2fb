/*
 * Sweeps an image's fill from empty to full and back, endlessly, while the object is enabled, and
 * kills that tween when disabled.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
public class LoadingAnimation : MonoBehaviour
{
    public Image image;
    Tween tween;

    void OnEnable()
    {
        image.fillAmount = 0f;
        tween = image.DOFillAmount(1f, 1f).SetRelative().SetLoops(-1, LoopType.Yoyo).OnStepComplete(SwitchOrder);
    }

    void SwitchOrder()
    {
    }

    void OnDisable()
    {
        tween.Kill();
    }
}
