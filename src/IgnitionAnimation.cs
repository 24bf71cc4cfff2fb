/*
 * Loops two hint animations, one for starting and one for stopping. Each rotates its image by
 * RotateAmount degrees over animTime while the paired Image fades in for the first half and out
 * for the second. When a rotation finishes, its Show method resets the image to its rest rotation
 * and runs again, until KillAllTweens sets the stop flags. Only one of the two images is visible
 * at a time. ResetAnim kills the tweens and clears the flags, so it must run before a Show call
 * can restart a loop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IgnitionAnimation : MonoBehaviour {

    public GameObject startAnimImage;
    public GameObject stopAnimImage;

    public Image startImage;
    public Image stopImage;

    Quaternion startRestRotation;
    Quaternion stopRestRotation;

    bool stopStartAnim = false;
    bool stopStopAnim = false;

    public float RotateAmount = 90;
    public float animTime = 2.5f;

    void Awake()
    {
        startAnimImage.SetActive(false);
        stopAnimImage.SetActive(false);
        // Rest rotations are captured before any tween runs, so every loop starts from the same
        // angle.
        startRestRotation = startAnimImage.GetComponent<RectTransform>().localRotation;
        stopRestRotation = stopAnimImage.GetComponent<RectTransform>().localRotation;
    }

    public void ResetAnim()
    {
        KillAllTweens();
        stopStartAnim = false;
        stopStopAnim = false;
    }

    [ContextMenu("Start First")]
    public void ShowStartAnim()
    {
        // The rotation is reset before the stop check, so a stopped call still leaves the image at
        // rest.
        startAnimImage.GetComponent<RectTransform>().localRotation = startRestRotation;
        Debug.LogWarning("Doing stop anim " + stopStartAnim);
        if (stopStartAnim)
            return;

        startAnimImage.SetActive(true);
        stopAnimImage.SetActive(false);
        // The start image turns clockwise (negative z) and the stop image turns counterclockwise.
        // With RotateAmount 90 and animTime 2.5, each image fades in for 1.25 seconds and out for
        // 1.25.
        startAnimImage.transform.DOLocalRotate(new Vector3(0, 0, -RotateAmount), animTime,RotateMode.Fast).OnStart(()=> {
            startImage.color = new Color(startImage.color.r, startImage.color.g, startImage.color.b, 0);
            startImage.DOFade(1, animTime / 2).OnComplete(() => {
                startImage.DOFade(0, animTime/2);
            });
        }).OnComplete(() => {
            // The loop restarts from OnComplete, and a killed tween does not complete, so this
            // line is not reached after KillAllTweens.
            ShowStartAnim();
        });

    }

    [ContextMenu("Start second")]
    public void ShowStopAnim()
    {
        stopAnimImage.GetComponent<RectTransform>().localRotation = stopRestRotation;
        Debug.LogWarning("Doing stop anim " + stopStopAnim);
        if (stopStopAnim)
            return;

        startAnimImage.SetActive(false);
        stopAnimImage.SetActive(true);
        stopAnimImage.transform.DOLocalRotate(new Vector3(0, 0,RotateAmount), animTime, RotateMode.Fast).OnStart(() => {
            stopImage.color = new Color(stopImage.color.r, stopImage.color.g, stopImage.color.b, 0);
            stopImage.DOFade(1, animTime / 2).OnComplete(() => {
                stopImage.DOFade(0, animTime / 2);
            });
        }).OnComplete(() => {
            ShowStopAnim();
        });
    }


    [ContextMenu("Kill Tweens")]
    public void KillAllTweens()
    {
        startAnimImage.SetActive(false);
        stopAnimImage.SetActive(false);
        // Setting the flags as well as killing the tweens makes any later Show call return early
        // until ResetAnim clears them.
        stopStopAnim = true;
        stopStartAnim = true;
        // Tweens are killed by the target they were created on: the two transforms for the
        // rotations and the two Images for the fades.
        DOTween.Kill(startAnimImage.transform);
        DOTween.Kill(stopAnimImage.transform);
        DOTween.Kill(startImage);
        DOTween.Kill(stopImage);
        DOTween.Kill(this);
    }
}
