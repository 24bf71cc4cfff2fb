namespace WelbeVel.Missions.Api
{
    /// <summary>
    /// Values 0..2 in this order; the generator casts a random 0..2 to it.
    /// </summary>
    public enum MissionDifficulty { Easy, Normal, Hard }

    public enum MissionRewardType { None, Money, XP, Item }

    public enum MissionResult { Win, Lose }

    /// <summary>
    /// Stored as its name in MissionInfo.MissionCategory; the mission flow compares "Delivery" and
    /// "Pickup".
    /// </summary>
    public enum MissionCategory { Delivery, Pickup }

    /// <summary>
    /// Marker of a mission reward (MissionReward carries the data).
    /// </summary>
    public interface IMissionReward { }
}
