using System;

namespace WelbeVel.Traffic.Lights.Api
{
    /// <summary>
    /// One light head that a collection switches and that cars and the rule bridge listen to.
    /// </summary>
    public interface ITrafficLight
    {
        TrafficLightState CurrentLightState { get; }
        event Action<TrafficLightState> OnTrafficLightStateChanged;
        void SwitchLight(TrafficLightState state);
    }

    /// <summary>
    /// A trigger volume that reports affectors entering or leaving it, filtered by type.
    /// </summary>
    public interface IDetector
    {
        event Action<AffectorType, Detection> OnDetection;
        void SetAffectorType(AffectorType enterType, AffectorType exitType);
    }

    /// <summary>
    /// Something that detectors react to: the player or a traffic car.
    /// </summary>
    public interface ITrafficLightAffector
    {
        AffectorType AffectorType { get; }
    }

    /// <summary>
    /// Marks an AI car that obeys traffic lights.
    /// </summary>
    public interface ITrafficAI
    {
    }
}
