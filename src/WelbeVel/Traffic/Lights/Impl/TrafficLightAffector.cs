/*
 * Tags an object with an AffectorType that Detector tests against its enter and exit masks.
 */
using UnityEngine;
using WelbeVel.Traffic.Lights.Api;

namespace WelbeVel.Traffic.Lights.Impl
{
    public class TrafficLightAffector : MonoBehaviour, ITrafficLightAffector
    {
        [SerializeField]
        private AffectorType _affectorType;

        public AffectorType AffectorType 
        { 
            get 
            { 
                return _affectorType; 
            } 
        }
    }
}
