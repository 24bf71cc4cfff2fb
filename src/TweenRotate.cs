/*
 * Spins a UI element endlessly about its z axis once enabled, making one full turn every Speed
 * seconds.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;


public class TweenRotate : MonoBehaviour
{
	public float Speed = 0;
	public TweenRotationDirection direction = TweenRotationDirection.Clockwise;

	private void OnEnable()
	{
		(transform as RectTransform).DORotate(new Vector3(0, 0, direction == TweenRotationDirection.Clockwise ? -360 : 360), Speed, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);
	}
}
