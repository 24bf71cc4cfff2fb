using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Legacy career result screen, shown by Location.DropOffCargo once the cargo is delivered.
/// </summary>
public class EndScreen : MonoBehaviour
{
    public Text Title;
    public Text CashReward;
    public Text XPReward;
    public Button VideoButton;

    MissionManager.Mission mission;

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Show(MissionManager.Mission completed, int cash)
    {
        mission = completed;
        Title.text = "Cargo delivered to " + completed.endLocation.name + "!";
        CashReward.text = cash + ",-";
        XPReward.text = completed.XPReward + " XP";
        VideoButton.gameObject.SetActive(completed.VideoReward > 0);
        FadeManager.instance.DoFade(null, GetComponent<CanvasGroup>());
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Button: a watched rewarded video pays the mission's video reward once more.
    /// </summary>
    public void WatchVideo()
    {
        VideoAdHandler.instance.ShowAdvertisement(VideoReward);
    }

    void VideoReward()
    {
        Account.instance.GainSoftCurrency(mission.VideoReward);
        Account.instance.Save();
        VideoButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Button: ends the rental and goes back to the menu.
    /// </summary>
    public void BackToMenu()
    {
        Time.timeScale = 1f;
        gameObject.SetActive(false);
        if (MissionManager.instance != null)
            MissionManager.instance.endRent();
        GameManager.instance.QuitGame();
    }
}
