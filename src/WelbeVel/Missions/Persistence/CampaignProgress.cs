/*
 * Tracks a campaign category's completion by counting its completed missions against
 * UnlockMissionsAmount. When Progress reports exactly 100 percent, it raises OnCompleted with the
 * stored id. The category is held by reference, so calling UpdateProgress after missions change
 * re-reads their flags. The constructor's own UpdateProgress runs before any handler can
 * subscribe, so completion found there raises no event.
 */
using UnityEngine;
using System;
using Assets.Missions.Scripts;
using WelbeVel.Missions.Impl;

namespace WelbeVel.Missions.Persistence
{
	[System.Serializable]
	public class CampaignProgress 
	{
		private Progress _progress;

		private float _minValue;
		private float _maxValue;
		private float _value;

		private CampaignCategory _category;

		private int _id;

		public event Action<int> OnCompleted;

		public int ID{get{return this._id;}}

		public float MinValue{get{return this._minValue;}}
		public float MaxValue{get{return this._maxValue;}}

		public float Value{get{return this._value;}}
		public float Progress{get{return this._progress.ProgressValue;}}
		public float Percentage{get{return this._progress.Percentage;}}

		public CampaignProgress(CampaignCategory category, int id)
		{
			this._id = id;
			this._minValue = 0;
			this._maxValue = category.UnlockMissionsAmount;
			this._category = category;

			UpdateProgress();
		}

		public void UpdateProgress()
		{
			this._value = GetTotalCompletedMissions();
			this._progress = new Progress(this._minValue, this._maxValue, this._value);

			if(this._progress.Percentage == 100)
			{
				Completed();
			}
		}

		/// <summary>
		/// Example: missions flagged [true, false, true] give 2, and a null Missions array throws
		/// NullReferenceException.
		/// </summary>
		private int GetTotalCompletedMissions()
		{
			//Fetch each mission of the given category.
			CampaignMissionData[] missions = this._category.Missions;
			
			//Used to increase if there is a completed mission.
			int counter = 0;
			
			if(missions == null)
			{
				throw new System.NullReferenceException("missions");
			}
			//go through every mission.
			//count the completed ones.
			foreach(CampaignMissionData mission in missions)
			{
				if(mission.IsCompleted)
				{
					counter++;
				}
			}

			return counter;
		}

		private void Completed()
		{
			if(this.OnCompleted != null)
			{
				this.OnCompleted(this._id);
			}
		}
	}
}
