/*
 * Assembles a MissionData through chained calls that each reject null with ArgumentNullException
 * and return the builder, and then Build adds the data to the MissionsDatabase and returns it.
 */
using UnityEngine;
using WelbeVel.Missions.Impl;
using WelbeVel.Locations.Api;
using WelbeVel.Missions.Persistence;
using System;

namespace WelbeVel.Missions.Impl
{
	public class MissionBuilder
	{
		#region Fields

		//Reference to the generator
		private readonly MissionsDatabase _database;

		//Container that holds the data
		private MissionData _missionData;
		#endregion

		#region Constructors

		public MissionBuilder(MissionsDatabase database)
		{
			this._database = database;
			// One MissionData is created per builder and never replaced, so every Build on the
			// same builder stores and returns this same instance.
			this._missionData = new MissionData();
		}
		#endregion

		#region Methods
		public MissionBuilder AddMissionInfo(MissionInfo missionInfo)
		{
			if(missionInfo == null)
			{
				throw new ArgumentNullException("missionInfo");
			}
			else
			{
				this._missionData.MissionInfo = missionInfo;
			}
			return this;
		}

		public MissionBuilder AddLocationData(LocationCollectionData collectionData){
			if(collectionData == null)
			{
				throw new ArgumentNullException("collectionData");
			}else{
				this._missionData.LocationCollectionData = collectionData;
			}
			return this;
		}

		public MissionData Build(){
			this._database.AddMissionData(_missionData);
			return _missionData;
		}
		#endregion
	}
}
