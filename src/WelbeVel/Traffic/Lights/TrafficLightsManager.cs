/*
 * Keeps one scene-wide traffic light manager that listens to its array of light collections.
 * Whenever one of them reports being enabled, it re-raises that as OnCollectionEnabled; reports of
 * being disabled are dropped. Its subscriptions follow the manager's own enable state. The context
 * menu commands fill the array with every TrafficLightCollection found in the scene, then push the
 * default green-to-orange and orange-to-red times and the default enter and exit affector types to
 * each collection.
 */
using System;
using WelbeVel.Traffic.Lights.Api;
using WelbeVel.Traffic.Lights.Impl;
using UnityEngine;

namespace WelbeVel.Traffic.Lights
{
    public class TrafficLightsManager : MonoBehaviour
    {
        public event Action<TrafficLightCollection> OnCollectionEnabled; 

        private static TrafficLightsManager _instance;
        public static TrafficLightsManager Instance { get { return _instance; } }

        [Header("Default Green/Orange Time")]
        [SerializeField]
        private float _timeBetweenGreenAndOrange;
        [Header("Default Orange/Red Time")]
        [SerializeField]
        private float _timeBetweenOrangeAndRed;

        [SerializeField]
        private TrafficLightCollection[] _collections;
        [SerializeField]
        [Header("Default Enter Affector")]
        private AffectorType _enterAffector = AffectorType.PlayerOrTraffic;
        [Header("Default Exit Affector")]
        [SerializeField]
        private AffectorType _exitAffector = AffectorType.Player;

        [SerializeField]
        private bool IsDebugging = false;
        /// <summary>
        /// A second manager is destroyed and the static Instance stays on the one that exists.
        /// </summary>
        void Awake()
        {
            if (_instance != null)
            {
                // Destroy removes the whole GameObject, so any other component on it goes too; the
                // return keeps the duplicate from taking Instance.
                Destroy(gameObject);
                return;
            }

            _instance = this;
        }

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps handlers paired, so disabling
            // and re-enabling the manager never registers a collection twice. Collections put into
            // the array while the manager is enabled are not subscribed until the next OnEnable.
            foreach (var item in _collections)
            {
                item.OnEnabledStateChanged += OnEnabledStateChanged;
            }
        }

        private void OnDisable()
        {
            foreach (var item in _collections)
            {
                item.OnEnabledStateChanged -= OnEnabledStateChanged;
            }
        }

        private TrafficLightCollection GetCurrentEnabled()
        {
            if (_collections == null || _collections.Length <= 0)
                return null;
            foreach (var item in _collections)
            {
                // Returns the first enabled collection in array order, or null when the array is
                // empty or none is enabled.
                if (item.IsEnabled)
                    return item;
            }
            return null;
        }

        private void CollectionEnabled(TrafficLightCollection collection)
        {
            var evnt = OnCollectionEnabled;
            if (evnt != null)
            {
                evnt(collection);
            }
        }


        void OnEnabledStateChanged(TrafficLightCollection collection, bool isEnabled)
        {
            if (isEnabled)
                CollectionEnabled(collection);
        }

        #region ContextMenu
        [ContextMenu("Set All Collections")]
        void SetAllCollections()
        {
            _collections = FindObjectsOfType(typeof(TrafficLightCollection)) as TrafficLightCollection[];
        }

        [ContextMenu("Set all timers")]
        void SetAllTimers()
        {
            foreach (var item in _collections)
            {
                // Every collection gets the same two default times from the inspector fields.
                item.SetTimers(_timeBetweenGreenAndOrange, _timeBetweenOrangeAndRed);
            }
        }

        [ContextMenu("Set All Affectors")]
        void SetAllAffectors()
        {
            foreach (var item in _collections)
            {
                item.SetAffectorTypes(_enterAffector, _exitAffector);
            }
        }


        #endregion

    }

}
