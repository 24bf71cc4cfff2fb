using UnityEngine;
using TruckControls;

/// <summary>
/// The driven truck's link to the vehicle package: the pedals in GameData go to the drivetrain, and
/// its speed, RPM, gear and fuel go back to GameData for the gauges.
/// </summary>
public class DrivetrainLink : MonoBehaviour
{
    Drivetrain drivetrain;

    void Awake()
    {
        drivetrain = GetComponent<Drivetrain>();
    }

    // Runs after the drivetrain's step: reports it, then hands it the pedals for the next one.
    void Update()
    {
        GameData data = GameData.instance;
        if (data.curPlayer == null || data.curPlayer.myDriveTrain != drivetrain)
            return;
        data.UpdateSpeed(drivetrain.speed);
        data.UpdateRPM(drivetrain.rpm);
        data.UpdateRawRPM(drivetrain.rpm);
        if (data.Gear != drivetrain.gear)
            data.UpdateGear(drivetrain.gear);
        if (data.Fuel != drivetrain.TotalFuel)
            data.UpdateFuel(drivetrain.TotalFuel);
        drivetrain.throttle = data.GetThrottle();
        drivetrain.brake = data.GetBrake();
    }
}
