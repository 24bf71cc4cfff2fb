/*
 * A single traffic light. It stores its state, shows the matching lamp object, and raises
 * OnTrafficLightStateChanged after every SwitchLight. Editor context-menu helpers find the lamp
 * objects by name and size the trigger collider. The test items change lamp visibility without
 * touching the state or raising the event.
 */
using UnityEngine;
using WelbeVel.Traffic.Lights.Api;
using System;

namespace WelbeVel.Traffic.Lights.Impl
{
    [RequireComponent(typeof(BoxCollider))]
    public class TrafficLight : MonoBehaviour, ITrafficLight
    {
        private const string GREEN_NAME = "Green";
        private const string ORANGE_NAME = "Orange";
        private const string RED_NAME = "Red";

        [SerializeField]
        private Transform LightsParent;
        [SerializeField]
        private GameObject GreenLight;
        [SerializeField]
        private GameObject OrangeLight;
        [SerializeField]
        private GameObject RedLight;

        private TrafficLightState _trafficLightState;
        /// <summary>
        /// Changes only through SwitchLight; the setup and test helpers leave it alone.
        /// </summary>
        public TrafficLightState CurrentLightState { get { return _trafficLightState; } }

        public Transform Transform
        {
            get
            {
                return transform;
            }
        }

        public void SwitchLight(TrafficLightState state)
        {
            // Stored before the event fires, so handlers that read CurrentLightState see the new
            // value. The event fires even when the state did not change.
            _trafficLightState = state;

            switch (state)
            {
                case TrafficLightState.Green:
                    SetAllLights(true, false, false);
                    break;
                case TrafficLightState.Orange:
                    SetAllLights(false, true, false);
                    break;
                case TrafficLightState.Red:
                    SetAllLights(false, false, true);
                    break;
            }

            TrafficLightStateChanged(_trafficLightState);
        }

        private void SetAllLights(bool greenState, bool orangeState, bool redState)
        {
            SetGameObjectState(GreenLight, greenState);
            SetGameObjectState(OrangeLight, orangeState);
            SetGameObjectState(RedLight, redState);
        }

        private void SetGameObjectState(GameObject light, bool state)
        {
            // An unassigned lamp is skipped, so a light with some lamps missing still switches the
            // rest.
            if(light == null)
            {
                return;
            }

            light.SetActive(state);
        }

        public event Action<TrafficLightState> OnTrafficLightStateChanged;
        private void TrafficLightStateChanged(TrafficLightState state)
        {
            // With no subscribers the event is null, so this check avoids a
            // NullReferenceException.
            if (OnTrafficLightStateChanged != null)
            {
                OnTrafficLightStateChanged(state);
            }
        }


        #region Setup
        [ContextMenu("Set Lights Objects")]
        private void SetLights()
        {
            if(LightsParent == null)
            {
                throw new NullReferenceException("The lights parent is null");
            }
            // The result includes LightsParent itself and only active objects. Names match by
            // substring, so with several matches the last one in hierarchy order wins.
            Transform[] ts = LightsParent.GetComponentsInChildren<Transform>();
            foreach (var it in ts)
            {
                if (it.name.Contains(GREEN_NAME))
                {
                    GreenLight = it.gameObject;
                }
                if (it.name.Contains(ORANGE_NAME))
                {
                    OrangeLight = it.gameObject;
                }
                if (it.name.Contains(RED_NAME))
                {
                    RedLight = it.gameObject;
                }
            }

            // Lamps all end up off while _trafficLightState keeps its value.
            SetAllLights(false, false, false);
        }
        #endregion

        #region Test functions
        [ContextMenu("TurnOnGreen")]
        private void TurnOnGreen()
        {
            SetAllLights(true, false, false);
        }

        [ContextMenu("TurnOnOrange")]
        private void TurnOnOrange()
        {
            SetAllLights(false, true, false);
        }

        [ContextMenu("TurnOnRed")]
        private void TurnOnRed()
        {
            SetAllLights(false, false, true);
        }

        [ContextMenu("SetupBoxCollider")]
        private void SetupBoxCollider()
        {
            var boxCollider = gameObject.GetComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            // The box spans z from -20 to 0 and y from 0 to 2 in local space, so it ends at the
            // light's origin and reaches 20 units behind it.
            boxCollider.center = new Vector3(0f, 1f, -10f);
            boxCollider.size = new Vector3(4f, 2f, 20f);
        }
        #endregion
    }
}
