/*
 * Serializable campaign category: missions, completion and lock flags, and the completed-mission
 * count CampaignProgress uses as its maximum.
 */
using UnityEngine;

namespace WelbeVel.Missions.Persistence
{
	[System.Serializable]
	public class CampaignCategory 
	{
		public string Name;
		public bool IsCompleted;
		public bool IsLocked;
		public int UnlockMissionsAmount;
		public CampaignMissionData[] Missions;
	}
}
