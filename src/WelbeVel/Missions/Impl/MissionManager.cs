using UnityEngine;
using System;
using WelbeVel.Missions.Api;

namespace WelbeVel.Missions.Impl
{
	/// <summary>
	/// Holds the mission in progress and raises the start, completed and cancelled events for it.
	/// </summary>
	public class MissionManager : MonoBehaviour
	{
		#region Fields
		private MissionInfo _currentMission;

		private bool _isInstantiated;
		#endregion

		#region Properties
		public MissionInfo CurrentMission{
			get{return this._currentMission;}
		}
		#endregion

		#region Events
		public event Action<MissionInfo> OnStarted;
		public event Action<MissionInfo, MissionResult> OnCompleted;
		public event Action<MissionInfo> OnCancelled;
		#endregion

		#region Methods
		/// <summary>
		/// Must be called before Start, End or Cancel, which throw until then. Calling it again
		/// replaces the current mission.
		/// </summary>
		public void Instantiation(MissionInfo missionInfo)
		{
			if(missionInfo == null)
			{
				throw new ArgumentNullException("missionInfo");
			}

			this._currentMission = missionInfo;
			
			this._isInstantiated = true;
		}
		/// <summary>
		/// Invokes the events:
		/// OnStarted
		/// </summary>
		public void StartMission()
		{
			if(!this._isInstantiated)
			{
				throw new InvalidOperationException("The manager is not instantiated yet");
			}

			MissionStarted();
		}

		/// <summary>
		/// Invokes the events:
		/// OnCompleted
		/// </summary>
		public void EndMission(MissionResult missionResult)
		{
			if(!this._isInstantiated)
			{
				throw new InvalidOperationException("The manager is not instantiated yet");
			}

			MissionEnded(missionResult);
		}

		/// <summary>
		/// Invokes the events:
		/// OnCancelled
		/// </summary>
		public void CancelMission()
		{
			if(!this._isInstantiated)
			{
				throw new InvalidOperationException("The manager is not instantiated yet");
			}

			MissionCanceled();
		}
		#endregion

		#region Helper
		/// <summary>
		/// Informs the mission has started.
		/// </summary>
		private void MissionStarted()
		{
			// The null check avoids invoking an event with no subscribers.
			if(this.OnStarted != null)
			{
				OnStarted(this._currentMission);
			}

		}

		/// <summary>
		/// Informs the mission has ended.
		/// Transmits the missionresult.
		/// </summary>
		///  <param name="result">The mission result.</param>
		private void MissionEnded(MissionResult result)
		{
			if(this.OnCompleted != null)
			{
				OnCompleted(this._currentMission, result);
			}
		}

		/// <summary>
		/// Informs the mission has been canceled
		/// </summary>
		private void MissionCanceled()
		{
			if(this.OnCancelled != null)
			{
				OnCancelled(this._currentMission);
			}
		}
		#endregion
	}
}
