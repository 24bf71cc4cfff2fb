using UnityEngine;
using WelbeVel.Missions.Impl;
using WelbeVel.Missions.Api;

namespace WelbeVel.Missions.Persistence
{
	/// <summary>
	/// Campaign state stored as a single JSON string in PlayerPrefs under one key.
	/// </summary>
	public class CampaignDatabase : ScriptableObject
	{
		private const string PLAYERPREFS_KEY = "CAMPAIGN_KEY";

		private const string NULL_CATEGORY_NAME = "NULL_CATEGORY";
		private const string NULL_MISSION_NAME = "NULL_MISSION";
		private const string NULL_MISSION_DESCRIPTION = "NULL_DESCRIPTION";
		private const string NULL_MISSION_CATEGORY = "NULL_CATEGORY";
		private const int NULL_MISSION_ID = -1;


		public Campaign CampaignContainer;


		/// <summary>
		/// The NULL_* objects are shared sentinels; lookups return them instead of null, and
		/// callers detect them by reference.
		/// </summary>
		private static readonly MissionReward[] NULL_MISSION_REWARDS = new MissionReward[]{new MissionReward(MissionRewardType.None, 0)};
		private static readonly MissionInfo NULL_MISSION_INFO = new MissionInfo(NULL_MISSION_NAME, NULL_MISSION_DESCRIPTION, NULL_MISSION_ID, NULL_MISSION_REWARDS, NULL_MISSION_CATEGORY);
		private static readonly CampaignMissionData NULL_MISSION_DATA = new CampaignMissionData{MissionInfo = NULL_MISSION_INFO, IsCompleted = false};
		private static readonly CampaignCategory NULL_CATEGORY = new CampaignCategory{Name = NULL_CATEGORY_NAME, Missions = new CampaignMissionData[]{NULL_MISSION_DATA}};

		/// <summary>
		/// Saves this instance of the database to playerprefs.
		/// </summary>
		public void Save()
		{
			string jsonString = DataHandler.SerializeObject(this.CampaignContainer);

			PlayerPrefs.SetString(PLAYERPREFS_KEY, jsonString);
		}

		/// <summary>
		/// Loads the campaign database from playerprefs.
		/// </summary>
		public void Load()
		{
			string loadString = PlayerPrefs.GetString(PLAYERPREFS_KEY);

			Debug.Log("CampaignDatabase - Load - LoadString : " + loadString);

			// If nothing is saved yet, GetString returns an empty string and the asset's current
			// CampaignContainer is kept.
			if(loadString != string.Empty)
			{
				Debug.Log("Load String is not null");

				this.CampaignContainer = DataHandler.DeserializeObject<Campaign>(loadString) as Campaign;
			}
		}

		/// <summary>
		/// Marks the mission as completed.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void MarkMissionAsCompleted(int id)
		{
			CampaignMissionData mission = GetMissionData(id);

			if(mission == null)
			{
				throw new System.NullReferenceException("mission");
			}

			// A miss returns the shared NULL_MISSION_DATA, which is left unmarked.
			if(mission.Equals(NULL_MISSION_DATA))
			{
				return;
			}

			mission.IsCompleted = true;

			Save();
		}

		/// <summary>
		/// Returns the MissionData of the category with the given id
		/// </summary>
		/// <param name="name">category name</param>
		/// <param name="id">id of the mission</param>
		/// <returns>The mission data. If it dont exists it will return a mission with id = -1</returns>
		public CampaignMissionData GetMissionData(string name, int id)
		{
			CampaignCategory category = GetCategory(name);

			return GetMissionData(category, id);
		}

		/// <summary>
		/// Returns the category.
		/// </summary>
		/// <param name="name">Name of the category.</param>
		/// <returns>CampaignCategory with the given name. Returns NULL_CATEGORY if not exist</returns>
		public CampaignCategory GetCategory(string name)
		{
			CampaignCategory[] categories = GetCategories();

			foreach (CampaignCategory category in categories) {
				if(category.Name.Equals(name))
				{
					return category;
				}
			}

			// An unknown name gives NULL_CATEGORY, whose one mission has ID -1, so lookups in it
			// fall through to the sentinel.
			return NULL_CATEGORY;
		}

		/// <summary>
		/// Returns the mission data of the given category by id
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <returns>The mission data.</returns>
		public CampaignMissionData GetMissionData(int id)
		{
			CampaignCategory[] categories = GetCategories();

			foreach (CampaignCategory category in categories) 
			{
				CampaignMissionData missionData = GetMissionData(category, id);

				// Equals is reference equality here, which is enough to detect the shared
				// sentinel.
				if(!missionData.Equals(NULL_MISSION_DATA))
				{
					return missionData;
				}
			}
			return NULL_MISSION_DATA;
		}

		public CampaignMissionData GetMissionData(CampaignCategory category, int id)
		{
			//Fetch each mission of the given category.
			CampaignMissionData[] missions = category.Missions;
			
			if(missions == null)
			{
				throw new System.NullReferenceException("missions");
			}
			//go through every mission.
			//if the id is equal return the data.
			foreach(CampaignMissionData mission in missions)
			{
				MissionInfo info = mission.MissionInfo;

				if(info == null)
				{
					throw new System.NullReferenceException("info");
				}

				// Returns the first mission with a matching ID; duplicates later in the list are
				// never reached.
				if(info.ID.Equals(id))
				{
					return mission;
				}
			}

			return NULL_MISSION_DATA;
		}

		/// <summary>
		/// Gets the categories.
		/// </summary>
		/// <returns>The categories.</returns>
		private CampaignCategory[] GetCategories()
		{
			// Throws if no campaign has been assigned or loaded, since CampaignContainer would be
			// null.
			CampaignCategory[] categories = this.CampaignContainer.Categories;
	
			if(categories == null)
			{
				throw new System.NullReferenceException("categories");
			}

			return categories;
		}

		#region Test
		[ContextMenu("Test - Save")]
		public void TestSave()
		{
			Save();
		}

		[ContextMenu("Test - Load")]
		public void TestLoad()
		{
			Load();
		}

		[ContextMenu("MarkFirstComplete")]
		public void MarkFirstComplete()
		{
			MarkMissionAsCompleted(1);
		}

		[ContextMenu("mark all Not Complete")]
		public void ResetMissions()
		{
			// Only changes memory; nothing is persisted until Save is called.
			for (int i = 0; i < this.CampaignContainer.Categories.Length; i++) {

				for (int j = 0; j < this.CampaignContainer.Categories[i].Missions.Length; j++) {
					this.CampaignContainer.Categories[i].Missions[j].IsCompleted = false;
				}
			}
		}
		#endregion
	}
}
