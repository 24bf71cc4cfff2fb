/*
 * Fills one UI card from an AchievementManager.Achievement and pays out its reward.
 * SetAchievementCard stores the achievement, lights stars up to the reached or pending stage, and
 * picks one of three layouts: fully claimed, reward waiting, or in progress. Claim adds the
 * pending stage's reward to Account.instance.SoftCurrency, clears the pending state and saves both
 * the account and the achievements. It then calls AchievementMenu.instance.OpenAchievementMenu, so
 * every card, this one included, is rebuilt from the updated data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementCard : MonoBehaviour {
    /// <summary>
    /// Set by SetAchievementCard and read by Claim, so Claim acts on the achievement this card last
    /// displayed.
    /// </summary>
    AchievementManager.Achievement myAchievement;
    public Text Title;
    public Image Icon;
    public Text Goal;
    public Slider GoalSlider;
    public Text Amount;
    public Text Reward;
    public GameObject ClaimButton;

    /// <summary>
    /// One entry per stage; entries past the achievement's Stages count have their parent hidden,
    /// so each star sits under its own container.
    /// </summary>
    public List<GameObject> Stars = new List<GameObject>();


    public void SetAchievementCard(AchievementManager.Achievement ach)
    {
        myAchievement = ach;

        for(int i = 0; i < Stars.Count; i++)
        {
            if(i < myAchievement.Stages)
            {
                // While a reward is waiting, stars are lit up to UnclaimedStage, otherwise up to
                // curStage; for example with 3 stages, curStage 2 and nothing pending, stars 0 and
                // 1 are lit and star 2 is off.
                if((myAchievement.UnclaimedReward && i < myAchievement.UnclaimedStage) || (!myAchievement.UnclaimedReward && i < myAchievement.curStage))
                {
                    Stars[i].gameObject.SetActive(true);
                }
                else
                {
                    Stars[i].gameObject.SetActive(false);
                }
            }
            else
            {
                Stars[i].transform.parent.gameObject.SetActive(false);
            }
        }

        Icon.sprite = myAchievement.Icon;

        if (myAchievement.Completed)
			Icon.color = AchievementManager.instance.CompletedColor;
		else
		{
			Icon.color = Color.white;
		}
        // A completed and fully claimed achievement shows the title at curStage - 1, the last
        // reached stage, and hides every progress and reward element.
        if (myAchievement.Completed && !myAchievement.UnclaimedReward)
        {
            Title.text = myAchievement.Titles[myAchievement.curStage - 1];
            Reward.gameObject.SetActive(false);
            Goal.gameObject.SetActive(false);
            GoalSlider.gameObject.SetActive(false);
            Reward.transform.parent.gameObject.SetActive(false);
            Amount.gameObject.SetActive(false);
            ClaimButton.gameObject.SetActive(false);
            gameObject.SetActive(true);
            return;
        }
        // These elements are switched back on because the same card may earlier have been set to
        // the completed layout.
        Reward.gameObject.SetActive(true);
        Goal.gameObject.SetActive(true);
        GoalSlider.gameObject.SetActive(true);
        Reward.transform.parent.gameObject.SetActive(true);
        Amount.gameObject.SetActive(true);
        if (myAchievement.UnclaimedReward)
        {            
            Title.text = myAchievement.Titles[myAchievement.UnclaimedStage];
            string d = myAchievement.Description;
            // The description's % placeholder is replaced with the formatted goal of the stage
            // being shown.
            d = d.Replace("%", MenuManager.instance.ConvertToMoney(myAchievement.Goals[myAchievement.UnclaimedStage]));
            Goal.text = d;
            // A pending reward shows a full bar whatever curAmount is, because that stage's goal
            // has been met.
            GoalSlider.maxValue = 1;
            GoalSlider.value = 1;
            Amount.text = MenuManager.instance.ConvertToMoney(myAchievement.curAmount) + "/" + MenuManager.instance.ConvertToMoney(myAchievement.Goals[myAchievement.UnclaimedStage]);
            Reward.text = MenuManager.instance.ConvertToMoney(myAchievement.Rewards[myAchievement.UnclaimedStage]);
            ClaimButton.SetActive(true);

        }
        else
        {           

            Title.text = myAchievement.Titles[myAchievement.curStage];
            string d = myAchievement.Description;
            d = d.Replace("%", MenuManager.instance.ConvertToMoney(myAchievement.Goals[myAchievement.curStage]));            
            Goal.text = d;            
            // In progress the bar runs from zero to the current stage's goal; for example goal
            // 1000 and curAmount 250 show a quarter-full bar.
            GoalSlider.maxValue = myAchievement.Goals[myAchievement.curStage];
            GoalSlider.value = myAchievement.curAmount;
            Amount.text = MenuManager.instance.ConvertToMoney(myAchievement.curAmount) + "/" + MenuManager.instance.ConvertToMoney(myAchievement.Goals[myAchievement.curStage]);
            Reward.text = MenuManager.instance.ConvertToMoney(myAchievement.Rewards[myAchievement.curStage]);
            ClaimButton.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    public void Claim()
    {
        // Acts only while a reward is pending, so repeated presses cannot pay twice.
        if (!myAchievement.UnclaimedReward)
            return;
        Account.instance.SoftCurrency += myAchievement.Rewards[myAchievement.UnclaimedStage];
        Account.instance.Save();

        MenuManager.instance.topBar.UpdateTopBar();
        // UnclaimedStage is reset only after the reward has been read through it; reversing the
        // order would index Rewards with -1.
        myAchievement.UnclaimedStage = -1;
        myAchievement.UnclaimedReward = false;
        AchievementManager.instance.Save();
        // Called with 0 after the pending state is cleared; the menu is redrawn afterwards so it
        // reads whatever state this call leaves.
        AchievementManager.instance.IncrementAchievement(myAchievement, 0);
        AchievementMenu.instance.OpenAchievementMenu();

		AnalyticsManager.instance.CreateEvent("Achievement", "Claim: " + myAchievement.Name);
    }

}
