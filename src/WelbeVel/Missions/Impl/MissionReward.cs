using UnityEngine;
using WelbeVel.Missions.Api;

namespace WelbeVel.Missions.Impl
{
	/// <summary>
	/// Reward entry; ObjectType only has meaning for the Item type.
	/// </summary>
	[System.Serializable]
	public class MissionReward : IMissionReward
	{
		public MissionRewardType RewardType;
		public int Amount;
		public string ObjectType;

		public MissionReward()
		{
		}

		public MissionReward(MissionRewardType rewardType, int amount)
		{
			this.RewardType = rewardType;
			this.Amount = amount;
			
			// The two-argument constructor logs an error for Item and puts a marker text in
			// ObjectType; the three-argument constructor sets the given type instead.
			if(this.RewardType.Equals(MissionRewardType.Item))
			{
				Debug.LogError("When using the reward type 'item', you need to define a objectType and pass it also into the correct contructor.");
				this.ObjectType = "I forgot to assign this in the MissionReward Constructor.";
			}
		}

		public MissionReward(MissionRewardType rewardType, int amount, string objectType)
		{
			this.RewardType = rewardType;
			this.Amount = amount;
			this.ObjectType = objectType;
		}
	}

	
}
