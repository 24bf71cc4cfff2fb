using UnityEngine;

namespace WelbeVel.Weights
{
    [System.Serializable]
    public struct Weight
    {
        public string Name;

        /// <summary>
        /// The Unity inspector shows a 0–100 slider here, but values assigned in code aren't
        /// clamped.
        /// </summary>
        [Range(0, 100)]
        public float Value;
    }
}
