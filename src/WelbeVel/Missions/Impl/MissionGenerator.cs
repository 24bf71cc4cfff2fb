using UnityEngine;
using WelbeVel.Missions.Persistence;
using System;
using WelbeVel.Locations.Persistence;
using WelbeVel.Randomise.Impl;
using WelbeVel.Missions.Impl;
using System.Text;
using WelbeVel.Locations.Api;
using System.Collections.Generic;
using System.Linq;
using WelbeVel.Randomise.Api;
using WelbeVel.Missions.Api;

namespace WelbeVel.Missions.Impl
{
	/// <summary>
	/// Builds missions from random name sections, location pairs within a distance limit for a
	/// difficulty, unique IDs and rewards.
	/// </summary>
	public class MissionGenerator
	{

		#region Fields
		//Refers to the MissionsDatabase
		private readonly MissionsDatabase _database;

		//Refers to the Location
		private readonly LocationDatabase _locationDatabase;

		//Mission generation rules, like the distance
		private readonly GenerationRules _generationRules;

		//Mission Builder
		private readonly MissionBuilder _missionBuilder;
		//Random to generate unique id
		private System.Random _random;

		//Amount of ids to generate
		private int _maxIDCount; 

		//How deep should be looked for a unique id
		private float _searchDepth = 10;

		//CONST Percentage of the max used as search depth
		private const float SEARCH_DEPTH_PERCENTAGE = 25; //25% of the max is the search depth

		//CONST Value for 100%
		//100% == MAX_PERCENTAGE
		private const float MAX_PERCENTAGE = 100;

		//CONST Value if the generator cant find a unique id
		private const int CANT_FIND_UNIQUE_ID_VALUE = -1;

		//Amount of mission difficulties
		private const int DIFFICULTIES = 3;

		//holds all begin locations
		private Group<LocationData> _cachedBeginLocations;

		//holds all end locations
		private Group<LocationData> _cachedEndLocations;

		//holds the mission difficulty
		private MissionDifficulty _difficulty;

		//holds all name sections
		private IGroup<string>[] _nameSections;

		#endregion

		#region Constructors

