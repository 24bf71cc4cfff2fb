/*
 * Steps through an ordered list of tutorial missions stored in an asset. TutorialProgress starts
 * at -1, so the first Next moves to mission 0. Each call raises OnCurrentMission with the mission
 * at the new index. Once the index reaches the list length it raises OnTutorialCompleted instead.
 * ResetProgress puts the index back to -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Missions.Persistence
{
    public class TutorialMissionsDatabase : ScriptableObject
    {
        private int _currentIndex = 0;

        public List<MissionData> Missions = new List<MissionData>();
        public int TutorialProgress = -1;

        public event Action OnTutorialCompleted;

        public event Action<MissionData> OnCurrentMission;

        public void Next()
        {
            // The increment happens before the range check. With three missions, the fourth call
            // sets progress to 3 and completes the tutorial, and every later call completes it
            // again.
            TutorialProgress++;
            if (IsPastLastMission())
            {
                TutorialCompleted();
                return;
            }

            var current = GetCurrent();
            if (current == null)
            {
                // A null entry in the list stops the step with an exception instead of raising
                // OnCurrentMission.
                throw new NullReferenceException("current");
            }

            CurrentMission(current);
        }

        private MissionData GetCurrent()
        {
            return Missions[TutorialProgress];
        }

        private bool IsPastLastMission()
        {
            if(TutorialProgress >= Missions.Count)
            {
                return true;
            }
            return false;
        }

        private void TutorialCompleted()
        {
            Action handler = OnTutorialCompleted;
            // Events with no subscribers are skipped rather than invoked.
            if (handler != null)
            {
                handler();
            }
        }

        private void CurrentMission(MissionData current)
        {
            Action<MissionData> handler = OnCurrentMission;
            if (handler != null)
            {
                handler(current);
            }
        }

        [ContextMenu("Reset Progress")]
        public void ResetProgress()
        {
            TutorialProgress = -1;
        }
    }
}
