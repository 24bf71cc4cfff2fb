/*
 * Gates and sells an unlockable menu element. unlock fires onUnlock once the player's level or
 * empire stage reaches its threshold. The buy methods charge through ConfirmPurchase, and when
 * payment succeeds MyCallBack fires the event, hides this button and its counterpart, and saves
 * the empire.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnlockButton : MonoBehaviour
{
	public int price;
	public bool softBuy;
	public int UnlockLevel = 9999;
	public int UnlockEmpireStage = 99;

	public bool isGone;
	public UnlockButton counterpart;
	public GameObject LOCK;

	public UnityEvent onUnlock;
	public UnityEvent callbackEvent;

	public void unlock()
	{
		if (isGone)
			SetUsed();
		// PlayerLevel is zero-based, so UnlockLevel 5 is reached at PlayerLevel 4, shown as "Level
		// 5". Either condition is enough.
		if (Account.instance.PlayerLevel >= UnlockLevel - 1 || Account.instance.EmpireStage >= UnlockEmpireStage)
		{
			onUnlock.Invoke();
		}
	}

	public void SetUsed()
	{
		gameObject.SetActive(false);
		isGone = true;
		if (LOCK)
			LOCK.SetActive(false);
	}

	public void BuyEmpireLvl()
	{
		if (FadeManager.instance.inTransition)
			return;

		ConfirmPurchase.instance.HandlePayment(price, softBuy, MyCallBack);
	}

	public void buyEmployeeSlot()
	{
		if (FadeManager.instance.inTransition)
			return;

		ConfirmPurchase.instance.HandlePayment(price, softBuy, MyCallBack);
	}

	/// <summary>
	/// Runs only after ConfirmPurchase accepts the payment, so the button disappears only when the
	/// purchase succeeded.
	/// </summary>
	void MyCallBack()
	{
		callbackEvent.Invoke();

		SetUsed();
		if (counterpart)
			counterpart.SetUsed();
		EmpireManager.instance.UnlockButtons();
		EmpireManager.instance.Save();
	}

}
