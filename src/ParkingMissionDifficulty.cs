/// <summary>
/// Parking challenge chosen at the destination; MissionCompleteWindow pays 100, 250 or 500 for it.
/// </summary>
public enum ParkingMissionDifficulty
{
    Easy,
    Medium,
    Hard
}
