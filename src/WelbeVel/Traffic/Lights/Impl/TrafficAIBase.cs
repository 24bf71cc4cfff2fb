/*
 * Base for vehicles that obey traffic lights. On entering a light's trigger it applies the light's
 * current state at once and follows its change event until it leaves. HandleLightState maps Green
 * to Move, Red to Stop and Orange to SlowDown. These are virtual, so subclasses supply the real
 * movement.
 */
using UnityEngine;
using WelbeVel.Traffic.Lights.Api;

namespace WelbeVel.Traffic.Lights.Impl
{
    public class TrafficAIBase : MonoBehaviour, ITrafficAI
    {
        /// <summary>
        /// Set on entering a light and not cleared anywhere in this class.
        /// </summary>
        protected bool IsEnabled;
        protected bool IsMoving;
        protected TrafficLightState LightState;
        protected ITrafficLight CurrentTrafficLight;

        protected virtual void Stop()
        {
            IsMoving = false;
        }

        protected virtual void SlowDown()
        {
            
        }

        protected virtual void Move()
        {
            IsMoving = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            var trafficLight = other.gameObject.GetComponent<ITrafficLight>();

            if(trafficLight != null)
            {
                IsEnabled = true;
                LightState = trafficLight.CurrentLightState;
                // Applied right away so the vehicle reacts to a light already showing Red, without
                // waiting for a change.
                HandleLightState(LightState);

                trafficLight.OnTrafficLightStateChanged += OnTrafficLightStateChanged;

            }
        }

        private void OnTriggerExit(Collider other)
        {
            var trafficLight = other.gameObject.GetComponent<ITrafficLight>();

            if (trafficLight != null)
            {
                // After leaving, LightState keeps the last value seen.
                trafficLight.OnTrafficLightStateChanged -= OnTrafficLightStateChanged;
            }
        }

        private void OnTrafficLightStateChanged(TrafficLightState state)
        {
            HandleLightState(state);
        }

        private void HandleLightState(TrafficLightState state)
        {
            LightState = state;
            // A state outside these three cases leaves IsMoving unchanged.
            switch (state)
            {
                case TrafficLightState.Green: Move();
                    break;
                case TrafficLightState.Red: Stop();
                    break;
                case TrafficLightState.Orange: SlowDown();
                    break;
            }
        }
    }
}
