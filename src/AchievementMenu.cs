/*
 * Keeps a static reference to the menu and fills its card pool from
 * AchievementManager.instance.Achievements. OpenAchievementMenu hides every card, then sets up one
 * card per achievement in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementMenu : MonoBehaviour {
    public List<AchievementCard> AchievementCards = new List<AchievementCard>();
    public static AchievementMenu instance;

    public void Init()
    {
        // The first instance to call Init keeps the static slot; later calls leave it unchanged.
        if (instance != null)
            return;
        instance = this;
    }

    public void OpenAchievementMenu()
    {       
        foreach (AchievementCard a in AchievementCards)
        {
            a.gameObject.SetActive(false);
        }
        for (int i = 0; i < AchievementManager.instance.Achievements.Count; i++)
        {
            // With more achievements than cards, the remaining achievements get no card and an
            // error is logged.
            if (i == AchievementCards.Count)
            {
                Debug.LogError("There are not enough AchievementCards for each Achievement!");
                return;
            }
            AchievementCards[i].SetAchievementCard(AchievementManager.instance.Achievements[i]);            
        }        
    }
}
