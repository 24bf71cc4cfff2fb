/*
 * Makes a UI element pulse forever by tweening its scale between its starting size and a larger
 * one. Each finished tween flips isBig and calls Bounce again, which starts the opposite tween.
 */
using UnityEngine;
using DG.Tweening;

public class BouncyAnimation : MonoBehaviour
{
    public float sizeToGrow = 0;
    public float timeToGrow = 0;

    Vector3 startSize;
    Vector3 endSize;
    bool isBig = false;

    void Awake()
    {
        startSize = GetComponent<RectTransform>().localScale;
        // Only x and y grow. For example, a start scale of (1,1,1) with sizeToGrow 0.2 gives a
        // target of (1.2,1.2,1).
        endSize = new Vector3(startSize.x + sizeToGrow, startSize.y + sizeToGrow, startSize.z);
    }

    void Start()
    {
        Bounce();
    }

    void Bounce()
    {
        // SetUpdate(true) keeps the pulse running while Time.timeScale is 0.
        if (!isBig)
            transform.DOScale(endSize, timeToGrow).OnComplete(() => { isBig = true; Bounce(); }).SetUpdate(true);
        else
            transform.DOScale(startSize, timeToGrow).OnComplete(() => { isBig = false; Bounce(); }).SetUpdate(true);
    }
}
