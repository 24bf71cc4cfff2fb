/*
 * Serializable root of the campaign data, holding its categories.
 */
using UnityEngine;
using WelbeVel.Missions.Impl;

namespace WelbeVel.Missions.Persistence
{
	[System.Serializable]
	public class Campaign
	{
		public CampaignCategory[] Categories;
	}
}
