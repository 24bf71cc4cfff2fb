/*
 * Lets this object score the player's passage through a traffic light: when it leaves a light's
 * trigger, it reports Failed to the road-rule mediator if the light was Red, and Succes otherwise.
 * Entering a detector's trigger subscribes to that detector and arms scoring. Entering a light's
 * trigger caches the light's state and follows its change event. On exit from the light, Response
 * reports a result, disarms scoring and unsubscribes. OnDestroy removes any subscriptions still
 * held.
 */
using WelbeVel.RoadRules.Api;
using WelbeVel.RoadRules.Impl;
using UnityEngine;
using WelbeVel.Traffic.Lights.Api;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class RoadRuleTrafficLightBridge : MonoBehaviour
{
    /// <summary>
    /// Light state Response judges by: seeded on entering a light, then kept current by its change
    /// event.
    /// </summary>
    private TrafficLightState _currentState;

    private RoadRuleMediator _mediator;
    private IDetector _detector;
    private ITrafficLight _trafficLight;
    /// <summary>
    /// Gate for Response. It is set on entering a detector or on a Player Enter detection, and
    /// cleared after every light exit.
    /// </summary>
    private bool _isEnabled;
    // Use this for initialization
    void Awake()
    {
        // Read once here. If Instance is null at this point, every later Response only logs a
        // warning.
        _mediator = RoadRuleMediator.Instance;
    }

    private void OnTriggerEnter(Collider other)
    {
        // One collider may carry both components, so both branches below can run for the same
        // trigger.
        var traffic = other.gameObject.GetComponent<ITrafficLight>();
        var detect = other.gameObject.GetComponent<IDetector>();

        // Only the last detector entered is listened to, so a Player exit it reports removes the
        // handler from the detector that fired.
        if(detect != null)
        {
            // Dropping the old detector first keeps this object listening to at most one detector.
            if(_detector != null)
            {
                _detector.OnDetection -= OnDetection;
            }
            _detector = detect;
            _detector.OnDetection += OnDetection;
            // The detector may raise this player's Enter before this subscription in the same step.
            _isEnabled = true;
        }

        if (traffic != null)
        {
            // Seeding from the light means a light already Red on entry counts as Red on exit even
            // if it never changes.
            _currentState = traffic.CurrentLightState;
            _trafficLight = traffic;
            // _trafficLight holds only the last light entered, so OnDestroy can unsubscribe just
            // that one.
            traffic.OnTrafficLightStateChanged += OnTrafficLightStateChanged;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var traffic = other.gameObject.GetComponent<ITrafficLight>();

        if (traffic != null)
        {
            // Response is scored before _isEnabled is cleared. For example, entering on Green and
            // leaving after a change to Red reports Failed.
            Response();
            _isEnabled = false;
            traffic.OnTrafficLightStateChanged -= OnTrafficLightStateChanged;
        }
    }

    private void OnDetection(AffectorType affector, Detection detection)
    {
        if(affector != AffectorType.Player)
        {
            return;
        }

        if(detection == Detection.Enter)
        {
            _isEnabled = true;
        }

        if(detection == Detection.Exit)
        {
            // Only the handler is removed; _detector and _isEnabled keep their values.
            _detector.OnDetection -= OnDetection;
        }


    }

    private void Response()
    {
        if(!_isEnabled)
        {
            return;
        }

        if(_mediator == null)
        {
            Debug.LogWarning("RoadRuleMediator is null");
            return;
        }

        // Any state other than Red, Orange included, counts as success.
        TaskResult result = TaskResult.Succes;

        if(_currentState == TrafficLightState.Red)
        {
            result = TaskResult.Failed;
        }

        _mediator.OnResponse(result, "roadruletrafficlights");


    }

    private void OnDestroy()
    {
        if(_detector != null)
        {
            _detector.OnDetection -= OnDetection;
        }
        if(_trafficLight != null)
        {
            _trafficLight.OnTrafficLightStateChanged -= OnTrafficLightStateChanged;
        }
    }

    private void OnTrafficLightStateChanged(TrafficLightState state)
    {
        _currentState = state;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so the collider
    /// becomes a trigger without manual setup.
    /// </summary>
    private void Reset()
    {
        var boxCollider = gameObject.GetComponent<BoxCollider>();
        boxCollider.isTrigger = true;
        boxCollider.center = new Vector3(0f, 1.87f, 1.79f);
    }
}
