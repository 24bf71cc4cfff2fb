/*
 * Shows a violation popup and charges the player. Each raise restarts a grow-and-rise tween on the
 * message, deducts 50 soft currency and hides the message after visableDuration seconds.
 */
using UnityEngine;
using DG.Tweening;

public class ViolationManager : MonoBehaviour {
    public enum ViolationType {
        None = 0,
        Accident,
        RedLight
    }
    public static ViolationManager instance;
    public float AccidentPenalty;
    public RectTransform messageText;
    public float endValue;
    public float upDuration;
    public float visableDuration;
 
    private Vector3 position;
	// Use this for initialization
	void Awake () {
        if (instance != null)
            return;

        instance = this;
        messageText.gameObject.SetActive(false);
        // The resting position is captured once, so every raise starts the rise from the same
        // place.
        position = messageText.localPosition;
	}
	
    public void RaiseEvent(ViolationType type) {
        // Cancelling the pending hide lets a new violation restart the full visible time.
        CancelInvoke("RemoveMessage");
        messageText.localPosition = position;
        messageText.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        messageText.DOScale(1, 0.75f);
        messageText.DOLocalMoveY(position.y + endValue, upDuration);
        
        messageText.gameObject.SetActive(true);
        // Clamped at zero; for example, 30 soft currency becomes 0, not -20.
        Account.instance.SoftCurrency = Mathf.RoundToInt(Mathf.Clamp(Account.instance.SoftCurrency - 50, 0, Mathf.Infinity));
        Invoke("RemoveMessage", visableDuration);
    }

    private void RemoveMessage() {
        messageText.gameObject.SetActive(false);
    }
}
