/*
 * Returns a named weight scaled by Scalar as a fraction of MAX.
 */
using UnityEngine;

namespace WelbeVel.Weights
{
    public class WeightCalculator : MonoBehaviour
    {
        public const float MIN = 0f;
        public const float MAX = 100f;

        [Range(MIN, MAX)]
        public float Scalar;

        public Weight[] Weights;

        public float GetWeightValue(string name) {
            float value = 0;
            foreach (Weight weight in Weights)            
                if (weight.Name.Equals(name))
                    value = weight.Value;
            // The last matching weight wins and no match gives 0; Scalar 50 with value 8 gives 4.
            return (Scalar / MAX) * value;
        }
    }
}
