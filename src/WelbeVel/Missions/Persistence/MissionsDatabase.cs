using UnityEngine;
using System.Collections.Generic;
using WelbeVel.Missions.Impl;
using WelbeVel.Locations.Persistence;

namespace WelbeVel.Missions.Persistence
{
	[System.Serializable]
	public class NameSection
	{
		/// <summary>
		/// Candidate words for one position in a generated mission name.
		/// </summary>
		public string[] Elements;
	}

	public class MissionsDatabase : ScriptableObject
	{
		[Header("Used for generation")]
		//Elements of each name section
		public NameSection[] NameSections;

		//holds the set of missions
		public List<MissionData> Missions = new List<MissionData>();

		#region Methods

		//Adds the given mission to the database
		public void AddMissionData (MissionData missionData)
		{
			this.Missions.Add(missionData);
		}

		//Checks if the given id is unique
		public bool CheckForUniqueID (int id)
		{
			// This is a linear scan, so each check costs time in proportion to the number of
			// stored missions.
			foreach(MissionData mission in this.Missions)
			{
				if(mission.MissionInfo.ID.Equals(id))
				{
					return false;
				}
			}

			return true;
		}

		//Returns the mission data of given id
		//id as ID of the Mission, not index in the list.
		public MissionData GetMissionData (int id)
		{
			foreach (MissionData data in this.Missions) 
			{
				if(data.MissionInfo == null)
				{
					throw new System.NullReferenceException("info");
				}

				if(data.MissionInfo.ID.Equals(id))
				{
					return data;
				}
			}

			// Returns null on a miss, unlike CampaignDatabase, which returns a sentinel.
			return null;
		}

		//Generates a mission of a random difficulty between the locations and adds it
		[ContextMenu("Generate Mission")]
		public void GenerateMission ()
		{
			LocationDatabase locations = (LocationDatabase)Resources.Load("Settings/LocationDatabase");
			new MissionGenerator(this, locations, new GenerationRules(GenerationRules.AllowedRewardTypes.Money), 999).GenerateMission();
		}
		#endregion
	}
}
