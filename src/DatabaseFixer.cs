/*
 * Copies reward lists from campaign missions into the missions database, one campaign category per
 * Inspector context-menu command. Each command walks every mission of its category in dbGood and
 * scans all of dbBad.Missions for it, assigning the rewards to every entry with the same
 * MissionInfo.ID. Duplicate IDs in dbBad all receive the rewards, and entries without a match stay
 * untouched. The commands differ in the category index they read (0, 1 or 2), and the first also
 * logs one before-and-after check.
 */
using UnityEngine;

using WelbeVel.Missions.Persistence;

public class DatabaseFixer : MonoBehaviour
{
    public CampaignDatabase dbGood;
    public MissionsDatabase dbBad;

    [ContextMenu("Start transfer 1")]
    public void TransferAllRewardsOne()
    {
        Debug.LogWarning("1 is Starting");
        int categoryIndex = 0;

        for (int i = 0; i < dbGood.CampaignContainer.Categories[categoryIndex].Missions.Length; i++)
        {
            CampaignMissionData cmpMission = dbGood.CampaignContainer.Categories[categoryIndex].Missions[i];
            // The scan has no break, so n campaign missions against m entries cost n times m
            // comparisons; for example, 20 by 50 gives 1000.
            for (int j = 0; j < dbBad.Missions.Count; j++)
            {
                MissionData badMission = dbBad.Missions[j];

                if (cmpMission.MissionInfo.ID == badMission.MissionInfo.ID)
                {
                    // Only for the entry at position 1 of dbBad, this logs the first reward amount
                    // of both sides before and after the assignment. It reads Rewards[0], so that
                    // entry and its match need at least one reward.
                    if (j == 1)
                    {
                        Debug.Log("Value 1 = " + cmpMission.MissionInfo.Rewards[0].Amount + "      Value 2 = " + badMission.MissionInfo.Rewards[0].Amount);
                    }
                    badMission.MissionInfo.Rewards = cmpMission.MissionInfo.Rewards;
                    if (j == 1)
                    {
                        Debug.Log("changed Value 1 = " + cmpMission.MissionInfo.Rewards[0].Amount + "      Value 2 = " + badMission.MissionInfo.Rewards[0].Amount);
                    }
                }
            }
        }

        Debug.LogWarning("1 is done");
    }

    [ContextMenu("Start transfer 2")]
    public void TransferAllRewardsTwo()
    {
        Debug.LogWarning("2 is Starting");
        int categoryIndex = 1;

        for (int i = 0; i < dbGood.CampaignContainer.Categories[categoryIndex].Missions.Length; i++)
        {
            CampaignMissionData cmpMission = dbGood.CampaignContainer.Categories[categoryIndex].Missions[i];
            for (int j = 0; j < dbBad.Missions.Count; j++)
            {
                MissionData badMission = dbBad.Missions[j];

                if (cmpMission.MissionInfo.ID == badMission.MissionInfo.ID)
                {
                    badMission.MissionInfo.Rewards = cmpMission.MissionInfo.Rewards;
                }
            }
        }

        Debug.LogWarning("2 is done");
    }

    [ContextMenu("Start transfer 3")]
    public void TransferAllRewardsThree()
    {
        Debug.LogWarning("3 is Starting");
        int categoryIndex = 2;

        for (int i = 0; i < dbGood.CampaignContainer.Categories[categoryIndex].Missions.Length; i++)
        {
            CampaignMissionData cmpMission = dbGood.CampaignContainer.Categories[categoryIndex].Missions[i];
            for (int j = 0; j < dbBad.Missions.Count; j++)
            {
                MissionData badMission = dbBad.Missions[j];

                if (cmpMission.MissionInfo.ID == badMission.MissionInfo.ID)
                {
                    badMission.MissionInfo.Rewards = cmpMission.MissionInfo.Rewards;
                }
            }
        }

        Debug.LogWarning("3 is done");
    }
}
