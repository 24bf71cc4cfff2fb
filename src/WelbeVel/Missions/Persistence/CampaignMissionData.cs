/*
 * Serializable pairing of a mission's info with its completion and lock flags.
 */
using UnityEngine;
using WelbeVel.Missions.Impl;

namespace WelbeVel.Missions.Persistence
{
	[System.Serializable]
	public class CampaignMissionData
	{
		public MissionInfo MissionInfo;
		public bool IsCompleted;
		public bool IsLocked;
	}

}
