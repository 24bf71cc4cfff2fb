using System;

namespace WelbeVel.Traffic.Lights.Api
{
    public enum TrafficLightState
    {
        Green,
        Orange,
        Red
    }

    public enum Detection
    {
        Enter,
        Exit
    }

    /// <summary>
    /// Bit flags, so a detector filter such as PlayerOrTraffic accepts either type.
    /// </summary>
    [Flags]
    public enum AffectorType
    {
        None = 0,
        Player = 1,
        Traffic = 2,
        PlayerOrTraffic = Player | Traffic
    }
}
