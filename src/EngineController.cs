/*
 * Switches the truck between a physics-driven, audible state and a frozen, muted one, and signals
 * once when start-up is over. Start mutes the mixer at once, then three seconds later DelayedStart
 * freezes the rigidbody and raises OnReady. After that, TurnOn and TurnOff flip physics and sound
 * together through ChangeComponentStates.
 */
using System;
using UnityEngine.Audio;
using UnityEngine;

public class EngineController : MonoBehaviour
{
    public event Action OnReady;

    /// <summary>
    /// Each Awake overwrites this, so with several EngineControllers Instance points at the last
    /// one to wake.
    /// </summary>
    private static EngineController _instance;
    public static EngineController Instance { get { return _instance; } }

    [SerializeField]
    private GameObject[] _objects;
    [SerializeField]
    private Rigidbody _rigidBody;
    [SerializeField]
    private AudioMixerGroup _soundMixerGroup;
    [SerializeField]
    private AudioMixerSnapshot _onSnapshot;
    [SerializeField]
    private AudioMixerSnapshot _offSnapshot;
    [SerializeField]
    private Transform _cabinCamera;

    AudioMixer _soundMixer;

    public void TurnOn()
    {
        ChangeComponentStates(true);
    }

    public void TurnOff()
    {
        ChangeComponentStates(false);
    }


    void Awake()
    {
        _instance = this;
        _soundMixer = _soundMixerGroup.audioMixer;
    }

    void Start()
    {
        ChangeSoundMixerState(false);
        // Invoke finds the method by its string name, so renaming DelayedStart without this string
        // stops OnReady from ever firing.
        Invoke("DelayedStart", 3);
    }

    void DelayedStart()
    {
        ChangeRigidBodyState(false);
        Ready();
    }

    void ChangeComponentStates(bool state)
    {
        ChangeRigidBodyState(state);
        ChangeSoundMixerState(state);
    }

    void ChangeRigidBodyState(bool state)
    {
        // State true means the body is simulated; false makes it kinematic, so physics no longer
        // moves it.
        _rigidBody.isKinematic = !state;

        Debug.Log("@@@@@@@------------------- Engine C rigidbody kinematic set to: "+!state);

        if(state==false)
        {
			if(InterfaceManager.instance != null)
				InterfaceManager.instance.hudButtons.setMissionInfo = true;

			if(GameData.instance.IsTutorialCompleted && InterfaceManager.instance != null)
        		InterfaceManager.instance.missionJournal.UpdateProgress(1);
        }
    }

    void ChangeSoundMixerState(bool state)
    {
        if (state)
            _onSnapshot.TransitionTo(0.2f);

        if (!state)
            _offSnapshot.TransitionTo(0.1f);
    }

    void Ready()
    {
        // Copying the delegate first keeps the null check and the call on the same list of
        // handlers.
        var evnt = OnReady;
        if (evnt != null)
        {
            evnt();
        }
    }
}
