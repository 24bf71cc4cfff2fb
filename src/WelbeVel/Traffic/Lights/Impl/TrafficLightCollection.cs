/*
 * Cycles the lights beneath this object in turns, like a junction. The current light goes Green,
 * turns Orange after _timeBetweenGreenAndOrange, and turns Red once both times have passed; then
 * the next light takes its turn. The cycle advances only while enabled, and a child detector's
 * Enter and Exit events switch that on and off. Each switch is reported through
 * OnEnabledStateChanged. Awake runs setup once: it gathers the lights, sets all to Red, selects
 * index 0, subscribes to the detector and pushes the affector masks into it.
 */
using UnityEngine;
using WelbeVel.Traffic.Lights.Api;

namespace WelbeVel.Traffic.Lights.Impl
{
    public class TrafficLightCollection : MonoBehaviour 
    {
        [SerializeField]
        private float _timeBetweenGreenAndOrange;
        [SerializeField]
        private float _timeBetweenOrangeAndRed;
        private bool _isEnabled;

        /// <summary>
        /// Set at the end of SetupSystem so Awake skips setup on an instance already set up.
        /// </summary>
        private bool _isSetupCorrectly;

        private bool _isSwitchingSide;

        private ITrafficLight[] _lights;
        private ITrafficLight _currentLight;
        private int _currentLightIndex;

        /// <summary>
        /// Pushed into the detector only during SetupSystem. Calling SetAffectorTypes later changes
        /// these fields but not the detector's masks.
        /// </summary>
        [SerializeField]
        private AffectorType _enterAffector = AffectorType.PlayerOrTraffic;
        [SerializeField]
        private AffectorType _exitAffector = AffectorType.Player;
        /// <summary>
        /// Seconds into the current light's turn; reset to 0 after each switch.
        /// </summary>
        public float _counter;

        private IDetector _detector;

        public event System.Action<Detection> OnPlayerTriggeredMe;

        #region API
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
        }

        public ITrafficLight[] TrafficLights
        {
            get
            {
                return _lights;
            }
        }

        public AffectorType EnterAffector
        {
            get
            {
                return _enterAffector;
            }
        }

        public AffectorType ExitAffector
        {
            get
            {
                return _exitAffector;
            }
        }


        #endregion

        public void SetAffectorTypes(AffectorType enterType, AffectorType exitType)
        {
            _enterAffector = enterType;
            _exitAffector = exitType;
        }
        public void SetTimers(float betweenGreenOrange, float betweenOrangeRed)
        {
            _timeBetweenGreenAndOrange = betweenGreenOrange;
            _timeBetweenOrangeAndRed = betweenOrangeRed;
        }

        public void SetIsEnabledState(bool state)
        {
            // The event fires on every call, even when the state is unchanged.
            _isEnabled = state;
            EnabledStateChanged(this, _isEnabled);
        }

        #region Unity Functions
        private void Awake()
        {
            if(!_isSetupCorrectly)
            {
                Setup();
            }
        }

        private void Update()
        {
            // The cycle pauses while no affector is inside the detector and while a side switches.
            if(!_isEnabled || _isSwitchingSide)
            {
                return;
            }

            _counter += Time.deltaTime;

            UpdateSide();
        }
        #endregion

        #region Controlling flows
        public event System.Action<TrafficLightCollection, bool> OnEnabledStateChanged;
        private void EnabledStateChanged(TrafficLightCollection collection, bool state)
        {
            if(OnEnabledStateChanged != null)
            {
                OnEnabledStateChanged(collection, state);
            }
        }

        private void UpdateSide()
        {
            // Example with times 5 and 3: Green is sent while the counter is in [0, 0.2), Orange
            // in [5, 5.2), and Red in [8, 8.2). The switch comes on the first frame above 8. Each
            // window resends the state on every frame inside it, and a frame longer than 0.2 s can
            // step over a window entirely.
            float threshold = _timeBetweenGreenAndOrange + _timeBetweenOrangeAndRed;

            if(_counter >= 0 && _counter < 0.2f)
            {
                SetLightState(_currentLight, TrafficLightState.Green);
            }

            if(_counter >= _timeBetweenGreenAndOrange && _counter < _timeBetweenGreenAndOrange + 0.2f)
            {
                SetLightState(_currentLight, TrafficLightState.Orange);
            }

            if(_counter >= _timeBetweenGreenAndOrange + _timeBetweenOrangeAndRed && _counter < _timeBetweenGreenAndOrange + _timeBetweenOrangeAndRed + 0.2f)
            {
                SetLightState(_currentLight, TrafficLightState.Red);
            }

            if(_counter > threshold)
            {
                // The light just finished stays Red; the next one starts at a counter of 0 and
                // goes Green on its next frame.
                SwitchSide();
                _counter = 0;
            }
        }


        private void SetupSystem()
        {
            // At least one light is needed; with none, SetSide(0) in ResetSystem throws
            // IndexOutOfRangeException.
            _lights = GetComponentsInChildren<ITrafficLight>();

            ResetSystem();

            _detector = GetComponentInChildren<IDetector>();

            if(_detector != null)
            {
                // Masks are pushed after subscribing; detections before this point are not seen.
                _detector.OnDetection += OnDetection;
                _detector.SetAffectorType(_enterAffector, _exitAffector);
            }

            _isSetupCorrectly = true;
        }

        private void OnDestroy()
        {
            if (_detector != null)
            {
                _detector.OnDetection -= OnDetection;
            }
        }

        private void OnDetection(AffectorType affector, Detection detection)
        {
            // The affector type is ignored. Any accepted exit disables the cycle, even if another
            // accepted object is still inside.
            switch (detection)
            {
                case Detection.Enter: SetIsEnabledState(true);
                    break;
                case Detection.Exit: SetIsEnabledState(false);
                    break;
            }
        }

        private void SwitchSide()
        {
            _isSwitchingSide = true;
            SetSide(NextSide());
        }

        private void SetSide(int index)
        {
            _currentLightIndex = index;
            _currentLight = _lights[index];

            _isSwitchingSide = false;
        }

        private int NextSide()
        {
            // The field is incremented first and SetSide then stores the wrapped value. With 3
            // lights, index 2 becomes 3 and returns 0.
            _currentLightIndex++;
            return _currentLightIndex >= _lights.Length ? 0 : _currentLightIndex;
        }

        private void ResetSystem()
        {
            // All lights start Red, and index 0 takes the first turn once the cycle is enabled.
            SetAllOnRed();
            SetSide(0);
        }

        private void SetAllOnRed()
        {
            foreach (var light in _lights)
            {
                SetLightState(light, TrafficLightState.Red);
            }
        }

        private void SetLightState(ITrafficLight light, TrafficLightState state)
        {
            // Covers a null entry in _lights, which would otherwise throw on SwitchLight.
            if(light == null)
            {
                return;
            }

            light.SwitchLight(state);
        }

        #endregion

        #region Setup
        [ContextMenu("Setup")]
        private void Setup()
        {
            SetupSystem();
        }
        #endregion
    }
}
