// Stand-in for the TruckControls vehicle package (UnityCar-like): plain parts, no dynamics; Drivetrain runs a simple speed/RPM/gear/fuel model.
using System;
using UnityEngine;

namespace TruckControls
{
    public class FuelTank : MonoBehaviour
    {
        public float tankCapacity = 100f;
        public float currentFuel = 100f;
    }

    // Gear 0 is reverse, 1 neutral, 2 and up forward. Speed is in km/h.
    public class Drivetrain : MonoBehaviour
    {
        public FuelTank[] fuelTanks = new FuelTank[0];
        public float maxPower = 300f, maxTorque = 1500f;
        public float throttle, brake;
        public float topSpeed = 110f, reverseTopSpeed = 20f, acceleration = 12f, braking = 40f, drag = 2f;
        public int forwardGears = 6;
        public float minRPM = 800f, maxRPM = 2500f;
        public float fuelPerSecond = 0.05f;
        public float velocity, speed, rpm;
        public int gear = 1;
        public bool onGround = true;

        public bool OnGround() => onGround;

        public float TotalFuel { get { float f = 0; foreach (var t in fuelTanks) if (t != null) f += t.currentFuel; return f; } }

        void Update()
        {
            float dt = Time.deltaTime, drive = TotalFuel > 0 ? Mathf.Clamp01(throttle) : 0f, back = Mathf.Clamp01(brake);
            if (drive > 0) velocity += (velocity < 0 ? braking : acceleration) * drive * dt;
            if (back > 0) velocity -= (velocity > 0.5f ? braking : TotalFuel > 0 ? acceleration : 0f) * back * dt;
            if (drive == 0 && back == 0) velocity = Mathf.MoveTowards(velocity, 0, drag * dt);
            velocity = Mathf.Clamp(velocity, -reverseTopSpeed, topSpeed);
            speed = Mathf.Abs(velocity);
            float band = topSpeed / forwardGears;
            if (velocity < -0.5f) { gear = 0; rpm = Mathf.Lerp(minRPM, maxRPM, speed / reverseTopSpeed); }
            else if (velocity < 0.5f && drive == 0) { gear = 1; rpm = minRPM; }
            else { int g = Mathf.Min(forwardGears - 1, (int)(speed / band)); gear = g + 2; rpm = Mathf.Lerp(minRPM, maxRPM, (speed - g * band) / band); }
            float use = fuelPerSecond * Mathf.Max(drive, velocity <= 0.5f ? back : 0f) * dt;
            int n = 0;
            foreach (var t in fuelTanks) if (t != null && t.currentFuel > 0) n++;
            foreach (var t in fuelTanks) if (t != null && t.currentFuel > 0) t.currentFuel = Mathf.Max(0, t.currentFuel - use / n);
        }
    }

    public class Wheel : MonoBehaviour { }

    [Serializable]
    public class Axle
    {
        public Wheel leftWheel, rightWheel;
        public float brakeFrictionTorque;
    }

    public class Axles : MonoBehaviour
    {
        public Axle frontAxle = new Axle(), rearAxle = new Axle();
        public Axle[] otherAxles = new Axle[0];
    }

    public class Arcader : MonoBehaviour { }
    public class SoundController : MonoBehaviour { }

    public class CarCameras : MonoBehaviour
    {
        public Transform target;
        public Camera mycamera;
        public float distance, height, yawAngle, pitchAngle, rotationDamping, heightDamping, OrbitAngle, PauseFollowTime;
        public bool MayOrbit;
    }
}
