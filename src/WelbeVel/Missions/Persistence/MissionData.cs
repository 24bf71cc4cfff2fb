/*
 * Serializable pairing of a mission's info with its locations, as MissionBuilder fills it and
 * MissionsDatabase stores it.
 */
using UnityEngine;
using WelbeVel.Missions.Impl;
using WelbeVel.Locations.Api;

namespace WelbeVel.Missions.Persistence
{
	[System.Serializable]
	public class MissionData
	{
		public MissionInfo MissionInfo;

		public LocationCollectionData LocationCollectionData;
		
	}
}
