/*
 * Shows a level-up popup with a one-based level and the reward. Closing it fades it out, then
 * re-checks experience so any further level-up can follow, and refreshes the top bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpScreen : MonoBehaviour
{
    public Text LevelText;
    public Text RewardText;

    public void ShowLevelUp(int level, int reward)
    {
        gameObject.SetActive(true);
        // The level is zero-based: level 4 shows "Level 5".
        LevelText.text = "Level " + (level+1);
        RewardText.text = "+" + reward;
    }

    public void CloseLevelUp()
    {
        // The next level's screen may show only once the fade-out has hidden this one.
        FadeManager.instance.DoFade(GetComponent<CanvasGroup>(), null, CheckNextLevel);
    }

    void CheckNextLevel()
    {
        if (Account.instance.PlayerLevel < Account.instance.MaxLevel)
        {
            int Amount = Constants.instance.ExperienceRequired[Account.instance.PlayerLevel];
            Account.instance.CheckExperience(Amount);
        }
        MenuManager.instance.topBar.UpdateTopBar();
    }
}
