/*
 * Fills the mission journal panel with a title, a category image, objective texts and a row of
 * progress dots, and pauses the game while the panel is enabled. Enabling registers CloseJournal
 * on each back button and sets the time scale to zero. Disabling removes those listeners and sets
 * the time scale back to one, so closing the panel by any route resumes play. Pickup missions show
 * a third objective row, first as "Hidden" and later with the end location from SetJournalPickup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class MissionJournalScreen : MonoBehaviour
{
	public Button[] backButton;

	public CategorySpriteFactory spriteFactory;

	public Image missionImage;

	public Text titleText;

	public Text ObjectiveOneText;

	public Text ObjectiveTwoLabelText;

	public Text ObjectiveTwoText;

	public Text ObjectiveThreeText;

	public Text ObjectiveThreeLabel;

	public Image[] points;

	public Sprite activeSprite;

	public Sprite inActiveSprite;



	/// <summary>
	/// Every dot starts inactive before any progress is set.
	/// </summary>
	void Awake ()
	{
		for (int i = 0; i < points.Length; i++) {
			points [i].sprite = inActiveSprite;
		}
	}

	void OnEnable ()
	{
		for (int i = 0; i < backButton.Length; i++) {
			if (backButton [i] != null) {
				backButton [i].onClick.AddListener (CloseJournal);
			}
		}

		Time.timeScale = 0;
	}

	public void SetMissionJournalScreen (string missionName, string missionOne, string missionTwo, string catType, int currentProgress, bool pickup)
	{
		titleText.text = missionName;

		CategorySpriteFactory.SpriteInfo info = spriteFactory.GetSpriteInfo (catType);

		missionImage.sprite = info.ActiveSprite;

		SetPoints (currentProgress);

		// Drops every digit and hyphen, so "Harbor 2" becomes "Harbor " and keeps its trailing
		// space.
		missionOne = new string (missionOne.Where (c => !char.IsDigit (c) && c != '-').ToArray ());
		missionTwo = new string (missionTwo.Where (c => !char.IsDigit (c) && c != '-').ToArray ());

		ObjectiveOneText.text = missionOne;
		ObjectiveTwoText.text = missionTwo;
		// Only the exact string "Pickup" shows the third row; any other category relabels the
		// second objective "To:" and hides the third.
		if (catType == "Pickup") {
			ObjectiveThreeLabel.gameObject.SetActive (true);
			ObjectiveThreeText.gameObject.SetActive (true);
			ObjectiveThreeText.text = "Hidden";
		} else {
			ObjectiveTwoLabelText.text = "To:";
			ObjectiveThreeText.gameObject.SetActive (false);
			ObjectiveThreeLabel.gameObject.SetActive (false);
		}
		if (InterfaceManager.instance != null && currentProgress > 0) {
		}
	}

	public void UpdateProgress (int progress)
	{
		SetPoints (progress);

		if (InterfaceManager.instance != null) {
			if (progress == 0) {
				InterfaceManager.instance.hudButtons.UpdateMissionInfo ("Park the bus!");
			} else {
				InterfaceManager.instance.hudButtons.UpdateMissionInfo ("Park the bus!");
			}
		}
	}

	public void SetJournalPickup (string endLoc, int progress)
	{
		// Strips digits and hyphens the same way as the objectives before showing the end location
		// in the third row.
		endLoc = new string (endLoc.Where (c => !char.IsDigit (c) && c != '-').ToArray ());
		SetPoints (progress);
		ObjectiveThreeText.gameObject.SetActive (true);
		ObjectiveThreeLabel.gameObject.SetActive (true);
		ObjectiveThreeText.text = endLoc;
	}

	/// <summary>
	/// Lights only the dot at the progress index, not the ones before it. With three dots, progress
	/// 1 lights the second dot, and 3 or a negative value lights none.
	/// </summary>
	void SetPoints (int progress)
	{
		for (int i = 0; i < points.Length; i++) {
			if (i == progress) {
				points [i].sprite = activeSprite;//Completed sprite
			} else {
				points [i].sprite = inActiveSprite;//Inactive sprite
			}
		}
	}

	void OnDisable ()
	{
		for (int i = 0; i < backButton.Length; i++) {
			if (backButton [i] != null) {
				backButton [i].onClick.RemoveListener (CloseJournal);
			}
		}
		Time.timeScale = 1;
	}

	void CloseJournal ()
	{
		gameObject.SetActive (false);
	}

}
