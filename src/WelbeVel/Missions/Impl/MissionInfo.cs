/*
 * Serializable record of a mission's name, description, ID, rewards and category; the constructor
 * stores the reward array by reference.
 */
using UnityEngine;

namespace WelbeVel.Missions.Impl
{
	[System.Serializable]
	public class MissionInfo
	{
		public string Name;
		public string Description;
		public int ID;
		public MissionReward[] Rewards;
		public string MissionCategory;

		/// <summary>
		/// Leaves every field at its default, null or 0.
		/// </summary>
		public MissionInfo()
		{

		}

		public MissionInfo(string name, string description, int id, MissionReward[] rewards, string missionCategory)
		{
			this.Name = name;
			this.Description = description;
			this.ID = id;
			this.Rewards = rewards;
			this.MissionCategory = missionCategory;
		}

	}
}
