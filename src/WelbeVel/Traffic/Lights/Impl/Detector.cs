/*
 * A trigger volume that reports objects carrying an ITrafficLightAffector, filtered by separate
 * flag masks for entering and leaving. Matches raise OnDetection with the affector's own type and
 * Enter or Exit. A TrafficLightCollection sets the masks through SetAffectorType and subscribes,
 * and other listeners can subscribe as well.
 */
using UnityEngine;
using WelbeVel.Traffic.Lights.Api;
using System;
using WelbeVel.Utility;

namespace WelbeVel.Traffic.Lights.Impl
{
    [RequireComponent(typeof(BoxCollider))]
    public class Detector : MonoBehaviour, IDetector
    {
        /// <summary>
        /// Flag mask: an affector passes only if every bit of its type is also set here. A mask
        /// with bits A and B accepts A alone but rejects A with C.
        /// </summary>
        [SerializeField]
        private AffectorType _enterAffector;
        [SerializeField]
        private AffectorType _exitAffector;

        private BoxCollider _boxCollider;

        public event Action<AffectorType, Detection> OnDetection;

        public void SetAffectorType(AffectorType enterType, AffectorType exitType)
        {
            _enterAffector = enterType;
            _exitAffector = exitType;
        }

        private void OnTriggerEnter(Collider other)
        {
            // Colliders without an affector component are ignored.
            var affector = other.gameObject.GetComponent<ITrafficLightAffector>();

            if (affector == null)
            {
                return;
            }

            if (_enterAffector.Has(affector.AffectorType))
            {
                RaiseDetection(affector.AffectorType, Detection.Enter);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            var affector = other.gameObject.GetComponent<ITrafficLightAffector>();

            if (affector == null)
            {
                return;
            }

            if (_exitAffector.Has(affector.AffectorType))
            {
                RaiseDetection(affector.AffectorType, Detection.Exit);
            }
        }

        private void RaiseDetection(AffectorType affector, Detection detection)
        {
            // With no subscribers the event is null, so this check avoids a
            // NullReferenceException.
            if(OnDetection != null)
            {
                OnDetection(affector, detection);
            }
        }

        [ContextMenu("Setup")]
        private void Setup()
        {
            // Run from the context menu; this is the only place _boxCollider is assigned.
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            _boxCollider.isTrigger = true;
            _boxCollider.center = new Vector3(0f, 1f, 0f);
            _boxCollider.size = new Vector3(75f, 2f, 75f);
        }
    }
}
