/*
 * Adds Show as a click listener on the Button on the same GameObject while enabled and removes it
 * on disable; Show calls Show on the MoreGamesManager singleton.
 */
using UnityEngine;
using WelbeVel.Advertisements;
using WelbeVel.Common;
using DigitalRuby.SimpleLUT;
using UnityEngine.UI;

public class ShowMoreGames : MonoBehaviour
{
	private Button _button;

	private void OnEnable ()
	{
		if (_button == null) {
			_button = GetComponent<Button> ();
		}
		if (_button != null) {
			_button.onClick.AddListener (Show);
		}
	}

	private void OnDisable ()
	{
		if (_button != null) {
			_button.onClick.RemoveListener (Show);
		}
	}

	public void Show ()
	{
		Singleton<MoreGamesManager>.Instance.Show ();
	}
}