		/// <summary>
		/// Sets up the random, builder and caches as the constructor below does, with IDs below 999
		/// (the default of GenerateMissionByDifficulty).
		/// </summary>
		public MissionGenerator(MissionsDatabase database, LocationDatabase locationDatabase, GenerationRules generationRules)
		: this(database, locationDatabase, generationRules, 999)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MissionGenerator class.
		/// </summary>
		/// <param name="database"></param>
		public MissionGenerator(MissionsDatabase database, LocationDatabase locationDatabase, GenerationRules generationRules, int maxIDCount)
		{
			this._random = new System.Random();
			this._database = database;
			this._maxIDCount = maxIDCount;
			this._locationDatabase = locationDatabase;
			this._generationRules = generationRules;
			this._missionBuilder = new MissionBuilder(database);
			
			// Fills the location and name caches up front, because generation reads only the
			// cached groups.
			RefreshCache();
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// Generates a new Mission
		/// </summary>
		public void GenerateMission()
		{		
			//Which difficulty generate
			var randomInt = this._random.Next(DIFFICULTIES);
			// Next(3) returns 0 to 2, and this relies on the first three MissionDifficulty values
			// being the difficulties.
			this._difficulty = (MissionDifficulty)randomInt;

			MissionInfo missionInfo = GenerateMissionInfo(false);

			var locationData = GenerateLocationData();

			//Pack the mission and store in the database.
			this._missionBuilder.AddMissionInfo(missionInfo).AddLocationData(locationData).Build();
		}

		/// <summary>
		/// Generates a new Mission by a given difficulty
		/// </summary>
		public void GenerateMissionByDifficulty(MissionDifficulty difficulty, int maxIDCount = 999)
		{
			// Overwrites the ID range kept for later calls on this generator as well.
			this._maxIDCount = maxIDCount;

			this._difficulty = difficulty;

			MissionInfo missionInfo = GenerateMissionInfo(false);

			//Generates the locations (begin + end)
			//Selects a random location
			var locationData = GenerateLocationData();

			//create new description by the begin - endlocation
			string description = string.Format("{0} > {1}", locationData.Locations[0].Name, locationData.Locations[1].Name);

			//apply the description
			missionInfo.Description = description;

			// This reuses the shared builder, so every call replaces the fields of the same
			// MissionData and adds it again.
			_missionBuilder.AddMissionInfo(missionInfo).AddLocationData(locationData).Build();
		}

		/// <summary>
		/// Generates the mission by difficulty and returns it
		/// </summary>
		public MissionData GenerateMissionByDifficulty(MissionDifficulty difficulty, bool useIndexAsID = false)
		{
			this._difficulty = difficulty;

			MissionInfo missionInfo = GenerateMissionInfo(useIndexAsID);
			
			//Generates the locations (begin + end)
			//Selects a random location
			var locationData = GenerateLocationData();

			//create new description by the begin - endlocation
			string description = string.Format("{0} > {1}", locationData.Locations[0].Name, locationData.Locations[1].Name);
			
			//apply the description
			missionInfo.Description = description;
			
			// A fresh builder is used so that each call stores and returns its own MissionData.
			return new MissionBuilder(_database).AddMissionInfo(missionInfo).AddLocationData(locationData).Build();
		}

		/// <summary>
		/// Generates multiple missions by difficulty.
		/// </summary>
		/// <param name="amount">Amount of missions to generate.</param>
		public void GenerateMultipleMissionsByDifficulty(MissionDifficulty difficulty, int amount, bool useIndexAsID = false)
		{
			// One mission a pass, with no wait on frame time (it runs while paused too).
			int counter = 0;

			while(counter < amount)
			{
				//Make a new random - so that we dont generate the same Ids again and again.
				_random = new System.Random(_random.Next());
				// The new Random is seeded from the previous one, so two made in quick
				// succession still give different ID sequences.

				//Generates the locations (begin + end)
				//Selects a random location
				GenerateMissionByDifficulty(difficulty, useIndexAsID);

				counter++;
			}
		}

		/// <summary>
		/// Refreshs the cache. Used to refresh the locationData for lists.
		/// </summary>
		public void RefreshCache()
		{
			// Must be called again after the location or name data changes, because the cached
			// groups are copies.
			CacheBeginLocations();
			CacheEndLocations();
			CacheNameSections();
		}		
		
		#region Generation
		/// <summary>
		/// Generates the mission info.
		/// </summary>
		/// <returns>The mission info.</returns>
		private MissionInfo GenerateMissionInfo(bool useIndexAsID = false)
		{
			string name = GenerateMissionName();
			string description = GenerateMissionDescription();
			// When useIndexAsID is set, the ID is the count of stored missions + 1, so with 4
			// missions the next ID is 5; uniqueness is not checked on that path.
			int id = useIndexAsID ? GetNextID() : GenerateUniqueID(this._maxIDCount);
			MissionCategory category = GenerateMissionCategory();

			// The -1 sentinel can only come from GenerateUniqueID once its search depth is
			// exceeded.
			if(id == CANT_FIND_UNIQUE_ID_VALUE)
			{
				throw new Exception("Can't find a unique id. Adjust the max to give it a bigger range.");
			}

			MissionReward[] rewards = GenerateMissionRewards();

			return new MissionInfo(name, description, id, rewards, category.ToString());
		}

		private MissionCategory GenerateMissionCategory()
		{
			// Range with int arguments excludes the maximum, so only the categories at index 0 and
			// 1 are ever chosen.
			int index = UnityEngine.Random.Range(0,2);
			return (MissionCategory)index;
		}
		/// <summary>
		/// Caches the name sections as groups.
		/// </summary>
		private void CacheNameSections()
		{
			//Set up an randomizer
			NameSection[] sections = this._database.NameSections;
			
			//Transform it to an IGroup
			this._nameSections = new IGroup<string>[sections.Length];
			
			// Copies each section's elements into a Group so the MultiRandomizer can draw one
			// element per section.
			for (int i = 0; i < sections.Length; i++) {
				NameSection section = sections[i];
				
				var sectionGroup = new Group<string>();
				
				foreach (var element in section.Elements) {
					sectionGroup.Add(element);
				}
				
				this._nameSections[i] = sectionGroup;
			}
		}

		/// <summary>
		/// Generates the actual LocationData
		/// </summary>
		/// <returns>The location data.</returns>
		private LocationCollectionData GenerateLocationData()
		{
			//Get the distance by the difficulty
			var distance = this._generationRules.Distance(_difficulty);
			
			//Setup the location array
			var locationData = new LocationData[2];
			
			//Generate the begin locations
			LocationData beginLocation = GenerateBeginLocation(_cachedBeginLocations);
			// The begin location is chosen first because the end candidates are filtered by their
			// distance from it.
			if (beginLocation == null) {
				throw new NullReferenceException("beginLocation");
			}

			//Generates the end locations
			LocationData endLocation = GenerateEndLocation(_cachedEndLocations, beginLocation, distance);
			if (endLocation == null) {
				throw new NullReferenceException("endLocation");
			}

			locationData[0] = beginLocation;
			locationData[1] = endLocation;

			return new LocationCollectionData(locationData);
		}


		/// <summary>
		/// Generates the MissionName
		/// </summary>
		/// <returns>The mission name.</returns>
		private string GenerateMissionName()
		{
			//Set up an randomizer
			var randomizer = new MultiRandomizer<string>(this._nameSections);
		
			//format the result for the mission name
			var builder = new StringBuilder();
			
			// Each chosen element is followed by a space, so the name always ends with a trailing
			// space.
			var missionSections = randomizer.Get(true);
			
			foreach (var word in missionSections) {
				builder.Append(word);
				builder.Append(" ");
			}
			
			return builder.ToString();
		}

		/// <summary>
		/// Generates the mission description. Placeholder.
		/// </summary>
		/// <returns>The mission description.</returns>
		private string GenerateMissionDescription()
		{
			return "With a generated description";
		}

		/// <summary>
		/// Generates the unique ID.
		/// </summary>
		/// <returns>The unique ID.</returns>
		private int GenerateUniqueID(int max)
		{
			//Count for the searchDepth
			int searchCounter = 0;

			//Return Value.
			int returnValue = CANT_FIND_UNIQUE_ID_VALUE; 

			//The _searchDepth against the max amount of Ids
			//25% of uniqueIds
			this._searchDepth = SEARCH_DEPTH_PERCENTAGE / MAX_PERCENTAGE * max;
			
			//bool wether the generated value is unique
			bool isUnique = false;

			//Generates the unique id
			//Checks if the id is unique
			//Generates till it is
			do{
				Debug.Log("searchCounter : " + searchCounter);
				//Generate the mission ID
				int uniqueId = _random.Next(max);
				Debug.Log("uniqueId : " + uniqueId);
				
				//Check if ID aready exists			
				searchCounter++;
				
				isUnique = this._database.CheckForUniqueID(uniqueId);
				Debug.Log("isUnique : " + isUnique);

				// Once the depth is passed, the loop is forced to end and returns -1 even if the
				// last draw was unique.
				if(searchCounter > this._searchDepth)
				{
					Debug.Log("searchCounter > _searchDepth");
					returnValue = CANT_FIND_UNIQUE_ID_VALUE;
					isUnique = true;
				}
				else
				{
					returnValue = uniqueId;
				}
			}
			while(!isUnique);

			return returnValue;
		}

		private int GetNextID()
		{
			return this._database.Missions.Count + 1;
		}

		/// <summary>
		/// Generates the mission rewards.
		/// </summary>
		/// <returns>The mission rewards.</returns>
		private MissionReward[] GenerateMissionRewards ()
		{
			// An XpAndMoney or unknown value adds no reward, so the returned array is empty.
			var missionAllowedRewardTypes = this._generationRules.GetAllowedRewardTypes();

			List<MissionReward> rewards = new List<MissionReward>();

			switch (missionAllowedRewardTypes) {
				case GenerationRules.AllowedRewardTypes.None:
					MissionReward noneReward = new MissionReward(MissionRewardType.None, 0);
					rewards.Add(noneReward);
					break;
				case GenerationRules.AllowedRewardTypes.Money:
					int moneyAmount = this._generationRules.GetRandomMoneyReward(this._difficulty);
					MissionReward moneyReward = new MissionReward(MissionRewardType.Money, moneyAmount);
					rewards.Add(moneyReward);
					break;
				case GenerationRules.AllowedRewardTypes.XP:
					int xpAmount = this._generationRules.GetRandomXPReward(this._difficulty);
					MissionReward xpReward = new MissionReward(MissionRewardType.XP, xpAmount);
					rewards.Add(xpReward);
					break;
				case GenerationRules.AllowedRewardTypes.XpAndMoney:

					break;
				default:
					break;
			}

			return rewards.ToArray();
		}

		#endregion

		#region Cached Locations
		/// <summary>
		/// Caches the begin locations as a group.
		/// </summary>
		private void CacheBeginLocations()
		{
			//Fetch the locatiosn
			LocationData[] beginLocations = this._locationDatabase.BeginLocations;

			//Transform them to an Group
			this._cachedBeginLocations = new Group<LocationData>();
						
			foreach (var item in beginLocations) {
				this._cachedBeginLocations.Add(item);
			}
		}

		/// <summary>
		/// Caches the end locations as a group.
		/// </summary>
		private void CacheEndLocations()
		{
			//Fetch the locatiosn
			LocationData[] endLocations = this._locationDatabase.EndLocations;
			
			//Transform them to an Group
			this._cachedEndLocations = new Group<LocationData>();
			
			foreach (var item in endLocations) {
				this._cachedEndLocations.Add(item);
			}
		}
		#endregion

		#region Generate Locations
		/// <summary>
		/// Generates the begin location.
		/// </summary>
		/// <returns>The begin location.</returns>
		/// <param name="group">Group.</param>
		private LocationData GenerateBeginLocation(Group<LocationData> group)
		{
			//Set up a randomizer to pick data of the Group
			var randomizer = new Randomizer<LocationData>(group);
			
			LocationData beginLocation = randomizer.Get();
			if (beginLocation == null) {
				throw new NullReferenceException("locationData");
			}

			return beginLocation;
		}

		/// <summary>
		/// Generates the end location.
		/// </summary>
		/// <returns>The end location.</returns>
		/// <param name="group">Group.</param>
		private LocationData GenerateEndLocation(Group<LocationData> group)
		{
			//Set up a randomizer to pick data of the Group
			var randomizer = new Randomizer<LocationData>(group);
			
			LocationData endLocation = randomizer.Get();
			if (endLocation == null) {
				throw new NullReferenceException("locationData");
			}

			return endLocation;
		}

		/// <summary>
		/// Generates the end location.
		/// </summary>
		/// <returns>The end location.</returns>
		/// <param name="group">groups of endLocations.</param>
		/// <param name="beginLocation">The begin location.</param>
		/// <param name="maxDistance">Max distance.</param>
		public LocationData GenerateEndLocation(Group<LocationData> group, LocationData beginLocation, float maxDistance, bool splitName = false)
		{
			//Create a list of within the maxDistance
			Group<LocationData> filteredLocationGroup = new Group<LocationData>();
			
			//Check if the given group is within the maxDistance
			foreach (var locationData in group.List) 
			{
				float distance = GetDistance(beginLocation, locationData);
				
				//Only add it, if it is withing the distance and not a loop
				if(distance < maxDistance)
				{
					string beginLocationName = RemoveIDFromName(beginLocation.Name);
					string endLocationName = RemoveIDFromName(locationData.Name);

					if(!beginLocationName.Equals(endLocationName))
					{
						filteredLocationGroup.Add(locationData);
					}
				}
				Debug.Log("Distance : " + distance + " || MaxDistance : " + maxDistance);
			}

			// Throws rather than returning null when no candidate is in range, for example when
			// the maximum distance is 0.
			if(filteredLocationGroup.Count == 0)
			{
				throw new Exception("Can not find any end location within range");
			}
			//Set up a randomizer to pick data of the Group
			//Return the endLocation
			else
			{
				return GenerateEndLocation(filteredLocationGroup);
			}
		}

		private float GetDistance(LocationData beginLocation, LocationData endLocation)
		{
			if (beginLocation == null) {
				throw new ArgumentNullException("beginLocation");
			}
			if (endLocation == null) {
				throw new ArgumentNullException("endLocation");
			}

			return Vector3.Distance(beginLocation.Position, endLocation.Position);
		}

		/// <summary>
		/// Keeps the text before the first space; a name without a space comes back whole, and a
		/// null name throws.
		/// </summary>
		private string RemoveIDFromName(string name)
		{
			return name.Split(' ')[0];
		}
		#endregion
		#endregion

	}
}
