using System;
using UnityEngine;

namespace Assets.Missions.Scripts
{
    /// <summary>
    /// Where value stands between min and max: ProgressValue 0..1, Percentage 0..100. An empty
    /// range counts as no progress.
    /// </summary>
    [Serializable]
    public class Progress
    {
        public float Min;
        public float Max;
        public float Value;

        public Progress() { }

        public Progress(float min, float max, float value)
        {
            Min = min;
            Max = max;
            Value = value;
        }

        public float ProgressValue { get { return Max <= Min ? 0f : Mathf.Clamp01((Value - Min) / (Max - Min)); } }

        public float Percentage { get { return ProgressValue * 100f; } }
    }
}
