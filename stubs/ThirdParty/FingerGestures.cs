// Stand-in for the FingerGestures bases: gesture state, and a recognizer that reports state changes and raises events.
using System;
using UnityEngine;

public enum GestureRecognitionState { Ready, Started, Ended, Failed }

public class Gesture
{
    GestureRecognitionState state;
    internal Action<Gesture> changed;
    public GestureRecognitionState PreviousState { get; private set; }
    public GestureRecognitionState State
    {
        get => state;
        set { PreviousState = state; state = value; changed?.Invoke(this); }
    }
    internal void ResetState() { PreviousState = state = GestureRecognitionState.Ready; }
}

public class ContinuousGesture : Gesture { }

public abstract class GestureRecognizerTS<T> : MonoBehaviour where T : Gesture, new()
{
    public event Action<T> OnGesture;
    public T CurrentGesture { get; }

    protected GestureRecognizerTS()
    {
        CurrentGesture = new T();
        CurrentGesture.changed = OnStateChanged;
    }

    protected virtual void Reset(T gesture) => gesture.ResetState();
    protected virtual void OnStateChanged(Gesture sender) { }
    protected void RaiseEvent(T gesture) => OnGesture?.Invoke(gesture);
}
